/// <summary>
/// A VIP benefit in the core values; no script reads its members yet.
/// </summary>
public class VIPBen
{
}
