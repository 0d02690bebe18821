using System;
using UnityEngine;

/// <summary>
/// The player's side of a melee. A timing bar sweeps from 0 to 1 over m_fBarTime seconds of real
/// time (held still, and taps ignored, while MeleeTutorialPause is set); a tap inside the hit window hits the
/// opponent, a tap outside it or a bar that runs out misses, and a new bar starts. Time runs at the
/// player's melee time scale until the opponent's death ends the melee.
/// </summary>
public class MeleePlayer : MonoBehaviour
{
	public Action OnTapDuringMelee;
	public Action OnMeleeHitMissed;
	public Action OnStartShowingMeleeBar;
	public Action OnMeleeHitSuccess;
	public Action OnMeleeKill;

	public bool MeleeTutorialPause = false;

	[SerializeField] private AttackDef m_meleeAttack;
	[SerializeField] private float m_fBarTime = 1.5f;
	[SerializeField] private float m_fHitWindowStart = 0.6f;
	[SerializeField] private float m_fHitWindowEnd = 0.9f;

	private AttackableObject m_opponent = null;
	private float m_fBarPos = 0.0f;
	private bool m_bBarShowing = false;

	public void BeginMelee(AttackableObject opponent)
	{
		m_opponent = opponent;
		// the melee runs in slow motion, at the player's melee time scale
		Time.timeScale = 1.0f / GetComponentInParent<Player>().InvMeleeTimeScale();
		StartBar();
	}

	public bool IsInMelee()
	{
		return m_opponent != null;
	}

	public AttackableObject GetOpponent()
	{
		return m_opponent;
	}

	public float GetBarPosition()
	{
		return m_fBarPos;
	}

	public void Tap()
	{
		if (!IsInMelee())
		{
			return;
		}
		Raise(OnTapDuringMelee);
		// while a tutorial holds the melee, taps do not play it
		if (m_bBarShowing && !MeleeTutorialPause)
		{
			m_bBarShowing = false;
			if (m_fBarPos >= m_fHitWindowStart && m_fBarPos <= m_fHitWindowEnd)
			{
				Hit();
			}
			else
			{
				Miss();
			}
		}
	}

	void Update()
	{
		if (m_bBarShowing && !MeleeTutorialPause)
		{
			m_fBarPos += RealTime.deltaTime / m_fBarTime;
			if (m_fBarPos >= 1.0f)
			{
				m_bBarShowing = false;
				Miss();
			}
		}
	}

	private void StartBar()
	{
		m_fBarPos = 0.0f;
		m_bBarShowing = true;
		Raise(OnStartShowingMeleeBar);
	}

	private void Hit()
	{
		AttackInfo attack = new AttackInfo();
		m_meleeAttack.GetAttackInfo(attack);
		m_opponent.TakeDamage(attack);
		Raise(OnMeleeHitSuccess);
		if (m_opponent.IsDead())
		{
			m_opponent = null;
			Time.timeScale = 1.0f;
			Raise(OnMeleeKill);
		}
		else
		{
			StartBar();
		}
	}

	private void Miss()
	{
		Raise(OnMeleeHitMissed);
		StartBar();
	}

	private static void Raise(Action action)
	{
		if (action != null)
		{
			action();
		}
	}
}
