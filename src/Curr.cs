/// <summary>
/// A currency amount in the core values; no script reads its members.
/// </summary>
public class Curr
{
}
