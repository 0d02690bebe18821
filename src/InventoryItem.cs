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
	private bool m_bNew = false;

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

	public bool IsNew()
	{
		return m_bNew;
	}

	public void SetNew(bool bNew)
	{
		m_bNew = bNew;
	}

	public bool IsWeapon()
	{
		return GetSlot() != ItemSlot.Armour;
	}

	/// <summary>
	/// Equipped on the active knight.
	/// </summary>
	public bool IsEquipped()
	{
		return GameData.GetInstance().GetActiveKnightState().GetEquippedItem(GetSlot()) == this;
	}

	public int CalcGearScore()
	{
		return CalcGearScore(m_iLevel, m_quality);
	}

	public Color GetQualityColor()
	{
		return GetQualityColor(m_quality);
	}

	/// <summary>
	/// The colour of an item that fails the mission's entry conditions.
	/// </summary>
	public static Color GetWarningColor()
	{
		return Color.red;
	}

	/// <summary>
	/// The item's gear score reaches the chosen mission's minimum.
	/// </summary>
	public bool GetSatisfiesMissionEntryConditions()
	{
		return CalcGearScore() >= GetMissionMinGearScore();
	}

	/// <summary>
	/// The item falls short of the chosen mission's minimum, but would reach it upgraded to the
	/// level cap.
	/// </summary>
	public bool CanBeUpgradedToSatisfyEntryConditions()
	{
		return !GetSatisfiesMissionEntryConditions() && CalcGearScore(GameDataLevelling.GetPlayerLevelCap(), m_quality) >= GetMissionMinGearScore();
	}

	private static int GetMissionMinGearScore()
	{
		GameData gameData = GameData.GetInstance();
		int mission = UIActions_Missions.GetInstance().GetCurrentMission();
		return (mission < gameData.GetNumLevels()) ? gameData.GetLevel(mission).MinGearScore : 0;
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
