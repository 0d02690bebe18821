/*
 * Tutorial stage that shows or hides the tutorial HUD's large central dialog with the configured
 * string ID on entry, then succeeds at once. Hiding the stage always closes the dialog.
 */
using UnityEngine;

public class BaseTutorial_ToggleLargeCentralInfoBox : PTTutorialStage
{
	[SerializeField]
	private bool visible = true;

	[SerializeField]
	private string StringID = string.Empty;

	public override void OnEnter()
	{
		base.OnEnter ();

		Game.GetInstance().GetTutorialHUD().ToggleLargeCentralDialog( visible, StringID, -1 );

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

	public override void Hide()
	{
		base.Hide();
		Game.GetInstance().GetTutorialHUD().ToggleLargeCentralDialog( false, string.Empty, -1 );
	}
}
