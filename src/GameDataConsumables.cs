/*
 * Keeps a count for each consumable type in a dictionary and copies it to and from the save's
 * key-value store. Each type gets one key, "Consumables." followed by the enum value's name.
 */
using System.Collections.Generic;

/// <summary>
/// The consumables the player holds, kept in the save.
/// </summary>
public class GameDataConsumables
{
	private Dictionary<EConsumable, int> m_counts = new Dictionary<EConsumable, int>();

	public void AddConsumables(EConsumable type, int count)
	{
		m_counts[type] = GetConsumableCount(type) + count;
	}

	public int GetConsumableCount(EConsumable type)
	{
		int count;
		return m_counts.TryGetValue(type, out count) ? count : 0;
	}

	public void Load(PTKeyValueStore kvs)
	{
		m_counts.Clear();
		// Every enum value gets an entry, 0 when the save lacks its key, so the next Save writes
		// all types.
		foreach (EConsumable type in System.Enum.GetValues(typeof(EConsumable)))
		{
			m_counts[type] = kvs.GetInt("Consumables." + type, 0);
		}
	}

	public void Save(PTKeyValueStore kvs)
	{
		foreach (KeyValuePair<EConsumable, int> pair in m_counts)
		{
			kvs.SetInt("Consumables." + pair.Key, pair.Value);
		}
	}
}
