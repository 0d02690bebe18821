/*
 * Tests the equipment screen's inventory list for mission 1: the order of headings and items,
 * selection and seen marks, dragging an item sideways onto the knight to equip it, how the dragged
 * item is shown, and scrapping. BootEquipment gives each test the same four items and fields to
 * reach them. The helpers read only the list's active rows, so each check matches what is on
 * screen.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class InventoryListTests : TestScene
{
	UIScreen_Equipment m_screen;
	InventoryItemList m_list;
	/// <summary>
	/// The four items that BootEquipment creates, kept so tests can find each item's row.
	/// </summary>
	InventoryItem m_equipped, m_upgradeable, m_weapon, m_armour;

	InventoryItem Give(string name, int level, ItemQuality quality)
	{
		// A named item is generated at the given level and quality and added to the inventory
		// without being equipped.
		InventoryItem item = GameData.GetInstance().GetItemGenerator().GenerateNamedItem(name, level, true, quality);
		GameData.GetInstance().GetInventory().AddItem(item);
		return item;
	}

	/// <summary>
	/// Four items for the mission needing gear score 150: an equipped gun (150), an equipped cannon
	/// short of it that upgrades would lift (125), another cannon (250) and armour (180).
	/// </summary>
	void BootEquipment()
	{
		BootFrontEnd();
		m_equipped = Give("Gatling_Cannon", 10, ItemQuality.Rare);
		m_upgradeable = Give("Thermal_Cannon", 5, ItemQuality.Epic);
		m_armour = Give("Ion_Shield", 8, ItemQuality.Legendary);
		m_weapon = Give("Thermal_Cannon", 20, ItemQuality.Rare);
		GameData.GetInstance().GetActiveKnightState().EquipItem(m_equipped);
		GameData.GetInstance().GetActiveKnightState().EquipItem(m_upgradeable);
		// Mission 1 sets the gear score the list compares items against.
		UIActions_Missions.GetInstance().SetCurrentMission(1);
		Activate("Equipment");
		m_screen = (UIScreen_Equipment)Shown;
		m_list = m_screen.GetComponentInChildren<InventoryItemList>();
		// Two frames let the list build its rows.
		EngineHost.Frames(2, 0.1f);
	}

	List<Transform> Rows()
	{
		Transform content = m_list.transform.Find("Scroll/Content");
		return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i)).Where(row => row.gameObject.activeSelf).ToList();
	}

	/// <summary>Each shown row's text: a heading's title or an item's name.</summary>
	string[] RowTexts()
	{
		return Rows().Select(row => row.GetComponent<SubHeaderListEntry>() != null ? Label(row, "m_titleText") : Label(row, "m_nameText")).ToArray();
	}

	InventoryItemListEntry EntryOf(InventoryItem item)
	{
		// Single throws when the item has no shown row or more than one, so a missing row fails
		// the test right here.
		return Rows().Select(row => row.GetComponent<InventoryItemListEntry>()).Single(entry => entry != null && entry.GetItem() == item);
	}

	bool ScrapShown(InventoryItem item)
	{
		return EntryOf(item).transform.Find("ScrapButton").gameObject.activeSelf;
	}

	[Fact]
	public void TheListShowsHeadingsAndItemsByCategorySelectsAndMarksOnlyItemsFullyInViewAsSeen()
	{
		BootEquipment();
		// Headings come in the order Upgradeable, Equipped weapons, Weapons, Armour, each above
		// its items; the equipped cannon below the mission's score is listed under Upgradeable.
		Assert.Equal(new[] { "Upgradeable", "Thermal Cannon", "Equipped weapons", "Gatling Cannon", "Weapons", "Thermal Cannon", "Armour", "Ion Shield" }, RowTexts());
		Assert.Equal(InventoryItem.GetWarningColor(), EntryOf(m_upgradeable).transform.Find("Icon").GetComponent<Image>().color);
		// The spare cannon at 250 beats what is equipped, so it gets the better marker.
		Assert.True(EntryOf(m_weapon).transform.Find("m_betterMarker").gameObject.activeSelf);

		EntryOf(m_weapon).MainButton.onClick.Invoke();
		// Selecting an item shows its name and gear score and moves the highlight to its row.
		Assert.Equal("Thermal Cannon GS 250", Label(m_screen, "m_selectedItemText"));
		Assert.True(EntryOf(m_weapon).transform.Find("m_selectedHighlight").gameObject.activeSelf);
		Assert.False(EntryOf(m_equipped).transform.Find("m_selectedHighlight").gameObject.activeSelf);

		// the viewport holds the first two items; the rest lie below it
		Assert.True(EntryOf(m_upgradeable).GetWasSeen());
		Assert.False(EntryOf(m_weapon).GetWasSeen());
		Activate("Home");
		// Leaving the screen clears the new flag only for items that were seen in full.
		Assert.False(m_upgradeable.IsNew());
		Assert.True(m_weapon.IsNew());
	}

	[Fact]
	public void ASidewaysDragPastTheEdgeDragsTheItemAndADropOnTheKnightEquipsIt()
	{
		BootEquipment();
		ScrollRect scroll = m_list.GetComponentInChildren<ScrollRect>();
		Transform button = EntryOf(m_weapon).MainButton.transform;
		// The drag starts on the item's main button, and the sideways distance decides whether the
		// row slides or a draggable copy takes over.
		PointerEventData pointer = new PointerEventData(null) { selectedObject = button.gameObject, position = new Vector2(0, -100) };
		((IBeginDragHandler)m_list).OnBeginDrag(pointer);
		pointer.position = new Vector2(-150, -100);
		((IDragHandler)m_list).OnDrag(pointer);
		EngineHost.Frames(3, 0.1f);
		// At 150 units to the left, the row slides with the pointer and the list can still scroll.
		Assert.True(button.localPosition.x < -30f);
		Assert.True(scroll.enabled);

		pointer.position = new Vector2(-250, -100);
		((IDragHandler)m_list).OnDrag(pointer);
		// At 250 units to the left, the draggable copy appears and scrolling stops while it is
		// held.
		DraggableInventoryItem dragged = m_screen.GetComponentInChildren<DraggableInventoryItem>(true);
		Assert.True(dragged.gameObject.activeSelf);
		Assert.False(scroll.enabled);

		// A touch at x -500 is over the knight: the copy's border turns white while it is there,
		// and releasing the touch there equips the item.
		EngineHost.Touches.Add(new Touch { position = new Vector2(-500, 0), phase = TouchPhase.Moved });
		EngineHost.Frame(0.1f);
		Assert.Equal(Color.white, dragged.transform.Find("m_border").GetComponent<Image>().color);
		EngineHost.Touches[0] = new Touch { position = new Vector2(-500, 0), phase = TouchPhase.Ended };
		EngineHost.Frame(0.1f);
		// The dropped cannon takes the cannon slot, so the cannon that was equipped goes back to
		// the list and can now be scrapped.
		Assert.Same(m_weapon, GameData.GetInstance().GetActiveKnightState().GetEquippedItem(ItemSlot.Weapon_Cannon));
		Assert.True(WargearTutorialsChecker.IsWargearDragEquipTutorialComplete());
		Assert.False(dragged.gameObject.activeSelf);
		Assert.True(scroll.enabled);

		((IEndDragHandler)m_list).OnEndDrag(pointer);
		// Ending the drag puts the row back in place, and the list regroups with the new cannon
		// under Equipped weapons and no Weapons heading.
		Assert.Equal(0f, button.localPosition.x);
		Assert.Equal(new[] { "Upgradeable", "Thermal Cannon", "Equipped weapons", "Thermal Cannon", "Gatling Cannon", "Armour", "Ion Shield" }, RowTexts());
		Assert.False(ScrapShown(m_weapon));
		Assert.True(ScrapShown(m_upgradeable));
	}

	[Fact]
	public void TheDraggedItemShowsGearScoreIconAndQualityOrWarningColour()
	{
		BootEquipment();
		DraggableInventoryItem dragged = m_screen.GetComponentInChildren<DraggableInventoryItem>(true);
		// A touch is held before Show is called, as it would be during a real drag.
		EngineHost.Touches.Add(new Touch { position = new Vector2(-250, 0), phase = TouchPhase.Moved });
		// With the second argument true, the icon shows the warning colour for an item under the
		// mission's gear score; with false, it shows the quality colour.
		dragged.Show(EntryOf(m_weapon), true);
		Assert.Equal("GS 250", Label(dragged, "m_gearScoreLabel"));
		Image icon = dragged.transform.Find("m_icon").GetComponent<Image>();
		Assert.Equal(m_weapon.GetQualityColor(), icon.color);
		Assert.Equal("m_wargearIconsSmall_ThermalCannon", icon.sprite.name);

		dragged.Show(EntryOf(m_upgradeable), true);
		Assert.Equal(InventoryItem.GetWarningColor(), icon.color);
		dragged.Show(EntryOf(m_upgradeable), false);
		Assert.Equal(m_upgradeable.GetQualityColor(), icon.color);
	}

	[Fact]
	public void OnlyAnUnequippedItemCanBeScrappedAndItIsRemovedOnceTheScrapperHasRun()
	{
		BootEquipment();
		ItemScrapper scrapper = m_screen.GetComponentInChildren<ItemScrapper>(true);
		// Equipped items have no scrap button, and the unequipped armour has one.
		Assert.False(ScrapShown(m_equipped));
		Assert.False(ScrapShown(m_upgradeable));
		Assert.True(ScrapShown(m_armour));
		// Pressing it starts the scrapper, and the item stays in the inventory until the scrapper
		// has run.
		EntryOf(m_armour).transform.Find("ScrapButton").GetComponent<Button>().onClick.Invoke();
		Assert.True(scrapper.gameObject.activeSelf);
		Assert.Contains(m_armour, GameData.GetInstance().GetInventory().GetItems());

		// After 11 frames of 0.1 s the armour is gone, its heading goes with it, and the scrapper
		// is hidden.
		EngineHost.Frames(11, 0.1f);
		Assert.DoesNotContain(m_armour, GameData.GetInstance().GetInventory().GetItems());
		Assert.Equal(new[] { "Upgradeable", "Thermal Cannon", "Equipped weapons", "Gatling Cannon", "Weapons", "Thermal Cannon" }, RowTexts());
		Assert.False(scrapper.gameObject.activeSelf);
	}
}
