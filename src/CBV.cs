/// <summary>
/// The crafting base values in the core values; no script reads its members.
/// </summary>
public class CBV
{
}
