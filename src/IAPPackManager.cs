using System.Collections.Generic;

/// <summary>
/// Picks the deals to offer from the catalogue.
/// </summary>
public static class IAPPackManager
{
	/// <summary>
	/// Unlocks the deals whose UnlockAt level the player has reached.
	/// </summary>
	public static void CheckForUnlockedDeals()
	{
		int level = GameData.GetInstance().GetPlayerData().GetCurrentLevel();
		foreach (FB_IAPItem item in GameData.GetInstance().IAPCollection.GetCurrentIAPList(FB_IAPItem.IAPType.Deal))
		{
			int unlockLevel;
			if (item.IsLocked() && int.TryParse(item.UnlockAt, out unlockLevel) && level >= unlockLevel)
			{
				item.Unlock();
			}
		}
	}

	/// <summary>
	/// The available deal to show, preferring one that expires; null when there is none.
	/// </summary>
	public static FB_IAPItem GetCurrentPackDeal()
	{
		List<FB_IAPItem> deals = GameData.GetInstance().IAPCollection.GetCurrentAvailableIAPList(FB_IAPItem.IAPType.Deal);
		FB_IAPItem expiring = deals.Find(item => item.Expires);
		return expiring ?? (deals.Count > 0 ? deals[0] : null);
	}

	/// <summary>
	/// The first available default deal of that type, or null.
	/// </summary>
	public static FB_IAPItem GetDefaultDeal(FB_IAPItem.IAPType type)
	{
		foreach (FB_IAPItem item in GameData.GetInstance().IAPCollection.GetCurrentIAPDefaultDealList())
		{
			if ((item.Type & type) != 0 && item.IsAvailable())
			{
				return item;
			}
		}
		return null;
	}
}
