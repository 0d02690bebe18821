/*
 * A scene-persistent singleton that shows queued dialogs one at a time, in first-in, first-out
 * order, over a blurred or solid backdrop. QueueDialog adds entries. Each Update either waits out
 * an entry's delay or opens the next entry when none is active, and then checks whether the active
 * dialog has closed. When the last dialog closes, it stores the result, fades the backdrop out and
 * ends the current intervention. StartModalOperation and EndModalOperation hold the backdrop up
 * themselves and stop the per-dialog fades.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PTUIDialogManager : MonoBehaviour
{
    public enum BackgroundMode
    {
        None,
        Solid,
        Blur
    }

    /// <summary>
    /// An entry carries either a definition or a bare dialog; Update opens the definition first
    /// when it is set.
    /// </summary>
    private class PTUIDialogQueueEntry
    {
        public PTUIDialogDefinition m_definition;
        public PTUIDialogBase m_dialog;
        public float m_delay;

        public PTUIDialogQueueEntry(PTUIDialogDefinition def, float delay = 0.0f)
        {
            m_definition = def;
            m_dialog = null;
            m_delay = delay;
        }

        public PTUIDialogQueueEntry(PTUIDialogBase dlg, float delay = 0.0f)
        {
            m_definition = null;
            m_dialog = dlg;
            m_delay = delay;
        }
    }
    
    private static PTUIDialogManager s_instance;

    [SerializeField] private List<PTUIDialogBase>        m_externallyReferencedDialogs;

    [SerializeField] private PTUIDialogBoxBackground     m_backgroundBlur;
    [SerializeField] private PTUIDialogBoxBackground     m_backgroundSolid;

    [SerializeField] private List<PTUIDialogDefinition>  m_externallyReferencedDialogDefs;
    [SerializeField] private PTUIDefaultDialog           m_defaultDialog;

    private PTUIDialogBase                 m_activeDialog;
    /// <summary>
    /// Holds the result of the last closed dialog, or -1 until one has closed.
    /// </summary>
    private int                            m_result = -1;
    private bool                           m_modalOperation;

    private Queue<PTUIDialogQueueEntry>    m_dialogQueue = new Queue<PTUIDialogQueueEntry>();

    private PTUIDialogQueueEntry           m_delayedEntry;
    private float                          m_delayTime;

    /// <summary>
    /// A single mode shared by all entries; each QueueDialog call overwrites it, so the most recent
    /// call decides the backdrop for dialogs already waiting too.
    /// </summary>
    private BackgroundMode                 m_mode = BackgroundMode.Blur;
    
    public void Awake()
    {   
        print("Awaken PTUIDialogManager");

        // The first instance to wake becomes the static instance; the static methods below all use
        // it, so IsReady should be true before calling them.
        if (s_instance == null)
        {
            s_instance = this;
            DontDestroyOnLoad(this);
        }
    }

    public static bool IsReady()
    {
        return s_instance != null;
    }

    void Update()
    {
        if (s_instance != null)
        {
            if (m_activeDialog == null)
            {
                PTUIDialogQueueEntry newEntry = null;

                if (m_delayedEntry != null)
                {
                    // The delay is counted from when the entry was dequeued. Example: with a 0.5
                    // delay, the entry opens on the first frame where the running total goes past
                    // 0.5.
                    m_delayTime += RealTime.deltaTime;

                    if (m_delayTime > m_delayedEntry.m_delay)
                    {
                        newEntry = m_delayedEntry;
                        m_delayedEntry = null;
                    }
                }
                else
                {
                    if (m_dialogQueue.Count > 0)
                    {
                        PTUIDialogQueueEntry entry = m_dialogQueue.Dequeue();

                        if (entry.m_delay > 0.0f)
                        {
                            m_delayedEntry = entry;
                            entry = null;
                            m_delayTime = 0.0f;

                            // The backdrop is activated at zero alpha during the delay; the
                            // fade-in comes once the dialog opens.
                            if (m_mode == BackgroundMode.Blur)
                            {
                                m_backgroundBlur.gameObject.SetActive(true);
                                m_backgroundBlur.ZeroAlpha();
                            }
                            else
                            {
                                m_backgroundSolid.gameObject.SetActive(true);
                                m_backgroundSolid.ZeroAlpha();
                            }

                        }
                        else
                        {
                            newEntry = entry;
                        }
                    }
                }

                if (newEntry != null)
                {
                    PTUIDialogDefinition definition = newEntry.m_definition;

                    if (definition != null)
                    {
                        m_activeDialog = definition.GetDialog();

                        // open the dialog
                        m_activeDialog.Open(definition);
                    }
                    else
                    {
                        if (newEntry.m_dialog != null)
                        {
                            m_activeDialog = newEntry.m_dialog;

                            // open the dialog
                            m_activeDialog.Open();
                        }
                    }

                    // While a modal operation runs, the backdrop is left alone, since
                    // StartModalOperation already faded it in.
                    if (m_modalOperation == false && m_activeDialog !=null)
                    {
                        // start the fade
                        if (m_mode == BackgroundMode.Blur)
                        {
                            // blur up
                            m_backgroundBlur.FadeIn();

                            // Switching modes fades out the other backdrop if it is still showing.
                            if (m_backgroundSolid.IsVisible())
                            {
                                m_backgroundSolid.FadeOut();
                            }
                        }
                        else
                        {
                            // darken out 
                            m_backgroundSolid.FadeIn();
                            
                            if (m_backgroundBlur.IsVisible())
                            {
                                m_backgroundBlur.FadeOut();
                            }
                        }
                    }
                }
            }
            
            // check for dialog closure
            if (m_activeDialog != null)
            {
                if (m_activeDialog.IsOpen() == false)
                {
                    // capture the result, because m_activeDialog can be reassigned by a custom Close IEnmumerator
                    m_result = m_activeDialog.GetResult();
                    m_activeDialog = null;

                    // if there are no dialogs queued up, then reduce the alpha of the background overlays
                    if (m_dialogQueue.Count == 0)
                    {
                        if (m_modalOperation == false)
                        {
                            if (m_mode == BackgroundMode.Solid)
                            {
                                m_backgroundSolid.FadeOut();
                            }
                            else
                            {
                                m_backgroundBlur.FadeOut();
                            }
                        }

                        // Clears the current intervention only once no further dialog is queued.
                        PTInterventionSystem.EndIntervention();
                    }
                }
            }
        }
    }

    public static void QueueDialog(PTUIDialogDefinition request, BackgroundMode mode = BackgroundMode.Blur, float delay = 0.0f)
    {
        // A definition with no dialog object is given the default dialog here, so Update can
        // always open it.
        if (request.GetDialog() == null)
        {
            request.SetDialog(s_instance.m_defaultDialog);
        }

        PTUIDialogQueueEntry entry = new PTUIDialogQueueEntry(request, delay);
        s_instance.m_dialogQueue.Enqueue(entry);
        s_instance.m_mode = mode;
    }

    public void CloseCurrentDialog()
    {
        if (m_activeDialog != null)
            m_activeDialog.Close();
    }


    public static void QueueDialog(PTUIDialogBase dialog, BackgroundMode mode = BackgroundMode.Blur, float delay = 0.0f)
    {
        PTUIDialogQueueEntry entry = new PTUIDialogQueueEntry(dialog, delay);
        s_instance.m_dialogQueue.Enqueue(entry);
        s_instance.m_mode = mode;
    }

    public static bool IsDialogActive()
    {
        // A dialog still waiting out its delay counts as active, so callers see the backdrop phase
        // as an open dialog.
        return s_instance.m_delayedEntry != null || (s_instance.m_activeDialog != null && s_instance.m_activeDialog.IsOpen());  
    }

    public static bool IsDialogQueued()
    {
        return s_instance.m_dialogQueue.Count > 0;
    }

    public static bool IsDialogActiveOrQueued()
    {
        return IsDialogActive() || IsDialogQueued();
    }

    public static int GetResult()
    {
        return s_instance.m_result;
    }

    public static PTUIDialogBase GetActiveDialog()
    {
        return s_instance.m_activeDialog;
    }

    public static void StartModalOperation()
    {
        // Fades in the backdrop of whatever mode the last QueueDialog call set.
        s_instance.m_modalOperation = true;

        if (s_instance.m_mode == BackgroundMode.Blur)
        {
            s_instance.m_backgroundBlur.FadeIn();
        }
        else
        {
            s_instance.m_backgroundSolid.FadeIn();
        }
    }

    public static void EndModalOperation()
    {
        s_instance.m_modalOperation = false;

        // Leaves the backdrop up if a dialog is open or queued, since the closing dialog will fade
        // it then.
        if (s_instance.m_dialogQueue.Count == 0 && s_instance.m_activeDialog == null)
        {
            if (s_instance.m_mode == BackgroundMode.Blur)
            {
                s_instance.m_backgroundBlur.FadeOut();
            }
            else
            {
                s_instance.m_backgroundSolid.FadeOut();
            }
        }
    }

    public static PTUIDialogBase GetListedDialog(string dialogName)
    {
        // Returns the first listed dialog whose GameObject name matches, or null if there is none.
        return s_instance.m_externallyReferencedDialogs.Find(x => x.name == dialogName);
    }

    public static PTUIDialogDefinition GetListedDialogDef(string dialogDefName)
    {
        return s_instance.m_externallyReferencedDialogDefs.Find(x => x.name == dialogDefName);
    }

    public static void SetBackgroundMaxAlpha(float maxAlpha)
    {
        // Only the solid backdrop's maximum alpha is changed; the blur backdrop is left as it is.
        s_instance.m_backgroundSolid.SetMaxAlpha(maxAlpha);
    }

    public static PTUIDefaultDialog GetDefaultDialog()
    {
        return s_instance.m_defaultDialog;
    }
}
