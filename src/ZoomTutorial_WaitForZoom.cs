/*
 * Zoom tutorial stage that succeeds on a hard press. The force must either pass the high fraction
 * or stay at or above the low fraction for the hold duration. On success it marks the zoom
 * tutorial as seen, for pencil or 3D Touch depending on which one is in use.
 */
using UnityEngine;

public class ZoomTutorial_WaitForZoom : PTTutorialStage
{
    [SerializeField] private float m_highZoomFraction = 0.7f;
    [SerializeField] private float m_lowZoomFraction = 0.3f;
    [SerializeField] private float m_lowZoomHoldDuration = 1.0f;

    private bool m_lowZoomHeld;
    /// <summary>
    /// float.MaxValue means no hold is running, so the hold-time test cannot pass.
    /// </summary>
    private float m_lowZoomStartTime = float.MaxValue;

    public override void OnEnter()
    {
        base.OnEnter();
    }

    public override bool Process(float fTimeStep)
    {
        ProcessLowZoomTimer();

        float forceNorm = ForceTouchProcessor.GetNormForce;

        if (forceNorm > m_highZoomFraction)
            OnSucceeded();
        else if (m_lowZoomHeld && (RealTime.time >= (m_lowZoomStartTime + m_lowZoomHoldDuration)))
            OnSucceeded();

        return GetStageIsCompleted();
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    protected override void OnSucceeded()
    {
        if (ForceTouchProcessor.IsPencilInUse)
        {
            GameData.GetInstance().GetSettings().SeenTutorial_Zoom_Pencil = true;
        }
        else
        {
            GameData.GetInstance().GetSettings().SeenTutorial_Zoom_3DTouch = true;
        }

        base.OnSucceeded();
    }

    private bool ProcessLowZoomTimer()
    {
        float forceNorm = ForceTouchProcessor.GetNormForce;
        bool lowZoomTriggered = forceNorm >= m_lowZoomFraction;

        // Example with the defaults: force 0.4 at time 5.0 starts the hold, and if force is still
        // at or above 0.3 at 6.0, the stage succeeds. Dropping below 0.3 before then resets the
        // hold.
        if (lowZoomTriggered)
        {
            if (false == m_lowZoomHeld)
            {
                m_lowZoomHeld = true;
                m_lowZoomStartTime = RealTime.time;
            }
        }
        else if (m_lowZoomHeld)
        {
            m_lowZoomHeld = false;
            m_lowZoomStartTime = float.MaxValue;
        }

        return lowZoomTriggered;
    }
}
