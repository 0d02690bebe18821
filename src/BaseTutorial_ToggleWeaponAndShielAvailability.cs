/*
 * Tutorial stage that sets all three weapon types and shield blocking to one configured
 * availability on entry, then succeeds at once. Unlike the disable and restore pair, it saves no
 * snapshot.
 */
using UnityEngine;

public class BaseTutorial_ToggleWeaponAndShielAvailability : PTTutorialStage
{
    [SerializeField] private bool m_available = true;

    public override void OnEnter()
    {
        base.OnEnter();

        GameFeatures.GetInstance().SetWeaponAvailability(SelectedWeaponType.Default, m_available);
        GameFeatures.GetInstance().SetWeaponAvailability(SelectedWeaponType.PrimaryCannon, m_available);
        GameFeatures.GetInstance().SetWeaponAvailability(SelectedWeaponType.CarapaceWeapon, m_available);
        Game.GetInstance().GetHUD().ToggleAbilityToBlockWithShield(m_available);
        // Crosshairs are force-hidden only when disabling; enabling leaves them as they are.
        if (false == m_available)
        {
            PlayerWeaponControl.GetInstance().ForceHideCrosshairs();
        }
        OnSucceeded();
    }

    public override bool Process(float fTimeStep)
    {
        return GetStageIsCompleted();
    }

    public override void OnExit()
    {
        base.OnExit();
    }
}
