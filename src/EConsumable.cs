/// <summary>
/// The consumables a player holds.
/// </summary>
public enum EConsumable
{
	Revive,
	BoostXP,
	BoostLoot,
	BoostCurrency,
	BoostKnight,
}
