/// <summary>
/// The loot parameters in the core values; no script reads its members yet.
/// </summary>
public class LootParams
{
}
