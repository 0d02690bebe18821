/// <summary>
/// The weapon the player has selected.
/// </summary>
public enum SelectedWeaponType
{
	Default,
	PrimaryCannon,
	CarapaceWeapon,
}
