using UnityEngine;

/// <summary>
/// The player's knight in a mission.
/// </summary>
public class Player : AttackableObject
{
	public enum EPlayerState
	{
		Normal,
		Melee,
	}

	public PlayerCarapaceWeapon m_CarapaceWeapon;
	public bool EnableShooting = true;
	/// <summary>
	/// Called for every tap on the screen.
	/// </summary>
	public System.Action m_onTapDel;

	[SerializeField]
	private EPlayerState m_eState = EPlayerState.Normal;

	/// <summary>
	/// Time runs at this scale while in melee.
	/// </summary>
	[SerializeField]
	private float m_fMeleeTimeScale = 0.5f;

	[SerializeField]
	private PlayerFootStepAudio m_footStepAudio;

	/// <summary>
	/// How far ahead of the knight it looks.
	/// </summary>
	[SerializeField]
	private float m_fFacingDistance = 100.0f;

	[SerializeField]
	private MeleePlayer m_meleePlayer;

	private bool m_bThreatIndicatorTapEnabled = true;

	/// <summary>
	/// The carapace weapon the knight carries attaches itself to it.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		GetComponentInChildren<PlayerCarapaceWeapon>(true).OnAttach(gameObject);
	}

	/// <summary>
	/// In melee while the melee player has an opponent.
	/// </summary>
	public EPlayerState GetState()
	{
		return (m_meleePlayer != null && m_meleePlayer.IsInMelee()) ? EPlayerState.Melee : m_eState;
	}

	public bool IsInMeleeMode()
	{
		return GetState() == EPlayerState.Melee;
	}

	public MeleePlayer GetMeleePlayer()
	{
		return m_meleePlayer;
	}

	public bool IsThreatIndicatorTapEnabled()
	{
		return m_bThreatIndicatorTapEnabled;
	}

	public void SetThreatIndicatorTapEnabled(bool bEnabled)
	{
		m_bThreatIndicatorTapEnabled = bEnabled;
	}

	/// <summary>
	/// A tap on the screen: the tap callbacks hear it, and in melee it is the melee tap.
	/// </summary>
	public void OnTap()
	{
		if (m_onTapDel != null)
		{
			m_onTapDel();
		}
		if (IsInMeleeMode())
		{
			m_meleePlayer.Tap();
		}
	}

	void Update()
	{
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began)
			{
				OnTap();
			}
		}
	}

	public float InvMeleeTimeScale()
	{
		return 1.0f / m_fMeleeTimeScale;
	}

	public AttackableObject GetMeleeOpponent()
	{
		return (m_meleePlayer != null) ? m_meleePlayer.GetOpponent() : null;
	}

	public Transform GetTransform()
	{
		return transform;
	}

	public Quaternion GetFacingDir()
	{
		return transform.rotation;
	}

	public Vector3 GetFacingTarget()
	{
		return transform.position + transform.forward * m_fFacingDistance;
	}

	public PlayerFootStepAudio GetFootStepAudio()
	{
		return m_footStepAudio;
	}
}
