/*
 * Melee tutorial stage that waits for the player to tap during melee while it pulses the melee
 * bar's first two chevrons. OnEnter subscribes to the tap event and caches the chevron transforms.
 * Process animates the chevrons and succeeds once a tap arrives. OnExit also closes the large
 * central dialog.
 */
using UnityEngine;

public class MeleeTutorial_MeleeTap : PTTutorialStage
{
    /// <summary>
    /// Sampled over the range 0 to 1; each sampled value is used directly as the uniform scale of
    /// the chevrons.
    /// </summary>
    public AnimationCurve m_chevronScaleAnimCurve;

    private float m_chevronScaleTimer;
    private bool m_bDidMeleeTap;
    private Transform[] MeleeBarIndicatorTops;
    
    public override void OnEnter()
    {
        base.OnEnter();

        m_chevronScaleTimer = 0.0f;
        m_bDidMeleeTap = false;

        MeleePlayer player = Game.GetInstance().GetPlayer().GetMeleePlayer();
        player.OnTapDuringMelee += OnMeleeTap;

        // Cache chevrons.
        MeleeBarIndicatorTops = new Transform[2];
        // Only the first two chevrons are cached, so the indicator must have at least two.
        MeleeBarIndicatorTops[0] = Game.GetInstance().GetHUD().m_MeleeTimingIndicator.m_AllChevrons[0].transform;
        MeleeBarIndicatorTops[1] = Game.GetInstance().GetHUD().m_MeleeTimingIndicator.m_AllChevrons[1].transform;
    }

    public override bool Process(float fTimeStep)
    {
        Update_MeleeBarChevronScale();

        if( m_bDidMeleeTap )
        {
            OnSucceeded();
        }

        return GetStageIsCompleted();
    }

    public override void OnExit()
    {
        base.OnExit();

        // Reset As Dialog
        Game.GetInstance().GetTutorialHUD().ToggleLargeCentralDialog(false, string.Empty, -1);

        MeleePlayer player = Game.GetInstance().GetPlayer().GetMeleePlayer();
        player.OnTapDuringMelee -= OnMeleeTap;
        
        // Reset chevron scale.
        MeleeBarIndicatorTops[0].localScale = Vector3.one;
        MeleeBarIndicatorTops[1].localScale = Vector3.one;
    }

    /// <summary>
    /// Undoes the tap subscription and the chevron pulse here too, because a hidden stage may never
    /// reach OnExit.
    /// </summary>
    public override void Hide()
    {
        base.Hide();

        Game.GetInstance().GetPlayer().GetMeleePlayer().OnTapDuringMelee -= OnMeleeTap;
        if (MeleeBarIndicatorTops != null)
        {
            MeleeBarIndicatorTops[0].localScale = Vector3.one;
            MeleeBarIndicatorTops[1].localScale = Vector3.one;
        }
    }

    protected override void OnSucceeded() 
    {
        base.OnSucceeded();
    }

    public void OnMeleeTap() 
    { 
        m_bDidMeleeTap = true; 
    }

    private void Update_MeleeBarChevronScale()
    {
        // Unscaled time keeps the pulse running while timeScale is 0.
        m_chevronScaleTimer += Time.unscaledDeltaTime;
        // Wraps the timer into a one-second loop. For example, 0.99 plus a 0.03 step gives 1.02,
        // which becomes 0.02.
        if (m_chevronScaleTimer > 1.0f)
        {
            m_chevronScaleTimer -= 1.0f;
        }
        MeleeBarIndicatorTops[0].localScale = Vector3.one * m_chevronScaleAnimCurve.Evaluate(m_chevronScaleTimer);
        MeleeBarIndicatorTops[1].localScale = Vector3.one * m_chevronScaleAnimCurve.Evaluate(m_chevronScaleTimer);
    }
}
