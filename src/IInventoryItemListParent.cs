/// <summary>
/// The owner of an inventory item list: the list passes on what happens to its entries.
/// </summary>
public interface IInventoryItemListParent
{
	void OnItemSelected(InventoryItemListEntry entry);
	void OnItemDeselected(InventoryItemListEntry entry);
	void OnItemDragStart(InventoryItemListEntry entry);
	void OnItemDragEnd(InventoryItemListEntry entry);
	void OnItemDragEquipped(InventoryItemListEntry entry);
	void OnItemScrapStart(InventoryItemListEntry entry);
	void OnItemScrapped(InventoryItemListEntry entry);
}
