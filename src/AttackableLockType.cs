/// <summary>
/// What kind of target an attackable is, for lock-on priorities.
/// </summary>
public enum AttackableLockType
{
	GroundTroop,
	LargeUnit,
	Flying,
	Projectile,
	Scenery,
}
