using UnityEngine;

/// <summary>
/// The HUD marker over an enemy about to strike; tapping it starts a melee with that enemy, when
/// the player may.
/// </summary>
public class HUDThreatIndicator : MonoBehaviour
{
	[SerializeField] private AttackableObject m_owner;

	public void OnTapped()
	{
		Player player = Game.GetInstance().GetPlayer();
		if (player.IsThreatIndicatorTapEnabled() && !player.IsInMeleeMode())
		{
			player.GetMeleePlayer().BeginMelee(m_owner);
		}
	}
}
