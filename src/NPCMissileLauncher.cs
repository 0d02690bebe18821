using UnityEngine;

/// <summary>
/// An enemy's shoulder missile launcher, started by its firing animation.
/// </summary>
public class NPCMissileLauncher : MonoBehaviour
{
	private AttackableObjectReference m_target = null;

	/// <summary>
	/// Locks on to the player.
	/// </summary>
	public void BeginTargetLocking()
	{
		m_target = Game.GetInstance().GetPlayer().Ref;
	}

	public AttackableObjectReference GetTarget()
	{
		return m_target;
	}
}
