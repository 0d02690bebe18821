/*
 * Melee tutorial stage that subscribes to the melee player's events on entry and succeeds once a
 * kill is reported. Each miss raises a counter, each hit resets it, and both close the large
 * central dialog. If the counter has reached the limit when a new melee bar starts, the stage
 * fails. Success also raises the melee bar hint show count if the parent showed that hint.
 */
using UnityEngine;

public class MeleeTutorial_CheckIfUnitKilled : PTTutorialStage
{
    private bool m_meleeUnitKilled;
    private float m_amountMissedMeleeHits;
    private bool m_startedNewMeleeBar;
    private MeleePlayer m_playerMelee;
    [SerializeField] private float m_timesToMissHitBeforeRestart = 2;

    public override void OnEnter()
    {
        base.OnEnter();

        m_meleeUnitKilled = false;
        m_amountMissedMeleeHits = 0;
        m_startedNewMeleeBar = false;
        m_playerMelee = Game.GetInstance().GetPlayer().GetMeleePlayer();
        m_playerMelee.OnMeleeHitMissed += OnMeleeHitMiss;
        m_playerMelee.OnStartShowingMeleeBar += OnMeleeBarStarted;
        m_playerMelee.OnMeleeHitSuccess += OnMeleeHitSuccess;
        m_playerMelee.OnMeleeKill += OnMeleeKillEnemy;
    }

    public override bool Process(float fTimeStep)
    {
        if (m_meleeUnitKilled)
        {
            OnSucceeded();
        }
        else
        {
            // Example with a limit of 2: miss, miss, then a new bar starts, and the next Process
            // fails. A hit between the two misses would reset the count to 0.
            if (m_amountMissedMeleeHits >= m_timesToMissHitBeforeRestart && m_startedNewMeleeBar)
                OnFailed();
        }

        // Cleared on every Process, so only a bar started since the previous call can cause
        // failure.
        m_startedNewMeleeBar = false;

        return GetStageIsCompleted();
    }

    public override void OnExit()
    {
        base.OnExit();

        m_playerMelee.OnMeleeHitMissed -= OnMeleeHitMiss;
        m_playerMelee.OnStartShowingMeleeBar -= OnMeleeBarStarted;
        m_playerMelee.OnMeleeHitSuccess -= OnMeleeHitSuccess;
        m_playerMelee.OnMeleeKill -= OnMeleeKillEnemy;
    }

    public override void Hide()
    {
        base.Hide();

        // Repeats the unsubscriptions from OnExit; removing a handler that is no longer attached
        // has no effect.
        m_playerMelee.OnMeleeHitMissed -= OnMeleeHitMiss;
        m_playerMelee.OnStartShowingMeleeBar -= OnMeleeBarStarted;
        m_playerMelee.OnMeleeHitSuccess -= OnMeleeHitSuccess;
        m_playerMelee.OnMeleeKill -= OnMeleeKillEnemy;
    }

    protected override void OnSucceeded()
    {
        base.OnSucceeded();

        if (((MeleeTutorial)m_parentTutorial).didShowMeleeBarInteractionHint)
        {
            GameDataTutorials tutorialData = GameData.GetInstance().GetTutorials();
            ++tutorialData.MeleeTutorial_MeleeBarInteractionHintShowCount;
        }
    }

    public void OnMeleeKillEnemy() { m_meleeUnitKilled = true; }
    public void OnMeleeHitMiss()
    {
        ++m_amountMissedMeleeHits;
        Game.GetInstance().GetTutorialHUD().ToggleLargeCentralDialog(false, string.Empty, -1);
    }
    public void OnMeleeHitSuccess()
    {
        m_amountMissedMeleeHits = 0;
        Game.GetInstance().GetTutorialHUD().ToggleLargeCentralDialog(false, string.Empty, -1);
    }
    public void OnMeleeBarStarted()
    {
        m_startedNewMeleeBar = true;
    }
}
