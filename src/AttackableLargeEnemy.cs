using UnityEngine;

/// <summary>
/// A large enemy that can be fought in melee, through its threat indicator.
/// </summary>
public class AttackableLargeEnemy : AttackableObject
{
	[SerializeField] private HUDThreatIndicator m_meleeIndicator;

	public HUDThreatIndicator GetMeleeIndicator()
	{
		return m_meleeIndicator;
	}
}
