/*
 * Tutorial stage that succeeds once more than fTimeToWait seconds have built up, and counts no
 * time while the game is paused.
 */
using UnityEngine;

public class BaseTutorial_Wait : PTTutorialStage
{
    private float fTimer;
    
    [SerializeField] private float fTimeToWait = 2.0f;
    [SerializeField] private bool ignoreTimeScale = false;

    public override void OnEnter()
    {
        base.OnEnter();

        fTimer = 0.0f;
    }

    public override bool Process(float fTimeStep)
    {
        if (false == Game.GetInstance().IsPaused())
        {
            if (ignoreTimeScale)
            {
                // Unscaled time keeps the wait running even while timeScale is 0.
                fTimer += Time.unscaledDeltaTime;
            }
            else
            {
                fTimer += fTimeStep;
            }
        }

        if (fTimer > fTimeToWait)
        {
            OnSucceeded();
        }

        return GetStageIsCompleted();
    }

    public override void OnExit()
    {
        base.OnExit();
    }
}
