/// <summary>
/// The StrInt block in the core values; no script reads its members.
/// </summary>
public class SI
{
}
