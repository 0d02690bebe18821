/*
 * Holds the data for one dialog: the dialog object that shows it, a priority, title and message
 * string IDs, and three buttons. Each button has a string ID, a UnityEvent and a sound. The
 * inspector sets these values, and code can override them at runtime. PTUIDialogManager opens a
 * queued definition by calling GetDialog().Open(definition), and the button presses run the
 * matching event and then play its sound.
 */
using UnityEngine;
using UnityEngine.Events;

public class PTUIDialogDefinition : MonoBehaviour
{
    /// <summary>
    /// May be left empty; PTUIDialogManager.QueueDialog fills it with the default dialog when it is
    /// null.
    /// </summary>
    [SerializeField] private PTUIDialogBase m_dialogObject;

    [SerializeField] private int m_priority;
    [SerializeField] private string m_titleStringID;
    [SerializeField] private string m_messageStringID;

    [Space(20)]
    [Header("Button A Definition")]
    [SerializeField] private string m_buttonAStringID;
    [SerializeField] private UnityEvent m_onButtonA;
    [SerializeField] private PTAudio.EUIButtonAudio m_buttonAAudio = PTAudio.EUIButtonAudio.None;

    [Header("Button B Definition")]
    [SerializeField] private string m_buttonBStringID;
    [SerializeField] private UnityEvent m_onButtonB;
    [SerializeField] private PTAudio.EUIButtonAudio m_buttonBAudio = PTAudio.EUIButtonAudio.None;

    [Header("Button C Definition")]
    [SerializeField] private string m_buttonCStringID;
    [SerializeField] private UnityEvent m_onButtonC;
    [SerializeField] private PTAudio.EUIButtonAudio m_buttonCAudio = PTAudio.EUIButtonAudio.None;

    /// <summary>
    /// These fields are not serialized, so they begin empty or false on each load and are set only
    /// by the methods below.
    /// </summary>
    private string                      m_extendedMessageString;
    
    private bool                        m_buttonADisabled;
    private bool                        m_buttonBDisabled;
    private bool                        m_buttonCDisabled;

    public PTUIDialogBase GetDialog()
    {
        return m_dialogObject;
    }

    public void SetDialog(PTUIDialogBase dialog)
    {
        m_dialogObject = dialog;
    }

    public int GetPriority()
    {
        return m_priority;
    }

    public string GetTitleStringID()
    {
        return m_titleStringID;
    }

    public string GetMessageStringID()
    {
        return m_messageStringID;
    }

    public string GetButtonAStringID()
    {
        // Returns null while button A is disabled, so callers see it as if no label were defined.
        return m_buttonADisabled == false ? m_buttonAStringID : null;
    }

    public string GetButtonBStringID()
    {
        return m_buttonBDisabled == false ? m_buttonBStringID : null;
    }

    public string GetButtonCStringID()
    {
        return m_buttonCDisabled == false ? m_buttonCStringID : null;
    }

    public void PressButtonA()
    {
        // The event is invoked before the sound plays.
        m_onButtonA.Invoke();
        PTAudio.GetInstance().PlayUIButtonSound(m_buttonAAudio);
    }

    public void PressButtonB()
    {
        m_onButtonB.Invoke();
        PTAudio.GetInstance().PlayUIButtonSound(m_buttonBAudio);
    }

    public void PressButtonC()
    {
        m_onButtonC.Invoke();
        PTAudio.GetInstance().PlayUIButtonSound(m_buttonCAudio);
    }

    public void SetTitleStringID(string strID)
    {
        m_titleStringID = strID;
    }

    public void SetMessageStringID(string strID)
    {
        m_messageStringID = strID;
    }

    public void SetExtendedMessage(string str)
    {
        m_extendedMessageString = str;
    }

    public string GetExtendedMessage()
    {
        return m_extendedMessageString;
    }

    // button disabling
    public void DisableButtonA(bool disabled)
    {
        // Only changes what GetButtonAStringID returns; PressButtonA still invokes its event.
        m_buttonADisabled = disabled;
    }

    public void DisableButtonB(bool disabled)
    {
        m_buttonBDisabled = disabled;
    }

    public void DisableButtonC(bool disabled)
    {
        m_buttonCDisabled = disabled;
    }

    // Dynamic event handling
    public void SetOnButtonAEvent(UnityEvent evt)
    {
        // Replaces the whole UnityEvent, so listeners added in the inspector are no longer
        // invoked.
        m_onButtonA = evt;
    }

    public void SetOnButtonBEvent(UnityEvent evt)
    {
        m_onButtonB = evt;
    }

    public void SetOnButtonCEvent(UnityEvent evt)
    {
        m_onButtonC = evt;
    }

    // Dynamic audio handling
    public void SetButtonAAudio(PTAudio.EUIButtonAudio buttonAudio)
    {
        m_buttonAAudio = buttonAudio;
    }

    public void SetButtonBAudio(PTAudio.EUIButtonAudio buttonAudio)
    {
        m_buttonBAudio = buttonAudio;
    }

    public void SetButtonCAudio(PTAudio.EUIButtonAudio buttonAudio)
    {
        m_buttonCAudio = buttonAudio;
    }
}
