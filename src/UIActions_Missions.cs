/// <summary>
/// The mission the player chose on the front end, and its challenge.
/// </summary>
public class UIActions_Missions
{
	private static UIActions_Missions s_instance;

	private int m_iCurrentMission = 0;
	private int m_iSelectedChallenge = 0;

	public static UIActions_Missions GetInstance()
	{
		if (s_instance == null)
		{
			s_instance = new UIActions_Missions();
		}
		return s_instance;
	}

	public void SetCurrentMission(int index)
	{
		m_iCurrentMission = index;
	}

	public int GetCurrentMission()
	{
		return m_iCurrentMission;
	}

	public void SetSelectedChallengeIndex(int index)
	{
		m_iSelectedChallenge = index;
	}
}
