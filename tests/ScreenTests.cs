/*
 * These tests check the screen manager. Screens are built inactive on the test scene and handed to
 * Scene.Screens, and the first one becomes active after a frame. Screen changes, back navigation,
 * the currency bar and idle state are then checked over later frames, along with shop
 * interventions, which queue a dialog on entry unless they are disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ScreenTests : TestScene
{
	static UIScreen Screen(string name, bool usesCurrencyBar)
	{
		UIScreen screen = Scene.Inactive<UIScreen>(name);
		// UsesCurrencyBar is set through the private field. The manager shows or hides the bar to
		// match the incoming screen.
		EngineHost.Set(screen, "UsesCurrencyBar", usesCurrencyBar);
		return screen;
	}

	[Fact]
	public void ActivateScreenMovesBetweenScreensOverFramesWithTheCurrencyBar()
	{
		Scene.Audio();
		UICurrencyBar bar = new GameObject("CurrencyBar").AddComponent<UICurrencyBar>();
		Scene.Dialogs();
		UIScreen home = Screen("Home", false);
		UIScreen shop = Screen("Shop", true);
		UIScreen info = Scene.Inactive<UIScreen_UpdateInfo>("UpdateInfo");
		Scene.Screens(home, shop, info);
		EngineHost.Frame(0.1f);
		Assert.Same(home, Shown);
		Assert.Equal(PTUIScreenState.Active, home.GetState());
		Assert.False(shop.gameObject.activeSelf);
		Assert.True(home.IdleOnCurrentScreen);

		// GoToScreen records the next screen at once and clears idle. Home then takes one frame to
		// start exiting and two more frames before the shop is active.
		home.GoToScreen("Shop");
		Assert.Same(shop, PTUIScreenManager.GetInstance().GetNextScreen());
		Assert.False(home.IdleOnCurrentScreen);
		EngineHost.Frame(0.1f);
		Assert.Equal(PTUIScreenState.Exiting, home.GetState());
		EngineHost.Frames(2, 0.1f);
		Assert.False(home.gameObject.activeSelf);
		Assert.Equal(PTUIScreenState.Active, shop.GetState());
		Assert.True(bar.gameObject.activeSelf);
		Assert.Equal("Home", PTUIScreenManager.GetInstance().GetPreviousScreenName());

		// A queued dialog alone is enough to make the screen count as not idle.
		PTUIDialogManager.QueueDialog(Scene.Definition("Note", "STR_OK", "STR_OK", "STR_OK", null));
		Assert.False(shop.IdleOnCurrentScreen);
		DefaultDialog.Close();

		Activate("UpdateInfo");
		Assert.Equal(PTUIScreenState.Active, info.GetState());
		// UpdateInfo is built without setting the bar flag, and the bar is hidden when it becomes
		// active.
		Assert.False(bar.gameObject.activeSelf);

		// The back screen set for UpdateInfo sends the first step back to Home. Going back from
		// Home then returns to the shop it came from.
		PTUIScreenManager.GetInstance().SetBackScreen("UpdateInfo", "Home");
		PTUIScreenManager.GoBackToPreviousScreen(PTUIScreenActivate.Normal, true);
		Assert.Same(home, Shown);
		PTUIScreenManager.GoBackToPreviousScreen(PTUIScreenActivate.Normal, true);
		Assert.Same(shop, Shown);
	}

	[Fact]
	public void ScreenEntryRunsTheMatchingInterventionUntilItsCompletionPointUnlessInterventionsAreDisabled()
	{
		Scene.Audio();
		new GameObject("CurrencyBar").AddComponent<UICurrencyBar>();
		Boot();
		Scene.Dialogs();
		List<string> log = new List<string>();
		// The listener gathers log text so the analytics line can be checked. It is removed at the
		// end of the test.
		Application.LogCallback listen = (text, stack, type) => log.Add(text);
		Application.logMessageReceived += listen;
		Scene.Screens(Screen("Home", false), Screen("Shop", true));
		EngineHost.Frame(0.1f);
		// With interventions disabled, entering the shop queues nothing.
		GameData.GetInstance().InterventionsDisabled = true;
		Activate("Shop");
		Assert.False(PTUIDialogManager.IsDialogActiveOrQueued());

		Activate("Home");
		GameData.GetInstance().InterventionsDisabled = false;
		Activate("Shop");
		Assert.True(PTUIDialogManager.IsDialogQueued());
		Assert.Contains("Analytics event: intervention interventionID=FirstShopVisit", log);
		EngineHost.Frame(0.1f);
		Assert.Equal("The shop", Label(DefaultDialog, "Title"));
		DefaultDialog.PressButtonA();
		EngineHost.Frame(0.1f);
		PTUIIIntervention shopVisit = PTInterventionSystem.GetInterventionData().GetIntervention(0);
		// Pressing A on the dialog does not complete the intervention. It is completed when the
		// player leaves the shop, and after that, visiting the shop again queues no dialog.
		Assert.False(shopVisit.IsCompleted());

		Activate("Home");
		Assert.True(shopVisit.IsCompleted());
		Activate("Shop");
		Assert.False(PTUIDialogManager.IsDialogQueued());
		Application.logMessageReceived -= listen;
	}
}
