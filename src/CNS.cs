/// <summary>
/// The consumables block in the core values; no script reads its members yet.
/// </summary>
public class CNS
{
}
