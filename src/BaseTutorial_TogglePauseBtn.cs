/*
 * Tutorial stage that enables or disables the HUD pause button on entry, then succeeds.
 */
using UnityEngine;

public class BaseTutorial_TogglePauseBtn : PTTutorialStage
{
	[SerializeField]
	private bool toggle = true;

	public override void OnEnter()
	{
		base.OnEnter ();

		Game.GetInstance().GetHUD().GetPauseButton().ToggleButton( toggle );

		OnSucceeded();
	} 
}
