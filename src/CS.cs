/// <summary>
/// A crafting slot in the core values; no script reads its members.
/// </summary>
public class CS
{
}
