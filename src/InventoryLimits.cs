/// <summary>
/// The inventory limits in the core values; no script reads its members yet.
/// </summary>
public class InventoryLimits
{
}
