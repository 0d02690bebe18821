/// <summary>
/// Where an item is equipped on a knight.
/// </summary>
public enum ItemSlot
{
	Weapon_Gun,
	Weapon_Cannon,
	Weapon_Carapace,
	Weapon_Melee,
	Armour,
}
