/// <summary>
/// How a hit flashes its target.
/// </summary>
public enum AttackHitFlash
{
	None,
	Normal,
	Strong,
}
