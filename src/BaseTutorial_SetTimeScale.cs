/*
 * Tutorial stage that sets Unity's global time scale to the configured value on entry and succeeds
 * at once. Hiding the stage resets the scale to 1.
 */
using UnityEngine;

public class BaseTutorial_SetTimeScale : PTTutorialStage
{
	[SerializeField]
	private float m_timeScale = 1.0f;
	public override void OnEnter()
	{
		base.OnEnter ();

		Time.timeScale = m_timeScale;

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

		Time.timeScale = 1.0f;
	}
}
