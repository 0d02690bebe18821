/// <summary>
/// The kind of damage an attack deals.
/// </summary>
public enum AttackDamageType
{
	Normal,
	Explosive,
	Energy,
}
