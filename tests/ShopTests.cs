/*
 * These tests check the shop screens and panels. A pack filter is set, the pack details screen is
 * entered, and the UIShopPanel children of the shown screen are read back to see which packs are
 * offered. Panels are then used to make purchases or open details, and the currency, dialogs and
 * screens that follow are checked. Store products set for a test must be in place before the boot
 * or store request that reads them.
 */
using System;
using UnityEngine;
using Xunit;

public class ShopTests : TestScene
{
	static UIShopPanel[] Listed()
	{
		return Shown.GetComponentsInChildren<UIShopPanel>();
	}

	static string[] ListedIDs()
	{
		// Each panel is named by its pack's store id without a suffix, which is the form the
		// assertions compare.
		return Array.ConvertAll(Listed(), panel => panel.GetIAPItem().GetUnSuffixedStoreID);
	}

	static UIShopPanel[] Enter(FB_IAPItem.IAPType filter)
	{
		// The filter has to be set before activation, because the screen builds its panel list
		// when it is entered.
		UIScreen_ShopPackDetails.SetFilter(filter);
		Activate("ShopPackDetails");
		return Listed();
	}

	[Fact]
	public void ShopListsTheAvailablePacksOfItsFilterAndBuysAnInGamePack()
	{
		BootFrontEnd();
		// With no store prices loaded, only the soft currency filter lists anything, and that is
		// the single in-game ore pack.
		Assert.Empty(Enter(FB_IAPItem.IAPType.Deal));
		Assert.Empty(Enter(FB_IAPItem.IAPType.HardCurrency));
		UIShopPanel ore = Assert.Single(Enter(FB_IAPItem.IAPType.SoftCurrency));
		Assert.IsType<UIShopCurrencyPanel>(ore);
		Assert.Equal("ore_large", ore.GetIAPItem().GetUnSuffixedStoreID);
		Assert.True(UICurrencyBar.GetInstance().gameObject.activeSelf);

		GameDataPlayer player = GameData.GetInstance().GetPlayerData();
		player.AddCurrency(150, ECurrencyType.Hard);
		ore.Purchase();
		EngineHost.Frames(25, 0.1f);
		// The ore pack is bought with hard currency: 150 drops to 50 and 40000 soft currency is
		// added. The twenty-five frames let the purchase and its result dialog play out.
		Assert.Equal(50, player.GetCurrency(ECurrencyType.Hard));
		Assert.Equal(40000, player.GetCurrency(ECurrencyType.Soft));
		Assert.Equal("You bought Crate of Ore!", Label(DefaultDialog, "Message"));

		// The test product is registered under the base id "gold_medium_base". Once store data has
		// been requested, the listed panel for it is shown as "gold_medium".
		PTStoreManager.SetProductForTest("gold_medium_base", "Pouch of Gold", "", 0.99f, "GBP", "£");
		PTIAPs.GetInstance().RequestStoreData();
		EngineHost.Frame(0.1f);
		Assert.Equal(new[] { "ore_large" }, ListedIDs());
		Listed()[0].Purchase();
		// A second ore purchase with only 50 hard currency does not change the balance. The screen
		// stays on pack details, now listing the hard currency pack gold_medium.
		EngineHost.Frames(3, 0.1f);
		Assert.Equal("ShopPackDetails", CurrentScreen());
		Assert.Equal(new[] { "gold_medium" }, ListedIDs());
		Assert.Equal(50, player.GetCurrency(ECurrencyType.Hard));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ShopShowsItsInterventionOnceAndBuysADealFromItsDetails()
	{
		// The deal's product has to exist before the boot, so that the shop lists it.
		PTStoreManager.SetProductForTest("starter_deal", "Starter Deal", "", 4.99f, "GBP", "£");
		BootFrontEnd();
		Activate("Home");
		// The first visit to the shop opens its intervention dialog. It is closed with A before
		// the panels are read.
		UIActions.GetInstance().GoToShopValuePacks();
		EngineHost.Frames(4, 0.1f);
		Assert.Equal("Shop", CurrentScreen());
		PTUIDefaultDialog intro = DefaultDialog;
		Assert.True(intro.IsOpen());
		Assert.Equal("The shop", Label(intro, "Title"));
		intro.PressButtonA();

		UIShopPackPanel deal = Assert.IsType<UIShopPackPanel>(Assert.Single(Listed()));
		Assert.Equal("starter_deal", deal.GetIAPItem().GetUnSuffixedStoreID);
		deal.ViewDetails();
		EngineHost.Frames(2, 0.1f);
		PTUIDialogBase details = PTUIDialogManager.GetActiveDialog();
		Assert.Equal("UIDialog_ShopPackDetails", details.name);
		Assert.Equal("Starter Deal", Label(details, "PackPanel/nameText"));
		// Buying from the details dialog closes the dialog and shows a failed-purchase message,
		// which B dismisses.
		details.transform.Find("Purchase").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		EngineHost.Frames(30, 0.1f);
		Assert.False(details.IsOpen());
		Assert.True(DefaultDialog.IsOpen());
		Assert.StartsWith("The purchase failed.", Label(DefaultDialog, "Message"));
		DefaultDialog.PressButtonB();
		EngineHost.Frame(0.1f);

		Activate("Home");
		UIActions.GetInstance().GoToShopValuePacks();
		EngineHost.Frames(4, 0.1f);
		Assert.Equal("Shop", CurrentScreen());
		// On the second visit to the shop the intervention does not show again.
		Assert.False(PTUIDialogManager.IsDialogActiveOrQueued());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AReusedPackPanelShowsTheCurrencyAndRevivesOfItsNewPack()
	{
		Boot();
		UIShopPackPanel panel = Scene.ShopPanel<UIShopPackPanel>("Pack");
		GameObject currency = Scene.Under<Transform>("Currency", panel.transform).gameObject, revives = Scene.Under<Transform>("Revives", panel.transform).gameObject;
		// The panel's private sub-panel fields are pointed at the children created here.
		EngineHost.Set(panel, "m_currencyPanel", currency);
		EngineHost.Set(panel, "m_revivesPanel", revives);
		FreebladeIAPs catalogue = GameData.GetInstance().IAPCollection;
		panel.SetUp(catalogue.IAPList.Find(item => item.GetUnSuffixedStoreID == "pack_cos_liveries"));
		// SetUp shows or hides the currency and revives sub-panels for each pack in turn. The
		// liveries pack hides both, and the same panel set up for the starter deal then shows
		// both.
		Assert.False(currency.activeSelf);
		Assert.False(revives.activeSelf);
		panel.SetUp(catalogue.IAPList.Find(item => item.GetUnSuffixedStoreID == "starter_deal_full"));
		Assert.True(currency.activeSelf);
		Assert.True(revives.activeSelf);
	}
}
