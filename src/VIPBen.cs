/// <summary>
/// A VIP benefit in the core values; no script reads its members.
/// </summary>
public class VIPBen
{
}
