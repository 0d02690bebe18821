using System.Collections.Generic;

/// <summary>
/// The items the player owns.
/// </summary>
public class Inventory
{
	private List<InventoryItem> m_items = new List<InventoryItem>();
	private List<ItemCrateType> m_crates = new List<ItemCrateType>();

	public void AddCrate(ItemCrateType crateType)
	{
		m_crates.Add(crateType);
	}

	/// <summary>
	/// Salvage crates held, still to be opened.
	/// </summary>
	public int GetNumCrates()
	{
		return m_crates.Count;
	}

	public void AddItem(InventoryItem item)
	{
		m_items.Add(item);
	}

	public void RemoveItem(InventoryItem item)
	{
		m_items.Remove(item);
	}

	/// <summary>
	/// Equips a challenge's special knight: for each sub type of the loadout (None: left empty), an
	/// item of that sub type from the database (picked by the seed) at the knight's level and
	/// quality. The items are the knight's, not the player's.
	/// </summary>
	public void GeneratePeriodicChallengeSpecialKnightInventory(PeriodicChallengeData.ChallengeKnight knight, int seed, ItemSubType[] loadout, KnightState knightState)
	{
		System.Random random = new System.Random(seed);
		foreach (ItemSubType subType in loadout)
		{
			List<ItemDatabaseItem> templates = GameData.GetInstance().GetItemGenerator().GetItemDatabase().Items.FindAll(template => template.m_subType == subType);
			if (subType != ItemSubType.None && templates.Count > 0)
			{
				knightState.EquipItem(new InventoryItem(templates[random.Next(templates.Count)], knight.Level, knight.Quality));
			}
		}
	}

	public List<InventoryItem> GetItems()
	{
		return m_items;
	}
}
