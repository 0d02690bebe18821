/// <summary>
/// Unlocks missions and their challenges.
/// </summary>
public static class GameDataUnlocking
{
	public static void UnlockAllMissions()
	{
		UnlockMissionsInOrder(GameData.GetInstance().GetNumLevels(), false);
	}

	/// <summary>
	/// Unlocks the first count missions; bSave saves at once.
	/// </summary>
	public static void UnlockMissionsInOrder(int count, bool bSave)
	{
		GameData gameData = GameData.GetInstance();
		for (int i = 0; i < count && i < gameData.GetNumLevels(); i++)
		{
			gameData.GetLevel(i).Unlocked = true;
		}
		if (bSave)
		{
			gameData.SaveGameNow();
		}
		else
		{
			gameData.RequestSaveGame();
		}
	}

	public static void UnlockAllChallenges()
	{
		GameData gameData = GameData.GetInstance();
		for (int i = 0; i < gameData.GetNumLevels(); i++)
		{
			gameData.GetLevel(i).ChallengesUnlocked = true;
		}
		gameData.RequestSaveGame();
	}

	/// <summary>
	/// An unlocked mission's challenges are open.
	/// </summary>
	public static void UpdateChallengeUnlocking()
	{
		GameData gameData = GameData.GetInstance();
		for (int i = 0; i < gameData.GetNumLevels(); i++)
		{
			LevelDef level = gameData.GetLevel(i);
			level.ChallengesUnlocked |= level.Unlocked;
		}
	}
}
