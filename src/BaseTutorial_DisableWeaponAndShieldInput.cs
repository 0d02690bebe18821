/*
 * Tutorial stage that stores a snapshot of the current game-feature data on the parent tutorial.
 * It then turns off all three weapon types and shield blocking and hides the crosshairs.
 * RestoreWeaponAndShieldInput later reads the snapshot back.
 */
using UnityEngine;

public class BaseTutorial_DisableWeaponAndShieldInput : PTTutorialStage
{
	public override void OnEnter()
	{
		base.OnEnter ();

		// Save current weapon availability to reset it when exiting this stage
		FB_BaseTutorial Tut = (FB_BaseTutorial)m_parentTutorial;
		Tut.GameFeaturesAvailableBeforeTutorial = GameFeatures.GetInstance().GetGameFeaturesData();
		GameFeatures.GetInstance().SetWeaponAvailability( SelectedWeaponType.Default, false);
		GameFeatures.GetInstance().SetWeaponAvailability( SelectedWeaponType.PrimaryCannon, false);
		GameFeatures.GetInstance().SetWeaponAvailability( SelectedWeaponType.CarapaceWeapon, false);

		// Disable Shield Availability		
		Game.GetInstance().GetHUD().ToggleAbilityToBlockWithShield( false );	
		PlayerWeaponControl.GetInstance().ForceHideCrosshairs();
	} 

	public override bool Process( float fTimeStep )
	{		
		// Success is reported on the first Process call, so the stage completes as soon as it is
		// processed.
		OnSucceeded();

		return GetStageIsCompleted();
	}

	public override void OnExit()
	{
		base.OnExit ();
	}
}
