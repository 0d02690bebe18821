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

	/// <summary>
	/// Takes a held crate out: the first of the type crateID names, or the first held when
	/// crateID is null. False when there is none.
	/// </summary>
	public bool RemoveCrate(string crateID, out ItemCrateType crateType)
	{
		int index = string.IsNullOrEmpty(crateID) ? 0 : m_crates.FindIndex(crate => crate.ToString() == crateID);
		crateType = ItemCrateType.Standard;
		if (index < 0 || index >= m_crates.Count)
		{
			return false;
		}
		crateType = m_crates[index];
		m_crates.RemoveAt(index);
		return true;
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

	public void Load(PTKeyValueStore kvs)
	{
		m_items.Clear();
		m_crates.Clear();
		ItemGenerator generator = GameData.GetInstance().GetItemGenerator();
		int numItems = kvs.GetInt("Inventory.NumItems", 0);
		for (int i = 0; i < numItems; i++)
		{
			string key = "Inventory.Item" + i + ".";
			m_items.Add(generator.GenerateNamedItem(kvs.GetString(key + "Name", string.Empty), kvs.GetInt(key + "Level", 1), kvs.GetBool(key + "New", false), kvs.GetEnum(key + "Quality", ItemQuality.Common)));
		}
		int numCrates = kvs.GetInt("Inventory.NumCrates", 0);
		for (int i = 0; i < numCrates; i++)
		{
			m_crates.Add(kvs.GetEnum("Inventory.Crate" + i, ItemCrateType.Standard));
		}
	}

	public void Save(PTKeyValueStore kvs)
	{
		kvs.SetInt("Inventory.NumItems", m_items.Count);
		for (int i = 0; i < m_items.Count; i++)
		{
			string key = "Inventory.Item" + i + ".";
			kvs.SetString(key + "Name", m_items[i].GetName());
			kvs.SetInt(key + "Level", m_items[i].GetLevel());
			kvs.SetEnum(key + "Quality", m_items[i].GetQuality());
			kvs.SetBool(key + "New", m_items[i].IsNew());
		}
		kvs.SetInt("Inventory.NumCrates", m_crates.Count);
		for (int i = 0; i < m_crates.Count; i++)
		{
			kvs.SetEnum("Inventory.Crate" + i, m_crates[i]);
		}
	}
}
