/// <summary>
/// The player's combat stats from the equipped knight.
/// </summary>
public class PlayerStats
{
	public float m_fGunDamage = 100.0f;
	public float m_fCannonDamage = 300.0f;
	public float m_fCannonBlastRadius = 5.0f;
	public ItemSubType m_cannonSubtype = ItemSubType.BattleCannon;
	public float m_fCarapaceDamage = 150.0f;
	public float m_fMeleeDamage = 400.0f;
	public float m_fBaseDamageScale = 1.0f;
	public float m_fCritChance = 0.1f;
	public float m_fCritDamage = 0.5f;
	public float m_fHPScale = 1.0f;
}
