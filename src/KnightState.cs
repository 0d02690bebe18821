using System.Collections.Generic;

/// <summary>
/// A knight and the items equipped on it.
/// </summary>
public class KnightState
{
	public int Level = 1;

	private Dictionary<ItemSlot, InventoryItem> m_equipped = new Dictionary<ItemSlot, InventoryItem>();

	/// <summary>
	/// Equips an item in its slot, in place of the one there.
	/// </summary>
	public void EquipItem(InventoryItem item)
	{
		m_equipped[item.GetSlot()] = item;
	}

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
