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
}
