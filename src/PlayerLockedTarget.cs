using UnityEngine;

/// <summary>
/// One lock on a target; only a target's first lock has a HUD indicator.
/// </summary>
public class PlayerLockedTarget
{
	public AttackableObjectReference m_AttackableRef;
	public HUDLockedTarget m_HUDLockedTarget;
	public float m_fTimeLocked;

	public PlayerLockedTarget(AttackableObjectReference attackableRef, HUDLockedTarget hudLockedTarget, bool bExtraLock)
	{
		m_AttackableRef = attackableRef;
		m_HUDLockedTarget = hudLockedTarget;
		m_fTimeLocked = Time.time;
	}
}
