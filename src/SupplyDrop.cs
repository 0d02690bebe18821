/// <summary>
/// Supply drops: crates of items, offered once the player reaches their level.
/// </summary>
public static class SupplyDrop
{
	private const int c_iUnlockLevel = 3;

	public static bool IsSupplyDropAvailable()
	{
		return GameData.GetInstance().GetPlayerData().GetCurrentLevel() >= c_iUnlockLevel;
	}

	public static string GetCrateTitle(ItemQuality quality)
	{
		return GameText.Get("STR_SUPPLY_DROP_TITLE_Q" + (int)quality);
	}

	public static string GetDescription(ItemQuality quality)
	{
		return GameText.Get("STR_SUPPLY_DROP_DESC_Q" + (int)quality);
	}
}
