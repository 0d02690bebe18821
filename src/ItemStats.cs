/// <summary>
/// An item's stats.
/// </summary>
public class ItemStats
{
	public float m_fWeaponCapacity = 16.0f;
	public float m_fReloadRate = 2000.0f;
}
