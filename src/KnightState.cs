using System.Collections.Generic;

/// <summary>
/// A knight and the items equipped on it.
/// </summary>
public class KnightState
{
	public int Level = 1;

	private Dictionary<ItemSlot, InventoryItem> m_equipped = new Dictionary<ItemSlot, InventoryItem>();

	/// <summary>
	/// Null when the slot is empty.
	/// </summary>
	public InventoryItem GetEquippedItem(ItemSlot slot)
	{
		InventoryItem item;
		m_equipped.TryGetValue(slot, out item);
		return item;
	}
}
