/// <summary>
/// The player's settings, kept in the save.
/// </summary>
public class GameDataSettings
{
	public float MusicVolume = 1.0f;

	public void Load(PTKeyValueStore kvs)
	{
		MusicVolume = kvs.GetFloat("Settings.MusicVolume", 1.0f);
	}

	public void Save(PTKeyValueStore kvs)
	{
		kvs.SetFloat("Settings.MusicVolume", MusicVolume);
	}
}
