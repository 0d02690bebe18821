/// <summary>
/// A named item's template in the item database.
/// </summary>
public class ItemDatabaseItem
{
	public string m_name = string.Empty;
	public ItemSlot m_slot = ItemSlot.Weapon_Gun;
	public ItemSubType m_subType = ItemSubType.None;
	public ItemQuality m_defaultQuality = ItemQuality.Common;

	public ItemQuality GetDefaultQuality()
	{
		return m_defaultQuality;
	}
}
