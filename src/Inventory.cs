using System.Collections.Generic;

/// <summary>
/// The items the player owns.
/// </summary>
public class Inventory
{
	private List<InventoryItem> m_items = new List<InventoryItem>();

	public void AddItem(InventoryItem item)
	{
		m_items.Add(item);
	}

	public List<InventoryItem> GetItems()
	{
		return m_items;
	}
}
