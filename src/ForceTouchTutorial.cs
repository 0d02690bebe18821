/*
 * Tutorial for pressure input (3D Touch or stylus) that can skip itself when the needed input is
 * off. It can also abort while running if pressure controls become unavailable. Show checks the
 * skip flags before the base Show, and Process checks for abort before the base processing.
 */
using UnityEngine;

public class ForceTouchTutorial : FB_BaseTutorial
{
    [SerializeField] private bool m_skipIfPressureDetectionInactive;
    [SerializeField] private bool m_skipIfPencilNotAvailable;
    [SerializeField] private bool m_abortIfPressureControlsUnavailable;

    private bool m_3DTouchWasEnabledLastFrame;
    private bool m_stylusInUseLastFrame;

    public override void Show()
    {
        bool shouldHideTutorial = false;
        shouldHideTutorial |= (m_skipIfPressureDetectionInactive && false == ForceTouchProcessor.ForceTouchActive);
        shouldHideTutorial |= (m_skipIfPencilNotAvailable && false == ForceTouchProcessor.IsPencilAvailable);
        if (shouldHideTutorial)
        {
            // A skip goes through OnCompleted, so analytics records it as a completion and
            // base.Show is not called.
            OnCompleted();
            return;
        }

        m_3DTouchWasEnabledLastFrame = ForceTouchProcessor.ForceTouchActive;
        m_stylusInUseLastFrame = ForceTouchProcessor.IsPencilInUse;

        base.Show();
    }

    public override void Process(float fTimestep)
    {
        // Check if controls (3d touch or pencil, or any future controllers) no longer available
        if (false == m_abortFlowActive &&
            m_abortIfPressureControlsUnavailable && 
            false == ForceTouchProcessor.ForceTouchAvailable)
        {
            OnAbort();
        }

        // Update state on the following frame.
        m_stylusInUseLastFrame = ForceTouchProcessor.IsPencilInUse;
        m_3DTouchWasEnabledLastFrame = ForceTouchProcessor.ForceTouchActive;

        base.Process(fTimestep);
    }
}
