/// <summary>
/// The kind of item within its slot.
/// </summary>
public enum ItemSubType
{
	None,
	LightningCannon,
	BattleCannon,
	GatlingCannon,
	MeltaGun,
	ThermalCannon,
	Missiles,
}
