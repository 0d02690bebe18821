using System.Xml.Serialization;

/// <summary>
/// A mission: its id, name string, whether it is in the game and whether the player has unlocked
/// it and its challenges (kept in the save; UnlockedByDefault for a new game).
/// </summary>
public class LevelDef
{
	public string ID = string.Empty;
	public string NameStringID = string.Empty;
	public bool Enabled = true;
	public bool UnlockedByDefault = false;
	/// <summary>The least gear score an item needs for this mission.</summary>
	public int MinGearScore = 0;
	[XmlIgnore] public bool Unlocked = false;
	[XmlIgnore] public bool ChallengesUnlocked = false;

	public bool GetEnabled()
	{
		return Enabled;
	}

	public bool GetUnlocked()
	{
		return Unlocked;
	}
}
