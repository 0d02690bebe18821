/// <summary>
/// The player's settings, kept in the save.
/// </summary>
public class GameDataSettings
{
	public float MusicVolume = 1.0f;
	public bool PrologueDone = false;
	public bool PlayerHasRatedGameBefore = false;
	public int PlayerDeclinedToRateGameCount = 0;
	public bool PlayerDeclinedToRateGameForever = false;
	public int MissionCompletedCountSinceLastReviewGameDialogPrompted = 0;

	public void Load(PTKeyValueStore kvs)
	{
		MusicVolume = kvs.GetFloat("Settings.MusicVolume", 1.0f);
		PrologueDone = kvs.GetBool("Settings.PrologueDone", false);
		PlayerHasRatedGameBefore = kvs.GetBool("Settings.RatedGame", false);
		PlayerDeclinedToRateGameCount = kvs.GetInt("Settings.DeclinedToRateCount", 0);
		PlayerDeclinedToRateGameForever = kvs.GetBool("Settings.DeclinedToRateForever", false);
		MissionCompletedCountSinceLastReviewGameDialogPrompted = kvs.GetInt("Settings.MissionsSinceRatePrompt", 0);
	}

	public void Save(PTKeyValueStore kvs)
	{
		kvs.SetFloat("Settings.MusicVolume", MusicVolume);
		kvs.SetBool("Settings.PrologueDone", PrologueDone);
		kvs.SetBool("Settings.RatedGame", PlayerHasRatedGameBefore);
		kvs.SetInt("Settings.DeclinedToRateCount", PlayerDeclinedToRateGameCount);
		kvs.SetBool("Settings.DeclinedToRateForever", PlayerDeclinedToRateGameForever);
		kvs.SetInt("Settings.MissionsSinceRatePrompt", MissionCompletedCountSinceLastReviewGameDialogPrompted);
	}
}
