using System.Collections.Generic;

/// <summary>
/// Makes inventory items from the item database.
/// </summary>
public class ItemGenerator
{
	private ItemDatabase m_database;

	public ItemGenerator(ItemDatabase database)
	{
		m_database = database;
	}

	public ItemDatabase GetItemDatabase()
	{
		return m_database;
	}

	public ItemDatabaseItem GetNamedItemTemplate(string name)
	{
		return m_database.FindItem(name);
	}

	/// <summary>
	/// A named item at a level, in its default quality; bMarkNew flags it as new to the player.
	/// The last argument may name a quality to use instead.
	/// </summary>
	public InventoryItem GenerateNamedItem(string name, int iLevel, bool bMarkNew, ItemQuality? quality)
	{
		ItemDatabaseItem template = m_database.FindItem(name);
		InventoryItem item = new InventoryItem(template, iLevel, quality.HasValue ? quality.Value : template.GetDefaultQuality());
		item.SetNew(bMarkNew);
		return item;
	}

	/// <summary>
	/// A crate's contents: as many items as the loot parameters give, picked at random from the
	/// database, at the level and in the quality the loot parameters give the crate's type; marked
	/// new.
	/// </summary>
	public List<InventoryItem> GenerateCrateItems(ItemCrateType crateType, int iLevel)
	{
		LootParams loot = CoreValues.Get().Loot;
		List<InventoryItem> items = new List<InventoryItem>();
		for (int i = 0; i < loot.CrateItemCount; i++)
		{
			InventoryItem item = new InventoryItem(m_database.Items[UnityEngine.Random.Range(0, m_database.Items.Count)], iLevel, loot.CrateQualities[(int)crateType]);
			item.SetNew(true);
			items.Add(item);
		}
		return items;
	}
}
