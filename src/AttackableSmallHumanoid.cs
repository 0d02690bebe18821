/// <summary>
/// A foot soldier; its secondary weapon throws grenades or calls in shells.
/// </summary>
public class AttackableSmallHumanoid : AttackableObject
{
	public NPCWeapon SecondaryWeapon;
}
