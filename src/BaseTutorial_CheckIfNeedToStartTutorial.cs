/*
 * Tutorial stage that decides on entry whether a named tutorial should still be shown, succeeding
 * if so and failing if not. GetShowTutorial maps the configured tutorial name to a show counter in
 * the saved tutorial data and compares that counter with the configured limit. Process then only
 * reports completion.
 */
using UnityEngine;

public class BaseTutorial_CheckIfNeedToStartTutorial : PTTutorialStage
{
	[SerializeField]
	private string m_tutorialName = string.Empty;
	[SerializeField]
	private int m_amountOfTimesShowTutorial = 1;

	public override void OnEnter()
	{
		base.OnEnter ();

		bool bShowTutorial = GetShowTutorial(m_tutorialName);

		if( bShowTutorial )
		{
			OnSucceeded();
		}
		else
		{
			OnFailed();
		}
	} 	

	public override bool Process( float fTimeStep )
	{
		return GetStageIsCompleted();
	}

	public override void OnExit()
	{
		base.OnExit ();
	}

	private bool GetShowTutorial( string tutorialName )
	{
		GameDataTutorials tutorialsGameData = GameData.GetInstance().GetTutorials();

		bool bShowTutorial = false;

		switch( tutorialName )
		{
		// Names must match exactly, because the switch on strings is case-sensitive.
		case "MeleeTutorial_MeleeBarInteraction":
			bShowTutorial = tutorialsGameData.MeleeTutorial_MeleeBarInteractionHintShowCount < m_amountOfTimesShowTutorial;
			break;				
		case "MeleeTutorial_FD01":
			bShowTutorial = tutorialsGameData.MeleeTutorial_BaseHitShowCount < m_amountOfTimesShowTutorial;
			break;
		case "MeleeTutorial_RS01A":
			bShowTutorial = tutorialsGameData.MeleeTutorial_SecondBaseHitShowCount < m_amountOfTimesShowTutorial;
			break;
		case "MeleeTutorial_EnemyInitiated":
			bShowTutorial = tutorialsGameData.MeleeTutorial_EnemyInitiatedShowCount < m_amountOfTimesShowTutorial;
			break;
		// These three names, like any name not listed, leave the flag false, so those tutorials
		// never pass this check.
		case "StubberTutorial":			
			break;
		case "BattleCannonTutorial":			
			break;
		case "CarapaceWeaponTutorial":
			break;
		case "MeltaGunTutorial":
			bShowTutorial = tutorialsGameData.WeaponTutorial_MeltaGunHintShowCount < m_amountOfTimesShowTutorial;
			break;
		case "ThermalCanonTutorial":
			bShowTutorial = tutorialsGameData.WeaponTutorial_ThermalCannonHintShowCount < m_amountOfTimesShowTutorial;
			break;
		case "GatlingCanonTutorial":
			bShowTutorial = tutorialsGameData.WeaponTutorial_GatlingCannonHintShowCount < m_amountOfTimesShowTutorial;
			break;
		case "RS02_ShieldBlockTutorial":
			bShowTutorial = tutorialsGameData.ShieldTutorial_RS02ShowCount < m_amountOfTimesShowTutorial;
			break;						
		default:
			bShowTutorial = false;
			break;
		}

		return bShowTutorial;
	}
}
