/*
 * Tests for the supply run (salvage) screen: the free and paid runs, the six reward slots and
 * their chances, the scan and drop sequence, and video and notification hooks. Each test starts
 * the front end, moves the next free run if needed, and enters the screen through Enter, which
 * sets m_screen to the screen shown. Player state is then changed directly, and Enter is called
 * again so the screen picks up the change. Rewards are checked through the collected flags, the
 * currency balance and the last inventory item.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SupplyRunTests : TestScene
{
	/// <summary>
	/// Replaced on every call to Enter, so it must not be held across a re-entry.
	/// </summary>
	UIScreen_SupplyRun m_screen;

	GameDataPlayer Player { get { return GameData.GetInstance().GetPlayerData(); } }

	/// <summary>
	/// Passing false moves the next free run an hour ahead, so only paid or video runs are
	/// possible.
	/// </summary>
	void BootSupplyRun(bool freeRunDue)
	{
		BootFrontEnd();
		if (!freeRunDue)
			Player.SetNextFreeSupplyRun(PTAntiCheatTime.GetDeviceDateTimeUTC().AddHours(1));
		Enter();
	}

	/// <summary>
	/// One frame after activation lets the screen fill in its texts and buttons before tests read
	/// them.
	/// </summary>
	void Enter()
	{
		Activate("SupplyRun");
		EngineHost.Frame(0.1f);
		m_screen = (UIScreen_SupplyRun)Shown;
	}

	string Text(string path)
	{
		return Label(m_screen, path);
	}

	bool Interactable(string button)
	{
		return m_screen.transform.Find(button).GetComponent<UnityEngine.UI.Button>().interactable;
	}

	/// <summary>The clips of the sounds playing now.</summary>
	static string[] Sounds()
	{
		return PTAudio.GetInstance().GetComponentsInChildren<AudioSource>().Where(src => src.isPlaying).Select(src => src.clip.name).ToArray();
	}

	/// <summary>
	/// Counts the slots marked as collected in the player's six flags.
	/// </summary>
	int Claimed()
	{
		return Player.GetSupplyRunRewardCollected().Count(claimed => claimed);
	}

	[Fact]
	public void EnterShowsTheFreeRunOrThePaidCostTheSixChancesAndTheAllCollectedState()
	{
		BootSupplyRun(true);
		// A free run shows the label with no cost after it.
		Assert.Equal("Send salvage team ", Text("m_costText"));
		Assert.True(Interactable("freeButton"));
		Assert.False(Interactable("buyButton"));
		// The six chances add up to 100.
		Assert.Equal(new[] { "40%", "25%", "15%", "10%", "7%", "3%" }, Enumerable.Range(0, 6).Select(i => Text("Reward" + i + "/m_chanceText")));

		Player.SetNextFreeSupplyRun(PTAntiCheatTime.GetDeviceDateTimeUTC().AddHours(1));
		// Cost index 1 shows 20 Gold.
		Player.SetSalvageSpinCostIndex(1);
		Player.GetSupplyRunRewardCollected()[0] = true;
		Enter();
		Assert.Equal("Send salvage team 20 Gold", Text("m_costText"));
		Assert.False(Interactable("freeButton"));
		Assert.True(Interactable("buyButton"));
		Assert.False(m_screen.transform.Find("Reward0").gameObject.activeSelf);
		// With slot 0 (40%) collected, the chances are rescaled over the remaining 60: 25 / 60 =
		// 41.7%, shown as 42%.
		Assert.Equal("42%", Text("Reward1/m_chanceText"));

		// With every slot collected, buying is off and a countdown to more salvage is shown.
		for (int i = 0; i < 6; i++)
			Player.GetSupplyRunRewardCollected()[i] = true;
		Enter();
		EngineHost.Frame(0.1f);
		Assert.False(Interactable("buyButton"));
		Assert.StartsWith("All salvage found. More in 0", Text("m_noRewardsText"));
		Assert.True(m_screen.transform.Find("timer").gameObject.activeSelf);
	}

	[Fact]
	public void TheFirstFreeRunGivesTheSetRewardScansDropsThenOpensTheSalvageScreenAndWaitsForItsTimer()
	{
		BootSupplyRun(true);
		string shown = Text("Reward2/View/m_descriptionText");
		m_screen.SendFreeSalvageTeam();
		// The free run always gives the slot at SupplyRunFreeRewardIndex. Its item must be the one
		// shown in slot 2 before the run.
		Assert.True(Player.GetSupplyRunRewardCollected()[CoreValues.Get().SupplyRunFreeRewardIndex]);
		Assert.Equal(shown, GameText.Get(GameData.GetInstance().GetInventory().GetItems().Last().GetName() + "_FULLNAME"));
		Assert.False(m_screen.transform.Find("rewardsPanel").gameObject.activeSelf);
		// Starting the free run sets the next one about four hours ahead.
		Assert.InRange(SupplyRun.GetLeftTime().TotalMinutes, 239, 240);
		Assert.Equal(new[] { "FrontEnd_SalvageScan" }, Sounds());

		// After 2.5 s the scan sound gives way to the drop sounds, and exactly one dropsite is
		// active.
		EngineHost.Frames(25, 0.1f);
		Assert.Equal(new[] { "FrontEnd_SalvageDrop", "FrontEnd_SalvageWhoosh" }, Sounds());
		SupplyRun run = global::FrontEnd.GetInstance().GetSupplyRun();
		GameObject site = run.GetDropsites().Single(d => d.activeSelf);
		int id = site.GetComponent<SupplyRunDropsite>().GetID();
		Transform locator = m_screen.transform.Find("Map/Locator" + id);
		Assert.True(locator.gameObject.activeSelf);
		// Dropsite IDs start at 0, but their title keys start at 1.
		Assert.Equal(GameText.Get("STR_SUPPLY_RUN_DROPSITE" + (id + 1)), locator.Find("m_titleText").GetComponent<TMPro.TextMeshProUGUI>().text);
		Assert.Equal("SupplyRun", CurrentScreen());

		// Three more seconds open the salvage screen while the sequence still counts as running.
		EngineHost.Frames(30, 0.1f);
		Assert.Equal("OpenSalvage", CurrentScreen());
		Assert.True(UIScreen_SupplyRun.RunningSequence());
	}

	[Fact]
	public void APaidRunWhileTheFreeOneIsNotDueSchedulesOneNoticeSpendsTheCostGivesARewardAndStepsTheCostUp()
	{
		BootSupplyRun(false);
		Player.AddCurrency(100, ECurrencyType.Hard);
		Player.GetSupplyRunRewardCollected()[4] = true;
		Enter();
		// Entering while the free run is not due schedules one notice for the next free run time.
		PTNotifications.Scheduled notification = Assert.Single(PTNotifications.GetInstance().ScheduledNotifications);
		Assert.Equal(Player.GetNextFreeSupplyRun(), notification.FireTime);
		Assert.Equal("A free salvage run is ready.", notification.Message);
		// The cost steps are 10, 20 and 40 gold by index 0, 1 and 2. This buy costs 10 (100 to 90)
		// and moves the index to 1.
		m_screen.BuyAdditionalSalvage();
		Assert.Equal(90, Player.GetCurrency(ECurrencyType.Hard));
		Assert.Equal(2, Claimed());
		Assert.Equal(1, Player.GetSalvageSpinCostIndex());

		// At index 2 the cost is 40 (90 to 50), and the index stays at 2 after the buy.
		Player.SetSalvageSpinCostIndex(2);
		Enter();
		m_screen.BuyAdditionalSalvage();
		Assert.Equal(50, Player.GetCurrency(ECurrencyType.Hard));
		Assert.Equal(3, Claimed());
		Assert.Equal(2, Player.GetSalvageSpinCostIndex());

		// A second buy at 40 takes 50 to 10.
		m_screen.BuyAdditionalSalvage();
		Assert.Equal(10, Player.GetCurrency(ECurrencyType.Hard));
		// With 10 gold against a cost of 40 nothing happens: the balance and the three collected
		// slots plus the pre-set one (four in all) stay the same.
		m_screen.BuyAdditionalSalvage();
		Assert.Equal(10, Player.GetCurrency(ECurrencyType.Hard));
		Assert.Equal(4, Claimed());
	}

	[Fact]
	public void AFinishedVideoPaysForARunOnlyOncePerFreeRun()
	{
		PTAdvertisingRewardedVideo.SetAvailableForTest(true);
		BootSupplyRun(false);
		Assert.True(m_screen.transform.Find("videoAdButton").gameObject.activeSelf);
		Assert.False(m_screen.transform.Find("freeButton").gameObject.activeSelf);

		// The finished video grants one slot and hides the rewards panel, much as a free run does.
		m_screen.DisplayAdvertDialog();
		Assert.Equal(1, Claimed());
		Assert.False(m_screen.transform.Find("rewardsPanel").gameObject.activeSelf);

		// Even with a video available again, the button stays hidden, because one video run is
		// allowed per free run period.
		PTAdvertisingRewardedVideo.SetAvailableForTest(true);
		Enter();
		Assert.False(m_screen.transform.Find("videoAdButton").gameObject.activeSelf);
	}

	[Fact]
	public void SlotThreeShowsAndGivesTheSameItemBeforeAndAfterSlotTwoIsWon()
	{
		BootSupplyRun(true);
		// After the reset, slot 3's item is recorded, and the free run must take slot 2, not slot
		// 3.
		Player.ResetSupplyRun(1);
		Enter();
		string shown = Text("Reward3/View/m_descriptionText");
		m_screen.SendFreeSalvageTeam();
		Assert.True(Player.GetSupplyRunRewardCollected()[2]);
		Enter();
		Assert.Equal(shown, Text("Reward3/View/m_descriptionText"));

		// Only slot 3 is left uncollected, so the paid run must give it, and it must be the item
		// shown before slot 2 was won.
		foreach (int slot in new[] { 0, 1, 4, 5 })
			Player.GetSupplyRunRewardCollected()[slot] = true;
		Player.AddCurrency(100, ECurrencyType.Hard);
		Enter();
		m_screen.BuyAdditionalSalvage();
		Assert.Equal(shown, GameText.Get(GameData.GetInstance().GetInventory().GetItems().Last().GetName() + "_FULLNAME"));
	}
}
