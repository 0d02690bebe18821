/// <summary>
/// The kind of an attack. Player attack types come first; the two counts are sentinels and must
/// stay last.
/// </summary>
public enum AttackType
{
	Gun,
	Cannon,
	Missile,
	Melee,
	Stomp,
	NumberOfPlayerTypes,
	EnemyGun = NumberOfPlayerTypes,
	EnemyRocket,
	EnemyMelee,
	NumberOfTypes,
}
