/*
 * Shows a dragged copy of an inventory list entry, tinted by item quality or by a warning colour,
 * and passes drag end and drop back to that entry. Show must run before GetItem, End or
 * RespondToDrop, because those read the entry it stores.
 */
using UnityEngine;
using UnityEngine.UI;

public class DraggableInventoryItem : PTUIDraggable 
{
	[SerializeField]
	private Image m_border;

	[SerializeField]
	private PTTextMeshPro m_gearScoreLabel;

	[SerializeField]
	private Image m_iconBackground;

	[SerializeField]
	private Image m_icon;

	private InventoryItemListEntry m_itemListEntry = null;

	public void Show(InventoryItemListEntry entry, bool showRequirementsWarning)
	{
		m_itemListEntry = entry;

		InventoryItem item = entry.GetItem();

		Color colour;
		Color textColour;

		// The warning colour is used only when warnings are requested and the item fails the
		// mission entry conditions. In that case the gear score text takes the same colour instead
		// of white.
		if (item.GetSatisfiesMissionEntryConditions() || !showRequirementsWarning)
		{
			colour = item.GetQualityColor();
			textColour = Color.white;
		}
		else
		{
			colour = InventoryItem.GetWarningColor();
			textColour = colour;
		}

		m_gearScoreLabel.text = GameText.GetGearScoreString(item.CalcGearScore());
		m_gearScoreLabel.color = textColour;		

		m_iconBackground.color = Color.white;
		m_iconBackground.sprite = UIIcons.GetInstance().GetWargearIconSmall(item.GetSubType(), true);

		m_icon.color = colour;
		m_icon.sprite = UIIcons.GetInstance().GetWargearIconSmall(item.GetSubType(), false);

		if (!WargearTutorialsChecker.IsWargearDragEquipTutorialComplete())
		{
			PTInterventionSystem.Refresh();
		}

		// The drag starts last, so every visual is already set when the item appears.
		ActivateAndBeginDrag();
	}

	public InventoryItem GetItem()
	{
		return m_itemListEntry.GetItem();
	}

	public override void End()
	{
		m_itemListEntry.OnDragEnd();
		base.End();
	}

	public override void RespondToDrop(PTUIDragReceiver receiver)
	{
		m_itemListEntry.OnDragEquip();
		base.RespondToDrop(receiver);
	}

	public override void Highlight(bool highlight)
	{
		if (highlight)
		{
			m_border.color = Color.white;
		}
		else
		{
			m_border.color = Color.grey;
		}
	}
}
