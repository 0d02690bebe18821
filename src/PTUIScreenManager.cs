using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Registers the screens under it and under the scene's screen groups by name, and moves between
/// them over frames: the current screen begins its exit, then exits as the next one begins its
/// entry, then the next one is entered. Interventions are checked at each entry and exit. The
/// active screen is processed every frame.
/// </summary>
public class PTUIScreenManager : MonoBehaviour
{
	private static PTUIScreenManager s_instance;

	[SerializeField] private string m_firstScreen;

	private Dictionary<string, PTUIScreen> m_screens = new Dictionary<string, PTUIScreen>();
	private PTUIScreen m_currentScreen;
	private PTUIScreen m_nextScreen;
	private PTUIScreenActivate m_eNextActivate;
	private string m_previousScreenName = string.Empty;
	private List<string> m_history = new List<string>();
	private Dictionary<string, string> m_backScreens = new Dictionary<string, string>();

	public static PTUIScreenManager GetInstance()
	{
		return s_instance;
	}

	void Awake()
	{
		s_instance = this;

		List<PTUIScreen> screens = new List<PTUIScreen>(GetComponentsInChildren<PTUIScreen>(true));
		foreach (PTUIScreenGroup group in FindObjectsOfType<PTUIScreenGroup>())
		{
			screens.AddRange(group.GetComponentsInChildren<PTUIScreen>(true));
		}
		foreach (PTUIScreen screen in screens)
		{
			if (!m_screens.ContainsKey(screen.GetName()))
			{
				m_screens.Add(screen.GetName(), screen);
				screen.InternalInit();
			}
		}
	}

	void Start()
	{
		if (!string.IsNullOrEmpty(m_firstScreen))
		{
			ActivateScreen(m_firstScreen, PTUIScreenActivate.Normal, true, true);
		}
	}

	/// <summary>
	/// Starts the move to a screen. bInstant completes it at once; bNoHistory leaves the current
	/// screen out of the back history.
	/// </summary>
	public static void ActivateScreen(string strScreenID, PTUIScreenActivate eScreenActivate = PTUIScreenActivate.Normal, bool bInstant = false, bool bNoHistory = false)
	{
		PTUIScreen screen;
		if (!s_instance.m_screens.TryGetValue(strScreenID, out screen))
		{
			Debug.LogError("PTUIScreenManager: no screen '" + strScreenID + "'");
			return;
		}
		if (s_instance.m_currentScreen != null && !bNoHistory)
		{
			s_instance.m_history.Add(s_instance.m_currentScreen.GetName());
		}
		s_instance.m_nextScreen = screen;
		s_instance.m_eNextActivate = eScreenActivate;

		if (bInstant)
		{
			while (s_instance.ProcessTransition())
			{
			}
		}
	}

	/// <summary>
	/// Goes to the back screen set for the current screen, or else to the last screen in the
	/// history.
	/// </summary>
	public static void GoBackToPreviousScreen(PTUIScreenActivate eScreenActivate = PTUIScreenActivate.Normal, bool bInstant = false)
	{
		string back = null;
		string current = (s_instance.m_currentScreen != null) ? s_instance.m_currentScreen.GetName() : string.Empty;
		if (s_instance.m_backScreens.TryGetValue(current, out back))
		{
			s_instance.m_backScreens.Remove(current);
		}
		else if (s_instance.m_history.Count > 0)
		{
			back = s_instance.m_history[s_instance.m_history.Count - 1];
			s_instance.m_history.RemoveAt(s_instance.m_history.Count - 1);
		}
		if (!string.IsNullOrEmpty(back))
		{
			ActivateScreen(back, eScreenActivate, bInstant, true);
		}
	}

	public PTUIScreen GetCurrentScreen()
	{
		return m_currentScreen;
	}

	/// <summary>
	/// The screen being moved to, or the current screen when no move is pending.
	/// </summary>
	public PTUIScreen GetNextScreen()
	{
		return (m_nextScreen != null) ? m_nextScreen : m_currentScreen;
	}

	public string GetPreviousScreenName()
	{
		return m_previousScreenName;
	}

	/// <summary>
	/// Going back from strScreenID leads to strBackScreenID (once).
	/// </summary>
	public void SetBackScreen(string strScreenID, string strBackScreenID)
	{
		m_backScreens[strScreenID] = strBackScreenID;
	}

	void Update()
	{
		ProcessTransition();

		if (m_currentScreen != null && m_currentScreen.GetState() == PTUIScreenState.Active)
		{
			m_currentScreen.Process(RealTime.deltaTime);
		}
	}

	/// <summary>
	/// One step of a move between screens; false when there is nothing left to do.
	/// </summary>
	private bool ProcessTransition()
	{
		if (m_currentScreen != null && m_currentScreen.GetState() == PTUIScreenState.Entering)
		{
			m_currentScreen.InternalEnterDone();
			PTInterventionSystem.CheckTriggers(m_currentScreen.GetName(), PTUIInterventionTriggerPoint.ScreenEntry);
			PTInterventionSystem.CheckCompletion(m_currentScreen.GetName(), PTUIInterventionTriggerPoint.ScreenEntry, m_previousScreenName);
			return true;
		}
		if (m_nextScreen == null)
		{
			return false;
		}
		if (m_currentScreen != null && m_currentScreen.GetState() == PTUIScreenState.Active)
		{
			m_currentScreen.InternalBeginExit(m_eNextActivate, m_nextScreen);
			PTInterventionSystem.CheckTriggers(m_currentScreen.GetName(), PTUIInterventionTriggerPoint.ScreenExit);
			PTInterventionSystem.CheckCompletion(m_currentScreen.GetName(), PTUIInterventionTriggerPoint.ScreenExit);
			return true;
		}
		if (m_currentScreen != null)
		{
			m_previousScreenName = m_currentScreen.GetName();
			m_currentScreen.InternalExitDone();
		}
		m_currentScreen = m_nextScreen;
		m_nextScreen = null;
		m_currentScreen.InternalEnter(m_eNextActivate);
		return true;
	}
}
