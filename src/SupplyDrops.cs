/// <summary>
/// The supply drops landed at the front end's base, waiting for the player to collect them.
/// </summary>
public class SupplyDrops
{
	public int CratesToCollect = 0;

	public bool IsCratesToCollect()
	{
		return CratesToCollect > 0;
	}
}
