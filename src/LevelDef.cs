/// <summary>
/// A mission: its id, name string, whether it is in the game and whether the player has unlocked
/// it.
/// </summary>
public class LevelDef
{
	public string ID = string.Empty;
	public string NameStringID = string.Empty;
	public bool Enabled = true;
	public bool Unlocked = false;

	public bool GetEnabled()
	{
		return Enabled;
	}

	public bool GetUnlocked()
	{
		return Unlocked;
	}
}
