/*
 * Runs the tutorial interventions from static state: Init stores the intervention data, and screen
 * code calls CheckTriggers and CheckCompletion at screen entry, screen exit and refresh points. At
 * most one intervention is current at a time. CheckTriggers picks the first eligible incomplete
 * one and starts it through BeginIntervention, and completion scans run only while none is
 * current. A null s_data turns every check off.
 */
using UnityEngine;

public class PTInterventionSystem
{
    public delegate bool    CheckIntervention(string data);
    public delegate void    DoIntervention(string dataString, PTUIIInterventionData data, bool alreadyTriggered);
    
    /// <summary>
    /// Shared static state: s_data is the loaded set, s_currentIntervention is the one running, and
    /// s_triggeringScreenID is the screen it started on.
    /// </summary>
    private static PTModuleLog s_Log = PTModuleLog.Create("Interventions");

    static string       s_triggeringScreenID    = null;
    static PTUIIInterventionData s_data         = null;
    static PTUIIIntervention     s_currentIntervention = null;

    /// <summary>
    /// Set by ClearArrowOnNextScreenTransition and consumed by the next ScreenEntry check, which
    /// closes the current callout.
    /// </summary>
    static bool   s_clearArrowOnScreenTrans = false;

    /// <summary>
    /// The body is empty, so the Log calls in this class produce no output.
    /// </summary>
    public static void Log(string message)
    {
    }

    public static void Init(PTUIIInterventionData interventionData)
    {
        s_data = interventionData;

        if (s_data.GetInterventionCount() > 0)
        {
            // Only the first intervention gets SetUpCheckAndActionFunctions called here.
            s_data.GetIntervention(0).SetUpCheckAndActionFunctions();
        }
        else
        {
            // Set it to null here so we don't waste any of the checking time later...
            s_data = null;
        }
    }

    public static void ResetToInitialState()
    {
        s_data.Reset();
    }


    public static void ClearArrowOnNextScreenTransition()
    {
        s_clearArrowOnScreenTrans = true;
    }

    // This version is sufficient for all current usages, but the other method allows for interruptible screen transitions
    public static void CheckTriggers(string strScreenID, PTUIInterventionTriggerPoint triggerPoint)
    {
        // The bool interruptScreenTransition is only used here, so irrelevant...
        bool interruptScreenTransition;
        // Calls the overload below and throws away its interrupt flag.
        CheckTriggers(strScreenID, triggerPoint, out interruptScreenTransition);
    }

