/*
 * These tests check that the inventory, equipped gear and held crates come back unchanged after
 * the game data is rebuilt and the save is loaded. They also check that a held premium crate is
 * opened on the salvage screen when the player reaches Home.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveAndCrateTests : TestScene
{
	static GameData Data { get { return GameData.GetInstance(); } }

	static string[] Held()
	{
		// Each item is written as its name, level, quality, new flag and equipped flag. The list's
		// order matters, because it is compared in full after the reload.
		return Data.GetInventory().GetItems().Select(item => item.GetName() + " " + item.GetLevel() + " " + item.GetQuality() + " " + item.IsNew() + " " + item.IsEquipped()).ToArray();
	}

	[Fact]
	public void ItemsEquippedScrappedWonAndBoughtAndCratesHeldAreTheSameAfterAFreshLoad()
	{
		BootFrontEnd();
		InventoryItem shield = Data.GetItemGenerator().GenerateNamedItem("Ion_Shield", 4, false, ItemQuality.Epic);
		InventoryItem scrapped = Data.GetItemGenerator().GenerateNamedItem("Thermal_Cannon", 3, true, null);
		Data.GetInventory().AddItem(shield);
		Data.GetInventory().AddItem(scrapped);
		Data.GetActiveKnightState().EquipItem(shield);
		// The scrapped cannon is added and then removed, so it must not appear among the three
		// held items.
		Data.GetInventory().RemoveItem(scrapped);
		SupplyRun run = global::FrontEnd.GetInstance().GetSupplyRun();
		run.GetReward(3, 1).Award(ItemCrateType.Bonus);
		run.GetReward(5, -1).Award(ItemCrateType.Premium);
		Data.IAPCollection.IAPList.Find(item => item.GetUnSuffixedStoreID == "starter_deal_full").AwardIAPContent();
		string[] held = Held();
		Assert.Equal(3, held.Length);
		// One frame passes before the data is rebuilt, so the changes are saved by the time the
		// fresh load runs.
		EngineHost.Frame(0.1f);

		GameData.Init();
		Data.LoadSaveGame();
		Assert.Equal(held, Held());
		// After the reload, the armour slot must hold the same object as the first inventory item,
		// not a copy of it.
		Assert.Same(Data.GetInventory().GetItems()[0], Data.GetActiveKnightState().GetEquippedItem(ItemSlot.Armour));
		// Of the bonus and premium rewards, only one crate is still held after the reload, and it
		// is the premium one.
		Assert.Equal(1, Data.GetInventory().GetNumCrates());
		ItemCrateType crate;
		Assert.True(Data.GetInventory().RemoveCrate("Premium", out crate));
	}

	[Fact]
	public void OpeningAHeldCrateGivesItsGeneratedItemsAndHomeStopsSendingThePlayerThere()
	{
		BootFrontEnd();
		Data.GetInventory().AddCrate(ItemCrateType.Premium);
		Activate("Home");
		EngineHost.Frames(5, 0.1f);
		// Home sends the player to OpenSalvage while a crate is held. Opening it there gives two
		// new level 1 epic items and leaves no crates.
		Assert.Equal("OpenSalvage", CurrentScreen());
		Assert.Equal(0, Data.GetInventory().GetNumCrates());
		Assert.Equal(new[] { "1 Epic True", "1 Epic True" }, Data.GetInventory().GetItems().Select(item => item.GetLevel() + " " + item.GetQuality() + " " + item.IsNew()).ToArray());

		// Pressing Back returns the player to Home, which stays there now that no crate is left,
		// and the two items remain in the inventory.
		UIScreen_OpenSalvage.GetInstance().transform.Find("Back").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		EngineHost.Frames(5, 0.1f);
		Assert.Equal("Home", CurrentScreen());
		Assert.Equal(2, Data.GetInventory().GetItems().Count);
	}
}
