/// <summary>
/// How an inventory item list shows its items; the flags combine.
/// </summary>
[System.Flags]
public enum InventoryItemListMode
{
	Default = 0,
	HighlightSelected = 1,
	ShowCategories = 2,
	ShowUpgradesCategory = 4,
	ShowRequirementsWarning = 8,
}
