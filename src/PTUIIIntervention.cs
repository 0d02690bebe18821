using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One intervention: where it triggers and completes, the named check that must pass for it to
/// trigger, and the named action it runs. The checks and actions are shared by all interventions.
/// </summary>
public class PTUIIIntervention
{
	public string ID = string.Empty;
	public PTUIInterventionTriggerPoint TriggerPoint = PTUIInterventionTriggerPoint.ScreenEntry;
	public string TriggerScreen = string.Empty;
	public PTUIInterventionTriggerPoint CompletionPoint = PTUIInterventionTriggerPoint.ScreenExit;
	public string CompletionScreen = string.Empty;
	public string Check = "Always";
	public string CheckData = string.Empty;
	public string Action = string.Empty;
	public string ActionData = string.Empty;
	public bool InterruptsTransition = false;

	private bool m_completed = false;
	private bool m_triggered = false;

	private static Dictionary<string, PTInterventionSystem.CheckIntervention> s_checks;
	private static Dictionary<string, PTInterventionSystem.DoIntervention> s_actions;

	/// <summary>
	/// Fills the named checks and actions that every intervention looks up.
	/// </summary>
	public void SetUpCheckAndActionFunctions()
	{
		s_checks = new Dictionary<string, PTInterventionSystem.CheckIntervention>();
		s_checks["Always"] = data => true;
		s_checks["NoDialog"] = data => !PTUIDialogManager.IsDialogActiveOrQueued();

		s_actions = new Dictionary<string, PTInterventionSystem.DoIntervention>();
		// queues the dialog definition listed under that name; the intervention ends when it closes
		s_actions["Dialog"] = (dataString, data, alreadyTriggered) => PTUIDialogManager.QueueDialog(PTUIDialogManager.GetListedDialogDef(dataString));
	}

	public bool IsCompleted()
	{
		return m_completed;
	}

	public void ResetCompleted()
	{
		m_completed = false;
		m_triggered = false;
	}

	public PTUIInterventionTriggerPoint GetTriggerPoint()
	{
		return TriggerPoint;
	}

	public string GetTriggerScreen()
	{
		return TriggerScreen;
	}

	public PTUIInterventionTriggerPoint GetCompletionPoint()
	{
		return CompletionPoint;
	}

	public string GetCompletionScreen()
	{
		return CompletionScreen;
	}

	public bool InterruptsScreenTransition()
	{
		return InterruptsTransition;
	}

	public string GetUniqueIdentifier()
	{
		return ID;
	}

	public string DebugName()
	{
		return ID + " (" + TriggerPoint + " " + TriggerScreen + ")";
	}

	public bool CheckTriggerConditions()
	{
		PTInterventionSystem.CheckIntervention check;
		return s_checks != null && s_checks.TryGetValue(Check, out check) && check(CheckData);
	}

	/// <summary>
	/// An intervention completes only once it has run.
	/// </summary>
	public bool CheckCompletionConditions()
	{
		return m_triggered;
	}

	/// <summary>
	/// Runs the action; false when it has none.
	/// </summary>
	public bool TriggerActionNow(PTUIIInterventionData data)
	{
		PTInterventionSystem.DoIntervention action;
		if (s_actions == null || !s_actions.TryGetValue(Action, out action))
		{
			return false;
		}
		action(ActionData, data, m_triggered);
		m_triggered = true;
		return true;
	}

	public void TriggerCompletion()
	{
		m_completed = true;
		Debug.Log("Intervention completed: " + ID);
	}
}
