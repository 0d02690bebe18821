/*
 * Turns off the standalone PC input module at startup and tunes the EventSystem's drag threshold
 * each frame. The threshold depends on pencil use and on Screen.dpi.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PTUICommon : MonoBehaviour
{
    private const int PIXEL_THRESHOLD_NORMAL = 8;
    private const int PIXEL_THRESHOLD_HIGHDPI = 35;
    private const int PIXEL_THRESHOLD_PENCIL = 25;

    public Camera m_UIBackgroundCamera;
    public Camera m_UIMainCamera;
    public Camera m_UIDialogCamera;
    public GameObject m_EventSystem;
    public StandaloneInputModule m_PCInput;
    public TouchInputModule m_MobileInput;

    private EventSystem eventSystem;
    private bool pencilMode = false;
    private float m_dpi = 0.0f;

    public void Awake()
    {
        m_PCInput.allowActivationOnMobileDevice = false;
        m_PCInput.enabled = false;

        eventSystem = m_EventSystem.GetComponent<EventSystem>();
    }

    public void Update()
    {
        if (pencilMode != ForceTouchProcessor.IsPencilInUse)
        {
            pencilMode = ForceTouchProcessor.IsPencilInUse;
            eventSystem.pixelDragThreshold = pencilMode == false ? PIXEL_THRESHOLD_NORMAL : PIXEL_THRESHOLD_PENCIL;
            if (!pencilMode)
                m_dpi = 0.0f; // back to the dpi-based threshold below
        }

        float dpi = Screen.dpi;
        // This runs after the pencil check. Example: 450 dpi gives f = 0.5, a lerp of 8→35 gives
        // 21.5, and the threshold becomes 21. At or below 300 dpi it stays 8, and from 600 up it
        // is 35.
        if (dpi > 0.0f && dpi != m_dpi)
        {
            m_dpi = dpi;
            float f = Mathf.Clamp((dpi - 300.0f) / 300.0f, 0.0f, 1.0f);
            float threshold = Mathf.Lerp(PIXEL_THRESHOLD_NORMAL, PIXEL_THRESHOLD_HIGHDPI, f);
            eventSystem.pixelDragThreshold = (int)threshold;
        }

    }
}
