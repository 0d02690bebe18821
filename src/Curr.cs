/// <summary>
/// A currency amount in the core values; no script reads its members yet.
/// </summary>
public class Curr
{
}