    public static void CheckTriggers(   string strScreenID, 
                                        PTUIInterventionTriggerPoint triggerPoint, 
                                        out bool interruptScreenTransition)
    {
        interruptScreenTransition = false;
		
		// This runs before the data and disabled checks, so the arrow is cleared even when
		// interventions are off.
		if(triggerPoint == PTUIInterventionTriggerPoint.ScreenEntry && s_clearArrowOnScreenTrans)
		{
			s_clearArrowOnScreenTrans = false;
			TutorialCallOut.CloseCurrent();
		}

        // The dev menu's switch keeps every intervention from triggering.
        if (s_data != null && !GameData.GetInstance().InterventionsDisabled)
        {
            // Nothing new can trigger while one is already current; EndIntervention or
            // ClearIntervention must release it first.
            if (s_currentIntervention == null)
            {
                for (int i = 0; i < s_data.GetInterventionCount(); ++i)
                {
                    PTUIIIntervention intervention = s_data.GetIntervention(i);
                    if (intervention.IsCompleted() == false)
                    {
                        // An Immediate trigger ignores both the screen and the trigger point. Any
                        // other trigger point needs the point to match, and the screen to match or
                        // be "Any".
                        if (intervention.GetTriggerPoint() == PTUIInterventionTriggerPoint.Immediate || 
                            (intervention.GetTriggerPoint() == triggerPoint &&
                            (intervention.GetTriggerScreen() == strScreenID || intervention.GetTriggerScreen() == "Any")))
                        {
                            // Interventions are scanned in index order, and the break below means
                            // the first one whose conditions pass is the only one started per
                            // call.
                            if (intervention.CheckTriggerConditions() == true)
                            {
                                s_triggeringScreenID    = strScreenID;
                                s_currentIntervention   = intervention;
                        
                                interruptScreenTransition = intervention.InterruptsScreenTransition();
                                BeginIntervention();
                                if (interruptScreenTransition)
                                {
                                    Log("--- (...interrupts screen flow.)");
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    public static void BeginIntervention()
    {
        if (s_currentIntervention != null)
        {
            Log("---PTUIInterventionSystem: BeginIntervention(): " + s_currentIntervention.DebugName());
            // The ID is captured before TriggerActionNow, since the action may clear the current
            // intervention.
            string strID = s_currentIntervention.GetUniqueIdentifier();
            // It may remove itself if we are clearing an arrow or some other esoteric process:
            if (s_currentIntervention.TriggerActionNow(s_data))
            {
                PTAnalytics.GetInstance().RecordEvent_Intervention(strID); 
            }
            else
            {
                Log("---BeginIntervention(): ... intervention triggered and returned false, so ending now.");
                // A false result from the action releases the current slot at once, so later
                // checks can trigger others.
                EndIntervention();
            }
        }
    }

    // This version gets used to restart an already checked intervention (Needed for later version of Intro)
    public static void BeginIntervention(PTUIIIntervention intervention)
    {
        Log("---PTUIInterventionSystem: BeginIntervention(intervention): Setting current and beginning intervention: " + (intervention != null ? intervention.DebugName() : "null"));
        // Skips the trigger-point and condition checks. If a null is passed, the current slot is
        // cleared and nothing begins.
        s_currentIntervention = intervention;
        BeginIntervention();
    }

    public static bool CheckCompletion(string nextOrCurrentScreen, PTUIInterventionTriggerPoint triggerPoint, string previousScreen = "")
    {
        if (s_data != null)
        {
            // Completion is only checked while no intervention is current. At most one
            // intervention completes per call, and the method returns true after the first one.
            if (s_currentIntervention == null)
            {
                for (int i = 0; i < s_data.GetInterventionCount(); ++i)
                {
                    PTUIIIntervention intervention = s_data.GetIntervention(i);
                    if (intervention.IsCompleted() == false)
                    {
                        bool completesImmediately = false;
                        bool completesHere = false;
                        bool completedOnPreviousScreenExit = false;
                        if (intervention.GetCompletionPoint() == PTUIInterventionTriggerPoint.Immediate)
                        {
                            completesImmediately = true;
                        }
                        else
                        {
                            if (intervention.GetCompletionPoint() == triggerPoint &&
                                (intervention.GetCompletionScreen() == nextOrCurrentScreen || intervention.GetCompletionScreen() == "Any"))
                            {
                                completesHere = true;
                            }
                            else
                            {
                                // Special case, for screens that do scene changes on actions/events (such as Appearance) you would have already changed
                                // the screen name, so there are two names used.  If the intervention is completed on "ExitScreen" we can test both the
                                // previous screen name and the argument for nextOrCurrentScreen. If everything else is wrong (points, screen name, etc.) we
                                // can fail out and continue on...
                                if (triggerPoint == PTUIInterventionTriggerPoint.ScreenEntry 
                                    && intervention.GetCompletionPoint() == PTUIInterventionTriggerPoint.ScreenExit)
                                {
                                    // Example: an intervention that completes on ScreenExit of
                                    // "Appearance" is called with ScreenEntry, next "Home" and
                                    // previous "Appearance", and so completes here.
                                    if (intervention.GetCompletionScreen() == previousScreen || intervention.GetCompletionScreen() == "Any")
                                    {
                                        completedOnPreviousScreenExit = true;
                                    }
                                }
                            }
                        }

                        if (completesImmediately || completesHere || completedOnPreviousScreenExit)
                        {
                            if (intervention.CheckCompletionConditions())
                            {
                                CompleteIntervention(intervention);
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    public static void CompleteIntervention(PTUIIIntervention toComplete)
    {
        if (toComplete != null)
        {
            // Only calls TriggerCompletion; it does not change the current-intervention or
            // triggering-screen fields.
            toComplete.TriggerCompletion();
        }
    }


    public static void EndIntervention()
    {
        // Gives the same result as ClearIntervention; the guard only skips the work when nothing
        // is current.
        if (s_currentIntervention != null)
        {
            ClearIntervention();
        }
    }

    public static void ClearIntervention()
    {
        s_currentIntervention = null;
        s_triggeringScreenID = null;
    }

    public static string GetTriggeringScreen()
    {
        return s_triggeringScreenID;
    }

    /// <summary>
    /// Both checks use the current screen's name with the Refresh point. The empty previous screen
    /// has no effect, because the special case needs ScreenEntry.
    /// </summary>
    public static void Refresh()
    {
        // Check normal triggers
        CheckTriggers(PTUIScreenManager.GetInstance().GetCurrentScreen().GetName(), PTUIInterventionTriggerPoint.Refresh);

        // Check normal completions
        CheckCompletion(PTUIScreenManager.GetInstance().GetCurrentScreen().GetName(), PTUIInterventionTriggerPoint.Refresh, string.Empty);
    }

    public static PTUIIInterventionData GetInterventionData()
    {
        return s_data;
    }
}
