/*
 * Tests for the in-app purchase store: the catalogue, purchases, restores, sales and timed events
 * driven by DeltaDNA engagement responses, and the shop, special offer and themed sale screens.
 * Store products are faked through PTStoreManager test hooks, and engagement answers are queued
 * before the code that asks for them runs. Several tests save, then call Boot again or reload the
 * save, to check that state survives a new start. Frames of 0.1 s are run to let asynchronous
 * store replies and timers finish.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class StoreTests : TestScene
{
	/// <summary>
	/// Matches on the ID without its suffix, so "gold_medium" finds the item whether its current
	/// store ID is the base or the sale variant.
	/// </summary>
	static FB_IAPItem Item(string id)
	{
		return GameData.GetInstance().IAPCollection.IAPList.Find(item => item.GetUnSuffixedStoreID == id);
	}

	/// <summary>
	/// Audio comes before Boot and the dialog, notification and purchase helper objects after it,
	/// in the same order as the start scene.
	/// </summary>
	static void BootStore()
	{
		Scene.Audio();
		Boot();
		Scene.Dialogs();
		Scene.Notifications();
		Scene.PurchaseHelper();
	}

	static string DialogMessage()
	{
		return Label(DefaultDialog, "Message");
	}

	/// <summary>
	/// Formats a time relative to now with the campaign manager's own date format, so that EndDate
	/// values in sale and event messages parse.
	/// </summary>
	static string UtcIn(double minutes)
	{
		return DateTime.UtcNow.AddMinutes(minutes).ToString(DDNACampaignManager.c_dateFormat);
	}

	/// <summary>
	/// The reply stays registered for that decision point until it is replaced, so later refreshes
	/// see it as well.
	/// </summary>
	static void Engage(string decisionPoint, string heading, string message)
	{
		DeltaDNA.DDNA.Instance.SetEngagementResponse(decisionPoint, new Dictionary<string, object> { { "heading", heading }, { "message", message } });
	}

	[Fact]
	public void CatalogueLoadsAndTheUnpaidStoreOffersOnlyInGamePacks()
	{
		BootStore();
		FreebladeIAPs catalogue = GameData.GetInstance().IAPCollection;
		// Of the five packs, only one is a hard currency pack, and three are deals.
		Assert.Equal(5, catalogue.GetNumItems());
		Assert.Equal(new[] { "gold_medium_base" }, catalogue.GetCurrentIAPList(FB_IAPItem.IAPType.HardCurrency).ConvertAll(i => i.StoreConnectID).ToArray());
		Assert.Equal(3, catalogue.GetCurrentIAPList(FB_IAPItem.IAPType.Deal).Count);
		// With no store product set, the real money gold pack stays unavailable. The ore pack is
		// bought with in-game gold, so it is available with a title and a price in gold.
		EngineHost.Frames(2, 0.1f);
		Assert.False(Item("gold_medium").IsAvailable());
		Assert.True(Item("ore_large").IsAvailable());
		Assert.Equal("Crate of Ore", Item("ore_large").GetProductTitle());
		Assert.Equal("100 Gold", Item("ore_large").GetProductFormattedPrice());

		Assert.True(Item("starter_deal").IsLocked());
		// Deals start locked. The check unlocks the starter deal but leaves its full-price
		// counterpart locked.
		IAPPackManager.CheckForUnlockedDeals();
		Assert.False(Item("starter_deal").IsLocked());
		Assert.True(Item("starter_deal_full").IsLocked());
		DateTime expiry = Item("starter_deal").GetExpiryTime();
		GameData.GetInstance().SaveGameNow();

		// A second Boot reads the save back, and the unlock and the exact expiry time must survive
		// it.
		Boot();
		Assert.False(Item("starter_deal").IsLocked());
		Assert.Equal(expiry, Item("starter_deal").GetExpiryTime());
	}

	[Fact]
	public void RealMoneyPackIsGrantedOnlyOnASucceededPurchase()
	{
		BootStore();
		GameDataPlayer player = GameData.GetInstance().GetPlayerData();
		EngineHost.Frame(0.1f);
		// No product data yet, so the purchase fails with the connection message and grants
		// nothing.
		UIActions.GetInstance().ShopPurchase(Item("gold_medium"));
		EngineHost.Frames(3, 0.1f);
		Assert.Equal("Couldn't connect to the store.", DialogMessage());
		Assert.Equal(0, player.GetCurrency(ECurrencyType.Hard));
		DefaultDialog.PressButtonB();

		// Forty 0.1 s frames give the store request time to return the product, which makes the
		// pack available.
		PTStoreManager.SetProductForTest("gold_medium_base", "Pouch of Gold", "A little gold.", 0.99f, "GBP", "£");
		EngineHost.Frames(40, 0.1f);
		Assert.True(Item("gold_medium").IsAvailable());
		// Only a purchase answered as succeeded grants the pack: 250 hard currency and one VIP
		// token.
		PTStoreManager.AnswerNextPurchaseSucceededForTest();
		UIActions.GetInstance().ShopPurchase(Item("gold_medium"));
		EngineHost.Frames(3, 0.1f);
		Assert.Equal(250, player.GetCurrency(ECurrencyType.Hard));
		Assert.Equal(1, player.GetVIPTokens());
		Assert.True(PTIAPs.GetInstance().APurchaseHasBeenMade());
		DefaultDialog.PressButtonB();

		// Without a queued success the purchase is expected to fail within 4 s, and the balance
		// stays at 250.
		UIActions.GetInstance().ShopPurchase(Item("gold_medium"));
		EngineHost.Frames(40, 0.1f);
		Assert.Equal(250, player.GetCurrency(ECurrencyType.Hard));
		Assert.StartsWith("The purchase failed.", DialogMessage());
	}

	[Fact]
	public void ManualRestoreAfterAFailedAutomaticOneSaysSo()
	{
		BootStore();
		// The automatic restore starts before any product data exists. A manual restore started
		// afterwards reports both "Nothing to restore." and "Restore complete.", and is no longer
		// in progress after 40 more frames.
		UIPurchaseHelper.GetInstance().StartAutomaticRestorePurchases();
		PTStoreManager.SetProductForTest("gold_medium_base", "Pouch of Gold", "A little gold.", 0.99f, "GBP", "£");
		EngineHost.Frames(3, 0.1f);
		UIPurchaseHelper.GetInstance().StartRestorePurchases();
		Assert.True(UIPurchaseHelper.GetInstance().IsRestorePurchasesInProgress());
		EngineHost.Frames(5, 0.1f);
		Assert.Equal("Nothing to restore.", Label(PTUINotificationManager.GetActiveNotification(), "Message"));
		Assert.Equal("Restore complete.", DialogMessage());
		EngineHost.Frames(40, 0.1f);
		Assert.False(UIPurchaseHelper.GetInstance().IsRestorePurchasesInProgress());
	}

	[Fact]
	public void ARestoreTakesEachEarlierPurchaseAsItArrivesAndEnds()
	{
		BootStore();
		PTStoreManager.SetProductForTest("gold_medium_base", "Pouch of Gold", "A little gold.", 0.99f, "GBP", "£");
		// Both restorable purchases are expected to arrive and be applied during one restore,
		// which ends by itself within 6 s.
		PTStoreManager.SetRestorableForTest("starter_deal_full", "pack_cos_liveries_base");
		EngineHost.Frames(3, 0.1f);
		UIPurchaseHelper.GetInstance().StartRestorePurchases();
		EngineHost.Frames(60, 0.1f);
		Assert.False(UIPurchaseHelper.GetInstance().IsRestorePurchasesInProgress());
		Assert.Equal("Restore complete.", DialogMessage());
		Assert.True(Item("starter_deal_full").HasBeenPurchased());
		Assert.True(Item("pack_cos_liveries").HasBeenPurchased());
		// The 500 hard currency comes from awarding the restored packs' contents.
		Assert.Equal(500, GameData.GetInstance().GetPlayerData().GetCurrency(ECurrencyType.Hard));
	}

	[Fact]
	public void APackWhoseDataListsNoItemsOrUnlocksDescribesItselfAndExpires()
	{
		BootStore();
		// A bare item with no item or unlock lists still builds a description that contains its
		// hard currency amount.
		FB_IAPItem bare = new FB_IAPItem { StoreConnectIDExpired = "starter_deal_full", Description = "STRIAP_STARTER_DEAL_DESC", HardCurrency = 500 };
		Assert.Contains("500", bare.GeneratePackDescription_Deal());
		// Expiring this item unlocks the catalogue pack named in its StoreConnectIDExpired.
		bare.ExpireIAP();
		Assert.False(Item("starter_deal_full").IsLocked());
	}

	[Fact]
	public void SaleMessagesPutItemsOnSaleUntilKilledAndSurviveALoad()
	{
		// Queued before Boot, so the broad sale is read during start-up. It runs for about 30
		// minutes and moves the gold pack onto its "_sale" store ID.
		Engage("RefreshBroadSale", "Big sale", "SaleType:Sale\nItemFilter:gold\nEndDate:" + UtcIn(30));
		BootStore();
		IAPSale sale;
		Assert.True(IAPSaleManager.GetInstance().GetCurrentBroadSale(out sale));
		Assert.InRange(sale.TimeRemaining.TotalMinutes, 29, 30);
		Assert.True(Item("gold_medium").IsCurrentlyOnSale());
		Assert.Equal("gold_medium_sale", Item("gold_medium").StoreConnectID);

		// A new broad sale message at the loading screen does not replace the sale already
		// running, so the ID stays on "_sale".
		Engage("RefreshBroadSale", "Big sale", "SaleType:BigSale\nItemFilter:gold\nEndDate:" + UtcIn(60));
		DDNACampaignManager.GetInstance().OnEnterLoadingScreen();
		Assert.Equal("gold_medium_sale", Item("gold_medium").StoreConnectID);
		GameData.GetInstance().SaveGameNow();

		// The empty reply proves that the sale seen after this Boot comes from the save and not
		// from the server.
		Engage("RefreshBroadSale", "Nothing", "");
		Boot();
		Assert.True(IAPSaleManager.GetInstance().GetCurrentBroadSale(out sale));
		Assert.Equal("gold_medium_sale", Item("gold_medium").StoreConnectID);

		// The kill switch, handled at OnBoot, ends the running sale and takes the gold pack off
		// sale.
		Engage("RefreshSalesKillSwitch", "Kill all sales", "");
		DDNACampaignManager.GetInstance().OnBoot();
		Assert.False(IAPSaleManager.GetInstance().GetCurrentBroadSale(out sale));
		Assert.False(Item("gold_medium").IsCurrentlyOnSale());
	}

	[Fact]
	public void ParametersSetServerVariablesAndEventMessagesStartTimedEvents()
	{
		// Known parameters are applied as server variables, and unknown ones are only written to
		// the debug log, marked as unhandled.
		DeltaDNA.DDNA.Instance.SetEngagementResponse("RefreshIAPs", new Dictionary<string, object> { { "parameters", new Dictionary<string, object> { { "currencyIAPSet", "GroupB" }, { "bogus", 3 } } } });
		Engage("RefreshTimedEvents", "Timed event", "EventName:GWPhotoComp\nEndDate:" + UtcIn(90));
		Boot();
		FreebladeIAPs.CurrencyIAPSets set = FreebladeIAPs.CurrencyIAPSets.GroupA;
		Assert.True(DDNACampaignManager.GetInstance().TryGetServerVariable(DDNACampaignManager.ServerVarTypes.currencyIAPSet, ref set));
		Assert.Equal(FreebladeIAPs.CurrencyIAPSets.GroupB, set);
		Assert.Contains("bogus, 3 <#FF6666>(unhandled)", DDNACampaignManager.GetInstance().DEBUG_GetLog());
		TimeSpan left;
		Assert.True(DDNACampaignManager.GetInstance().IsServerTimedEventActive(DDNACampaignManager.TimedEventTypes.GWPhotoComp, out left));
		Assert.InRange(left.TotalMinutes, 89, 90);
		DateTime end;
		// Parsed times are marked UTC and keep their clock value, so 18:30 stays at hour 18.
		Assert.True(DDNACampaignManager.TryParseDateTime("2026-12-14 18:30:00", out end));
		Assert.Equal(DateTimeKind.Utc, end.Kind);
		Assert.Equal(18, end.Hour);

		// The timed event kill switch, handled at the loading screen, ends the active event even
		// though no new event message arrives.
		Engage("RefreshTimedEventKillSwitch", "Kill events", "");
		Engage("RefreshTimedEvents", "Nothing", "");
		DDNACampaignManager.GetInstance().OnEnterLoadingScreen();
		Assert.False(DDNACampaignManager.GetInstance().IsServerTimedEventActive(DDNACampaignManager.TimedEventTypes.GWPhotoComp));

		Engage("RefreshTimedEventKillSwitch", "Nothing", "");
		// An event whose end date is already past is not activated on resume.
		Engage("RefreshTimedEvents", "Timed event", "EventName:GWPhotoComp\nEndDate:" + UtcIn(-5));
		DDNACampaignManager.GetInstance().OnResumeApp();
		Assert.False(DDNACampaignManager.GetInstance().IsServerTimedEventActive(DDNACampaignManager.TimedEventTypes.GWPhotoComp));
		// The debug helper starts the event with no server message.
		DDNACampaignManager.GetInstance().DEBUG_GenFakeGWPhotoEvent();
		Assert.True(DDNACampaignManager.GetInstance().IsServerTimedEventActive(DDNACampaignManager.TimedEventTypes.GWPhotoComp));
	}

	[Fact]
	public void TheServersCurrencyGroupSelectsThePacks()
	{
		DeltaDNA.DDNA.Instance.SetEngagementResponse("RefreshIAPs", new Dictionary<string, object> { { "parameters", new Dictionary<string, object> { { "currencyIAPSet", "GroupC" } } } });
		Boot();
		// Sets are assigned by hand, and only items whose Set letter matches the server's group (C
		// here) are kept after the refresh.
		Item("gold_medium").Set = "C";
		Item("ore_large").Set = "A";
		GameData.GetInstance().IAPCollection.RefreshCurrentIAPList();
		Assert.Contains(Item("gold_medium"), GameData.GetInstance().IAPCollection.GetCurrentIAPList());
		Assert.DoesNotContain(Item("ore_large"), GameData.GetInstance().IAPCollection.GetCurrentIAPList());
	}

	[Fact]
	public void ListedShopPanelsShowNamePriceTheirOwnSaleBadgeAndCountdown()
	{
		// The sale runs for 125 minutes, so the countdown reads 2 hours and a few minutes.
		Engage("RefreshBroadSale", "Sale", "SaleType:BigSale\nItemFilter:gold\nEndDate:" + UtcIn(125));
		PTStoreManager.SetProductForTest("gold_medium_base", "Pouch of Gold", "", 0.99f, "GBP", "£");
		PTStoreManager.SetProductForTest("gold_medium_bigsale", "Pouch of Gold", "", 0.49f, "GBP", "£");
		BootFrontEnd();
		EngineHost.Frame(0.1f);
		// The filter is a set of flags, so currency packs of both kinds are listed, which gives
		// the gold and ore panels.
		UIScreen_ShopPackDetails.SetFilter(FB_IAPItem.IAPType.HardCurrency | FB_IAPItem.IAPType.SoftCurrency);
		Activate("ShopPackDetails");
		UIShopPanel[] listed = Shown.GetComponentsInChildren<UIShopPanel>();
		Assert.Equal(2, listed.Length);
		UIShopPanel panel = Array.Find(listed, p => p.GetIAPItem() == Item("gold_medium")), ore = Array.Find(listed, p => p.GetIAPItem() == Item("ore_large"));
		Assert.True(panel.transform.Find("SaleBadge").gameObject.activeSelf);
		Assert.False(ore.transform.Find("SaleBadge").gameObject.activeSelf);
		Assert.Equal("Pouch of Gold", Label(panel, "nameText"));
		// The price shown comes from the "_bigsale" product, while the pre-sale price comes from
		// the base product.
		Assert.Equal("£0.49", Label(panel, "priceText"));
		Assert.Equal("£0.99", Label(panel, "preSalePriceText"));
		Assert.Equal("Save 50%", Label(panel, "saleSavingText"));
		Assert.StartsWith("02:0", Label(panel, "saleTimer"));
		Assert.NotNull(panel.transform.Find("Image").GetComponent<UnityEngine.UI.RawImage>().texture);
	}

	[Fact]
	public void SpecialOfferShowsTheDealThenMovesOnWhenItExpires()
	{
		PTStoreManager.SetProductForTest("starter_deal", "Starter Deal", "", 4.99f, "GBP", "£");
		PTStoreManager.SetProductForTest("starter_deal_full", "Starter Deal", "", 9.99f, "GBP", "£");
		BootFrontEnd();
		EngineHost.Frame(0.1f);
		Activate("Home");
		UISpecialOfferPanel offer = GameObject.Find("SpecialOffer").GetComponent<UISpecialOfferPanel>();
		UIShopPanel deal = offer.transform.Find("DealPanel").GetComponent<UIShopPanel>(), currency = offer.transform.Find("CurrencyPanel").GetComponent<UIShopPanel>();
		GameObject offerwall = offer.transform.Find("offerwallAdButton").gameObject;

		// With a fresh save the starter deal fills the deal panel, the currency panel is hidden,
		// and the offerwall button stays off because TestScene makes the offerwall unavailable.
		Assert.Same(Item("starter_deal"), deal.GetIAPItem());
		Assert.True(deal.gameObject.activeSelf && !currency.gameObject.activeSelf);
		Assert.Equal("50% more", Label(deal, "saleSavingText"));
		Assert.False(offerwall.activeSelf);

		GameData.GetInstance().SaveGameNow();
		string path = SavePath;
		// The save is text with "IAP.<id>.ExpiryTime", a tab and the UTC ticks. Rewriting that
		// value to an hour ago and reloading makes the deal expired.
		File.WriteAllText(path, File.ReadAllText(path).Replace("IAP.starter_deal.ExpiryTime\t" + Item("starter_deal").GetExpiryTime().Ticks, "IAP.starter_deal.ExpiryTime\t" + DateTime.UtcNow.AddHours(-1).Ticks));
		GameData.GetInstance().LoadSaveGame();
		Assert.True(Item("starter_deal").HasExpired());
		// One frame is enough for the panel to move on to the full-price deal.
		EngineHost.Frame(0.1f);
		Assert.Same(Item("starter_deal_full"), deal.GetIAPItem());

		PTStoreManager.SetProductForTest("gold_medium_base", "Pouch of Gold", "", 0.99f, "GBP", "£");
		PTIAPs.GetInstance().RequestStoreData();
		EngineHost.Frame(0.1f);
		// Once the full deal is owned and gold product data exists, a refresh shows the currency
		// panel, and no supply drops panel exists.
		Item("starter_deal_full").AwardIAPContent();
		offer.Refresh();
		Assert.True(currency.gameObject.activeSelf);
		Assert.False(GameObject.Find("SupplyDropsPanel") != null);
	}

	[Fact]
	public void HomesThemedSalePanelOpensTheSaleScreen()
	{
		// A targeted sale with a duration instead of an end date and a theme reference. £0.75
		// against £1.00 gives "Save 25%".
		Engage("RefreshTargetedSale", "Targeted sale", "SaleType:Sale\nItemFilter:gold_medium\nDurationMins:45\nThemeRef:gw_customisation");
		PTStoreManager.SetProductForTest("gold_medium_base", "Pouch of Gold", "", 1.00f, "GBP", "£");
		PTStoreManager.SetProductForTest("gold_medium_sale", "Pouch of Gold", "", 0.75f, "GBP", "£");
		BootFrontEnd();
		EngineHost.Frame(0.1f);
		Activate("Home");
		Transform panel = GameObject.Find("ThemedSalePanel").transform;
		Assert.Equal("Save 25%", Label(panel, "m_savingText"));
		panel.Find("ViewSale").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		EngineHost.Frames(3, 0.1f);
		// The themed sale screen appears within three frames of pressing View Sale.
		Assert.Equal("ThemedSale", CurrentScreen());
		Assert.Equal("Save 25%", Label(Shown, "m_saleSavingText"));
		Assert.Equal("£0.75", Label(Shown, "SalePanel/priceText"));
		((UIScreen_ThemedSale)Shown).ViewDetails();
		EngineHost.Frames(3, 0.1f);
		Assert.Equal("Shop", CurrentScreen());
		// Going back from the shop returns to Home instead of to the themed sale screen.
		PTUIScreenManager.GoBackToPreviousScreen(PTUIScreenActivate.Normal, true);
		Assert.Equal("Home", CurrentScreen());
	}
}
