/*
 * Tutorial stage that turns the player's threat-indicator tap handling on or off on entry and
 * succeeds at once.
 */
using UnityEngine;

public class BaseTutorial_ToggleThreatIndicatorInteraction : PTTutorialStage
{
	[SerializeField]
	private bool m_enabled = true;

	public override void OnEnter()
	{
		base.OnEnter ();

		Game.GetInstance().GetPlayer().SetThreatIndicatorTapEnabled( m_enabled );		
		OnSucceeded();
	} 

	public override bool Process( float fTimeStep )
	{
		return GetStageIsCompleted();
	}

	public override void OnExit()
	{
		base.OnExit ();
	}
}
