/// <summary>
/// A crafting slot in the core values; no script reads its members yet.
/// </summary>
public class CS
{
}
