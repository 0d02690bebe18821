/// <summary>
/// An item the player owns.
/// </summary>
public class InventoryItem
{
	private ItemStats m_stats = new ItemStats();

	public ItemStats GetStats()
	{
		return m_stats;
	}
}
