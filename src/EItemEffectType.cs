/// <summary>
/// The effects items and boosts give.
/// </summary>
public enum EItemEffectType
{
	DamageIncrease,
}
