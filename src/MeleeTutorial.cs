/*
 * Melee tutorial that records whether the melee bar hint was shown, and hides the background hole
 * and tap indicator on abort.
 */
using UnityEngine;

public class MeleeTutorial : FB_BaseTutorial
{
    public bool didShowMeleeBarInteractionHint;
    
    public override void OnAbort()
    {
        base.OnAbort();

        TutorialHUD hud = Game.GetInstance().GetTutorialHUD();
        hud.ToggleBackgroundWithHole(false, Vector2.zero, ETutorialBackgroundHoleScale.Big);
        hud.ToggleTapOnMeleeIndicator(false);
    }
}
