/// <summary>
/// The player's settings, kept in the save.
/// </summary>
public class GameDataSettings
{
	/// <summary>
	/// Callers change these public fields directly, and nothing here requests a save, so a change
	/// persists only once GameData next saves.
	/// </summary>
	public float MusicVolume = 1.0f;
	/// <summary>
	/// GameData.BeginPrologue clears this flag, and GameData.IsPrologueDone reads it.
	/// </summary>
	public bool PrologueDone = false;
	public bool PlayerHasRatedGameBefore = false;
	public int PlayerDeclinedToRateGameCount = 0;
	public bool PlayerDeclinedToRateGameForever = false;
	public int MissionCompletedCountSinceLastReviewGameDialogPrompted = 0;
	public bool SeenTutorial_Zoom_Pencil = false;
	public bool SeenTutorial_Zoom_3DTouch = false;

	/// <summary>
	/// The defaults passed to each Get match the field initialisers, so a missing key and a fresh
	/// install give the same value.
	/// </summary>
	public void Load(PTKeyValueStore kvs)
	{
		MusicVolume = kvs.GetFloat("Settings.MusicVolume", 1.0f);
		PrologueDone = kvs.GetBool("Settings.PrologueDone", false);
		// Several keys are shorter than their field names. Renaming a key without still reading
		// the old one would drop the stored value from existing saves.
		PlayerHasRatedGameBefore = kvs.GetBool("Settings.RatedGame", false);
		PlayerDeclinedToRateGameCount = kvs.GetInt("Settings.DeclinedToRateCount", 0);
		PlayerDeclinedToRateGameForever = kvs.GetBool("Settings.DeclinedToRateForever", false);
		MissionCompletedCountSinceLastReviewGameDialogPrompted = kvs.GetInt("Settings.MissionsSinceRatePrompt", 0);
		SeenTutorial_Zoom_Pencil = kvs.GetBool("Settings.SeenZoomPencil", false);
		SeenTutorial_Zoom_3DTouch = kvs.GetBool("Settings.SeenZoom3DTouch", false);
	}

	public void Save(PTKeyValueStore kvs)
	{
		kvs.SetFloat("Settings.MusicVolume", MusicVolume);
		kvs.SetBool("Settings.PrologueDone", PrologueDone);
		kvs.SetBool("Settings.RatedGame", PlayerHasRatedGameBefore);
		kvs.SetInt("Settings.DeclinedToRateCount", PlayerDeclinedToRateGameCount);
		kvs.SetBool("Settings.DeclinedToRateForever", PlayerDeclinedToRateGameForever);
		kvs.SetInt("Settings.MissionsSinceRatePrompt", MissionCompletedCountSinceLastReviewGameDialogPrompted);
		kvs.SetBool("Settings.SeenZoomPencil", SeenTutorial_Zoom_Pencil);
		kvs.SetBool("Settings.SeenZoom3DTouch", SeenTutorial_Zoom_3DTouch);
	}
}
