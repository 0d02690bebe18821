/// <summary>
/// The inventory limits in the core values; no script reads its members.
/// </summary>
public class InventoryLimits
{
}
