using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One item in an inventory item list: its name, gear score, icon and markers. Pressing it selects
/// it; a drag out of the list drags a copy to equip it; its scrap button, shown only while it is not
/// equipped, scraps it. Each of these is passed to its list.
/// </summary>
public class InventoryItemListEntry : MonoBehaviour
{
	[SerializeField] private InventoryItemList m_itemList;
	[SerializeField] private Button m_mainButton;
	[SerializeField] private Button m_scrapButton;
	[SerializeField] private PTTextMeshPro m_nameText;
	[SerializeField] private PTTextMeshPro m_gearScoreText;
	[SerializeField] private Image m_icon;
	[SerializeField] private GameObject m_selectedHighlight;
	[SerializeField] private GameObject m_newMarker;
	[SerializeField] private GameObject m_equippedMarker;
	[SerializeField] private GameObject m_betterMarker;
	[SerializeField] private DraggableInventoryItem m_draggableItem;

	private InventoryItem m_item = null;
	private InventoryItemListMode m_mode = InventoryItemListMode.Default;
	private bool m_bWasSeen = false;

	public Button MainButton
	{
		get { return m_mainButton; }
	}

	void Awake()
	{
		m_mainButton.onClick.AddListener(OnMainButtonPressed);
		m_scrapButton.onClick.AddListener(OnScrapButtonPressed);
	}

	public static bool CheckModeFlag(InventoryItemListMode mode, InventoryItemListMode flag)
	{
		return (mode & flag) == flag;
	}

	/// <summary>
	/// Shows an item; the better marker tells that it outscores the list's equipped item. An
	/// item that fails the mission's entry conditions takes the warning colour when the mode warns.
	/// </summary>
	public void ShowItem(InventoryItem item, InventoryItem equippedItem, InventoryItemListMode mode, bool bLocked)
	{
		m_item = item;
		m_mode = mode;
		m_bWasSeen = false;

		bool warn = CheckModeFlag(mode, InventoryItemListMode.ShowRequirementsWarning) && !item.GetSatisfiesMissionEntryConditions();
		m_nameText.text = GameText.Get(item.GetName() + "_FULLNAME");
		m_gearScoreText.text = GameText.GetGearScoreString(item.CalcGearScore());
		m_icon.color = warn ? InventoryItem.GetWarningColor() : item.GetQualityColor();
		m_icon.sprite = UIIcons.GetInstance().GetWargearIconSmall(item.GetSubType(), false);
		m_newMarker.SetActive(item.IsNew());
		m_equippedMarker.SetActive(item.IsEquipped());
		m_scrapButton.gameObject.SetActive(!item.IsEquipped());
		m_betterMarker.SetActive(equippedItem != null && !item.IsEquipped() && item.CalcGearScore() > equippedItem.CalcGearScore());
		m_mainButton.interactable = !bLocked;
	}

	public InventoryItem GetItem()
	{
		return m_item;
	}

	public void SetSelected(bool isSelected, bool highlightSelected)
	{
		m_selectedHighlight.SetActive(isSelected && highlightSelected);
	}

	public void SetWasSeen()
	{
		m_bWasSeen = true;
	}

	public bool GetWasSeen()
	{
		return m_bWasSeen;
	}

	private void OnMainButtonPressed()
	{
		m_itemList.OnItemSelected(this);
	}

	private void OnScrapButtonPressed()
	{
		m_itemList.OnItemScrapStart(this);
	}

	public void EndScrap()
	{
		m_itemList.OnItemScrapped(this);
	}

	/// <summary>
	/// The item is pulled out of the list: a dragged copy of it follows the touch.
	/// </summary>
	public void OnDragStart()
	{
		m_itemList.OnItemDragStart(this);
		m_draggableItem.Show(this, CheckModeFlag(m_mode, InventoryItemListMode.ShowRequirementsWarning));
	}

	public void OnDragEnd()
	{
		m_itemList.OnItemDragEnd(this);
	}

	public void OnDragEquip()
	{
		m_itemList.OnItemEquipped(this);
	}
}
