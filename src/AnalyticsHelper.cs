/*
 * Builds DeltaDNA products and transactions for the analytics transaction event. Currencies are
 * named by their ECurrencyType name ("Soft" or "Hard").
 */
using System.Collections.Generic;

/// <summary>
/// Builds the analytics transactions.
/// </summary>
public static class AnalyticsHelper
{
	/// <summary>
	/// The rewards given, as products.
	/// </summary>
	public static PTDeltaDNAProducts CreateProducts(RewardInstance[] rewards)
	{
		PTDeltaDNAProducts products = new PTDeltaDNAProducts();
		foreach (RewardInstance reward in rewards)
		{
			SupplyRunRewardDef def = reward.GetRewardDef();
			// Currency rewards add their amount as virtual currency. Every other reward type
			// becomes an item named by GetItemName, or "crate" when that is null.
			if (def.m_type == SupplyRunRewardDef.ERewardType.Currency)
			{
				products.AddVirtualCurrency(def.m_currency.ToString(), def.m_amount);
			}
			else
			{
				products.AddItem(reward.GetItemName() ?? "crate", def.m_amount);
			}
		}
		return products;
	}

	/// <summary>
	/// A purchase made with the game's currency.
	/// </summary>
	public static PTDeltaDNATransaction CreatePurchaseTransaction(string name, string type, ECurrencyType currency, int cost, PTDeltaDNAProducts received)
	{
		PTDeltaDNAProducts spent = new PTDeltaDNAProducts();
		spent.AddVirtualCurrency(currency.ToString(), cost);
		return new PTDeltaDNATransaction(name, type, received, spent);
	}

	/// <summary>
	/// A store pack's purchase: its currencies and items received, its price spent.
	/// </summary>
	public static PTDeltaDNATransaction CreateIAPTransaction(FB_IAPItem item, List<InventoryItem> items)
	{
		PTDeltaDNAProducts received = new PTDeltaDNAProducts();
		// Currencies of zero are skipped, so only currencies actually received appear.
		if (item.SoftCurrency > 0)
		{
			received.AddVirtualCurrency(ECurrencyType.Soft.ToString(), item.SoftCurrency);
		}
		if (item.HardCurrency > 0)
		{
			received.AddVirtualCurrency(ECurrencyType.Hard.ToString(), item.HardCurrency);
		}
		foreach (InventoryItem inventoryItem in items)
		{
			// Each inventory item counts as one, and duplicates are added separately.
			received.AddItem(inventoryItem.GetName(), 1);
		}
		PTDeltaDNAProducts spent = new PTDeltaDNAProducts();
		if (item.InGamePurchase)
		{
			spent.AddVirtualCurrency(item.InGameCurrencyCostType.ToString(), item.InGameCurrencyCost);
		}
		else
		{
			// Real-money prices are recorded in hundredths, so 2.50 gives 250, and the cast drops
			// any remainder. When the currency code is null, "real" is used instead.
			spent.AddVirtualCurrency(item.GetCurrencyCode() ?? "real", (int)(item.GetProductPrice() * 100));
		}
		return new PTDeltaDNATransaction(item.GetUnSuffixedStoreID, "IAP", received, spent);
	}
}
