/*
 * Fires the knight's missile launcher. BeginFiring stores a target and its burst count,
 * Update_Firing deals one burst of ammo damage each time a cooldown runs out and hands over to
 * TargetNext once the bursts are spent, and Update_Facing aims at the first queued target while
 * turning.
 */
using UnityEngine;

/// <summary>
/// The knight's shoulder missile launcher: turns to each attack target in turn and fires one
/// missile per burst at it, each hitting with the ammo's damage.
/// </summary>
public class PlayerCarapaceMissiles : PlayerCarapaceWeapon
{
	[SerializeField] private AttackDef m_ammoDef;

	private PlayerAttackBurstTarget m_firingTarget;
	private int m_iBurstsLeft;

	public override AttackDef AmmoDef
	{
		get { return m_ammoDef; }
	}

	public override AttackInfo GetBurstDamage()
	{
		m_attackInfo = new AttackInfo();
		m_ammoDef.GetAttackInfo(m_attackInfo);
		return m_attackInfo;
	}

	protected override void BeginFiring(PlayerAttackBurstTarget target)
	{
		base.BeginFiring(target);
		m_firingTarget = target;
		m_iBurstsLeft = target.NumBursts;
		// A zero cooldown makes the first burst land on the next Update_Firing instead of a full
		// cooldown later.
		m_burstCoolDown = 0.0f;
	}

	protected override void Update_Firing()
	{
		m_burstCoolDown -= Time.deltaTime;
		if (m_burstCoolDown > 0.0f)
		{
			return;
		}
		m_burstCoolDown = m_burstCoolDownTime;
		if (m_firingTarget.AttackRef.IsValid())
		{
			m_firingTarget.AttackRef.Attackable.TakeDamage(GetBurstDamage());
		}
		// A burst counts even when the target was no longer valid. With NumBursts 3, the third
		// pass brings the count to 0 and calls TargetNext.
		if (--m_iBurstsLeft <= 0)
		{
			TargetNext(m_firingTarget);
		}
	}

	protected override void Update_Facing()
	{
		if (m_currentState == State.StartAttack)
		{
			TargetNext(null);
		}
		if (m_currentState == State.Turning)
		{
			Vector3 target = m_attackTargets[0].AttackRef.Attackable.transform.position;
			// The aim is measured from the barrel offset, not the launcher's pivot.
			m_endFacingVec = target - (transform.position + m_barrellOffset);
		}
		if (m_currentState != State.Idle && m_currentState != State.Locking)
		{
			TurnToTarget();
		}
	}
}
