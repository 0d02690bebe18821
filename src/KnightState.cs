using System;
using System.Collections.Generic;

/// <summary>
/// A knight and the items equipped on it.
/// </summary>
public class KnightState
{
	public int Level = 1;

	private Dictionary<ItemSlot, InventoryItem> m_equipped = new Dictionary<ItemSlot, InventoryItem>();
	private string m_specialLivery = string.Empty;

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

	/// <summary>
	/// The sum of the equipped items' gear scores.
	/// </summary>
	public int CalcTotalGearScore()
	{
		int total = 0;
		foreach (InventoryItem item in m_equipped.Values)
		{
			total += item.CalcGearScore();
		}
		return total;
	}

	/// <summary>
	/// A livery the knight wears in place of the player's own.
	/// </summary>
	public void ApplySpecialLivery(string livery)
	{
		m_specialLivery = livery;
	}

	/// <summary>
	/// The player's knight: the save keeps each slot's item as its place in the inventory.
	/// </summary>
	public void Load(PTKeyValueStore kvs)
	{
		m_equipped.Clear();
		List<InventoryItem> items = GameData.GetInstance().GetInventory().GetItems();
		foreach (ItemSlot slot in Enum.GetValues(typeof(ItemSlot)))
		{
			int index = kvs.GetInt("Knight.Equipped." + slot, -1);
			if (index >= 0)
			{
				m_equipped[slot] = items[index];
			}
		}
	}

	public void Save(PTKeyValueStore kvs)
	{
		List<InventoryItem> items = GameData.GetInstance().GetInventory().GetItems();
		foreach (ItemSlot slot in Enum.GetValues(typeof(ItemSlot)))
		{
			kvs.SetInt("Knight.Equipped." + slot, items.IndexOf(GetEquippedItem(slot)));
		}
	}
}
