/*
 * Stage that freezes game time (timeScale 0) on entry and completes on its first Process call.
 */
using UnityEngine;

public class MeleeTutorial_FailedToTapOnMeleeIndicator : PTTutorialStage
{
	public override void OnEnter()
	{
		base.OnEnter ();
		Time.timeScale = 0.0f;
	} 
	
	public override bool Process( float fTimeStep )
	{		
		OnSucceeded();

		return GetStageIsCompleted();
	}
	
	public override void OnExit()
	{
		base.OnExit ();
	}
	
}
