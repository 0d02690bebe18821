/// <summary>
/// Something the player unlocks (a livery, an emblem, a colour…), in a category.
/// </summary>
public class UnlockDef
{
	public string ID = string.Empty;
	public string Category = string.Empty;
	public bool Unlocked = false;

	public void MarkAsUnlocked()
	{
		Unlocked = true;
	}
}
