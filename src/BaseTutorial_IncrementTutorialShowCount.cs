/*
 * Tutorial stage that, on entry, adds one to each show counter whose flag is set, requests a save
 * and succeeds at once. CheckIfNeedToStartTutorial compares these counters against its limit.
 */
using UnityEngine;

public class BaseTutorial_IncrementTutorialShowCount : PTTutorialStage
{
	[SerializeField]
	private bool MeleeTutorial_RS01A;
	[SerializeField]
	private bool MeleeTutorial_Enemy_Initiated;
	
	public override void OnEnter()
	{
		base.OnEnter ();
					
		if( MeleeTutorial_RS01A )
		{
			GameDataTutorials tutorialsGameData =  GameData.GetInstance().GetTutorials();
			tutorialsGameData.MeleeTutorial_SecondBaseHitShowCount++;
		}

		if( MeleeTutorial_Enemy_Initiated )
		{
			GameDataTutorials tutorialsGameData =  GameData.GetInstance().GetTutorials();
			tutorialsGameData.MeleeTutorial_EnemyInitiatedShowCount++;
		}

		GameData.GetInstance().RequestSaveGame();

		OnSucceeded();
	}
}
