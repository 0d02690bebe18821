/// <summary>
/// Who made an attack.
/// </summary>
public enum AttackSource
{
	Player,
	Enemy,
}
