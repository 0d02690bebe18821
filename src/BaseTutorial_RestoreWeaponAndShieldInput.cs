/*
 * Tutorial stage that reverses DisableWeaponAndShieldInput. It reapplies the three weapon
 * availability flags saved on the parent tutorial, turns shield blocking back on and completes on
 * its first Process call.
 */
using UnityEngine;

public class BaseTutorial_RestoreWeaponAndShieldInput : PTTutorialStage
{
    public override void OnEnter()
    {
        base.OnEnter();
        //Restore weapon availability.
        FB_BaseTutorial tut = (FB_BaseTutorial)m_parentTutorial;
        // Relies on the disable stage having run earlier in the same tutorial, because that stage
        // fills this snapshot.
        GameFeaturesData gameFeatures = tut.GameFeaturesAvailableBeforeTutorial;
        GameFeatures.GetInstance().SetWeaponAvailability(SelectedWeaponType.Default, gameFeatures.BasicWeapon);
        GameFeatures.GetInstance().SetWeaponAvailability(SelectedWeaponType.PrimaryCannon, gameFeatures.CannonWeapon);
        GameFeatures.GetInstance().SetWeaponAvailability(SelectedWeaponType.CarapaceWeapon, gameFeatures.CarapaceWeapon);

        // Restore Shield Availability		
        Game.GetInstance().GetHUD().ToggleAbilityToBlockWithShield(true);
    }

    public override bool Process( float fTimeStep )
    {
        OnSucceeded();
        return GetStageIsCompleted();
    }

    public override void OnExit()
    {
        base.OnExit();
    }
}
