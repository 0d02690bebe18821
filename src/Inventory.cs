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

	public List<InventoryItem> GetItems()
	{
		return m_items;
	}
}
