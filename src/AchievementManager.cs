using System.Collections.Generic;

/// <summary>
/// The player's achievements: unlocked ones are shown and reported to Play Games.
/// </summary>
public class AchievementManager
{
	private static AchievementManager s_instance;

	private HashSet<string> m_unlocked = new HashSet<string>();

	public static AchievementManager GetInstance()
	{
		if (s_instance == null)
		{
			s_instance = new AchievementManager();
		}
		return s_instance;
	}

	public void ResetAchievements()
	{
		m_unlocked.Clear();
	}
}
