/*
 * Zoom tutorial stage that shows or hides the zoom tutorial UI on entry and succeeds at once.
 * Showing loads the knight image, turns on the zoom elements and opens the background with a giant
 * hole. Hiding the stage always removes both.
 */
using UnityEngine;

public class ZoomTutorial_ToggleZoomTutorialUI : PTTutorialStage
{
	private TutorialHUD m_tutHud;

	[SerializeField]
	private bool ToggleOnOrOff = true;

	public override void OnEnter()
	{
		base.OnEnter ();

		m_tutHud = Game.GetInstance().GetTutorialHUD();

		// Toggle UI elements
		if( ToggleOnOrOff )
		{
			m_tutHud.LoadZoomKnightImg();
			m_tutHud.ToggleZoomTutorialElements(true);
			// The hole centre is at 35% of the screen width and 80% of its height, in pixels.
			m_tutHud.ToggleBackgroundWithHole(true, new Vector3(Screen.width*0.35f, Screen.height*0.8f, 0.0f), ETutorialBackgroundHoleScale.Giant);
		}
		else
		{
			m_tutHud.ToggleZoomTutorialElements(false);
			m_tutHud.ToggleBackgroundWithHole( false, Vector2.zero, ETutorialBackgroundHoleScale.Big );
		}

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

		m_tutHud.ToggleBackgroundWithHole( false, Vector2.zero, ETutorialBackgroundHoleScale.Big );
		m_tutHud.ToggleZoomTutorialElements(false);
	}
}
