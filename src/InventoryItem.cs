using UnityEngine;

/// <summary>
/// An item the player owns: a named item from the item database at a level and quality.
/// </summary>
public class InventoryItem
{
	private ItemStats m_stats = new ItemStats();
	private ItemDatabaseItem m_template;
	private int m_iLevel;
	private ItemQuality m_quality;

	public InventoryItem(ItemDatabaseItem template, int iLevel, ItemQuality quality)
	{
		m_template = template;
		m_iLevel = iLevel;
		m_quality = quality;
	}

	public string GetName()
	{
		return m_template.m_name;
	}

	public ItemSlot GetSlot()
	{
		return m_template.m_slot;
	}

	public ItemSubType GetSubType()
	{
		return m_template.m_subType;
	}

	public int GetLevel()
	{
		return m_iLevel;
	}

	public ItemQuality GetQuality()
	{
		return m_quality;
	}

	public ItemStats GetStats()
	{
		return m_stats;
	}

	/// <summary>
	/// Ten points a level and twenty-five a quality step.
	/// </summary>
	public static int CalcGearScore(int iLevel, ItemQuality quality)
	{
		return iLevel * 10 + (int)quality * 25;
	}

	public static Color GetQualityColor(ItemQuality quality)
	{
		switch (quality)
		{
			case ItemQuality.Uncommon: return new Color(0.2f, 0.8f, 0.2f);
			case ItemQuality.Rare: return new Color(0.2f, 0.4f, 1.0f);
			case ItemQuality.Epic: return new Color(0.6f, 0.2f, 0.8f);
			case ItemQuality.Legendary: return new Color(1.0f, 0.6f, 0.0f);
			default: return Color.white;
		}
	}

	/// <summary>
	/// The TextMeshPro colour tag for a colour, e.g. "&lt;#33CC33&gt;".
	/// </summary>
	public static string GetTMProColor(Color color)
	{
		return string.Format("<#{0:X2}{1:X2}{2:X2}>", Mathf.RoundToInt(color.r * 255), Mathf.RoundToInt(color.g * 255), Mathf.RoundToInt(color.b * 255));
	}
}
