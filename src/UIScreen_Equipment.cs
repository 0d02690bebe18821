using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The equipment screen: the player's items in a list by category. Selecting an item shows it;
/// dragging one onto the knight equips it on the active knight; scrapping one removes it.
/// </summary>
public class UIScreen_Equipment : UIFrontEndScreen, IInventoryItemListParent
{
	[SerializeField] private InventoryItemList m_itemList;
	[SerializeField] private PTTextMeshPro m_selectedItemText;

	private bool m_bPoolsCreated = false;

	public override void Enter()
	{
		m_itemList.SetReceiver(this);
		if (!m_bPoolsCreated)
		{
			m_itemList.CreateObjectPools();
			m_bPoolsCreated = true;
		}
		m_itemList.SetMode(InventoryItemListMode.HighlightSelected | InventoryItemListMode.ShowCategories | InventoryItemListMode.ShowUpgradesCategory | InventoryItemListMode.ShowRequirementsWarning);
		m_selectedItemText.text = string.Empty;
		m_itemList.PopulateItemList(GetItemsByCategory(), false, false);
	}

	public override void Exit()
	{
		m_itemList.DepopulateItemList();
	}

	/// <summary>
	/// The items grouped as the list's headings go: upgradeable, equipped weapons, equipped armour,
	/// other weapons, other armour; the highest gear score first within each.
	/// </summary>
	private List<InventoryItem> GetItemsByCategory()
	{
		List<InventoryItem> items = new List<InventoryItem>(GameData.GetInstance().GetInventory().GetItems());
		items.Sort((a, b) => (GetCategory(a) != GetCategory(b)) ? GetCategory(a).CompareTo(GetCategory(b)) : b.CalcGearScore().CompareTo(a.CalcGearScore()));
		return items;
	}

	private static int GetCategory(InventoryItem item)
	{
		if (item.CanBeUpgradedToSatisfyEntryConditions())
		{
			return 0;
		}
		return (item.IsEquipped() ? 1 : 3) + (item.IsWeapon() ? 0 : 1);
	}

	public void OnItemSelected(InventoryItemListEntry entry)
	{
		InventoryItem item = entry.GetItem();
		m_selectedItemText.text = GameText.Get(item.GetName() + "_FULLNAME") + " " + GameText.GetGearScoreString(item.CalcGearScore());
	}

	public void OnItemDeselected(InventoryItemListEntry entry)
	{
		m_selectedItemText.text = string.Empty;
	}

	public void OnItemDragStart(InventoryItemListEntry entry)
	{
	}

	public void OnItemDragEnd(InventoryItemListEntry entry)
	{
	}

	public void OnItemDragEquipped(InventoryItemListEntry entry)
	{
		GameData gameData = GameData.GetInstance();
		gameData.GetActiveKnightState().EquipItem(entry.GetItem());
		gameData.GetTutorials().WargearTutorial_DragEquipDoneCount++;
		gameData.RequestSaveGame();
		m_itemList.PopulateItemList(GetItemsByCategory(), false);
	}

	public void OnItemScrapStart(InventoryItemListEntry entry)
	{
	}

	public void OnItemScrapped(InventoryItemListEntry entry)
	{
		GameData.GetInstance().GetInventory().RemoveItem(entry.GetItem());
		GameData.GetInstance().RequestSaveGame();
		m_itemList.PopulateItemList(GetItemsByCategory(), false);
	}
}
