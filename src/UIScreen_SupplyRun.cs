/*
 * Runs the supply-run (salvage) screen. On entry it picks a free run, a rewarded video ad or a
 * paid run, lays out the unclaimed reward slots with their win chances, and schedules a notice for
 * the next free run. Each way to pay calls GiveReward, which picks a slot, marks it collected,
 * awards it and logs a transaction, then ScanForSalvage, which locks the buttons and starts the
 * scanner. Update polls the scanner. When it finishes, a random dropsite is revealed and a
 * coroutine opens the salvage screen after 2.6 seconds. Static flags expose whether the screen was
 * seen and whether a scan has started.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;
using System.Collections;

public class UIScreen_SupplyRun : UIFrontEndScreen
{
	// PRIVATE - Insert private members here
	private const int NUMBER_REWARDS = 6;

	[SerializeField] private UINavButton m_backButton;
	[SerializeField] private UINavButton m_freeButton;
	[SerializeField] private UINavButton m_videoAdButton;
	[SerializeField] private UINavButton m_buyButton;
	[SerializeField] private UINavButtonTimer m_timer;
	[SerializeField] private GameObject m_rewardsPanel;
	[SerializeField] private PTTextMeshPro m_noRewardsText;
	[SerializeField] private PTTextMeshPro m_costText;
	[SerializeField] private GameObject m_subtitlePanel;

	/// <summary>
	/// One view per reward slot, indexed in step with the collected flags from player data, so it
	/// needs at least as many entries as that flag array.
	/// </summary>
	[SerializeField] private UISupplyRunReward[] m_rewards;
	[SerializeField] private GameObject m_rewardsGridPanel;
	[SerializeField] private GameObject m_map;

	[SerializeField] private GameObject m_devButton;

	/// <summary>
	/// Set by ScanForSalvage and cleared by Update once the scanner finishes, so the dropsite
	/// reveal and coroutine start only once per scan.
	/// </summary>
	private bool m_scanning;
	/// <summary>
	/// Set when a watched ad grants its reward, so OnVideoAdClosed knows to start the scan and
	/// GiveReward logs the ad transaction. It is cleared after that scan starts and on each Enter.
	/// </summary>
	private bool m_adReceivedReward;

	private GameObject m_activeDropsite;

	private ECurrencyType m_currencyType = ECurrencyType.Hard;

	private static bool s_seen;
	/// <summary>
	/// True from ScanForSalvage until the next Enter.
	/// </summary>
	private static bool s_runningSequence;

	private int m_spinCost;
	/// <summary>
	/// Index into CoreValues SupplyRunCosts. It is loaded from player data on Enter when no free
	/// run is pending and advanced after each purchase.
	/// </summary>
	private int m_spinIndex;

	private AudioSource m_audioSrc;

	public override void Enter()
	{
		m_devButton.SetActive(false);

		SupplyRun supplyRun = FrontEnd.GetInstance().GetSupplyRun();
		s_seen = true;
		s_runningSequence = false;

		// Resetting before SetUpRewards means a new period starts with every slot view active
		// again.
		if(SupplyRun.CanReset())
		{
			Reset();
		}

		if(SupplyRun.IsFreeSalvageAvailable())
		{
			SetUpFreeSalvage(true);
			UICurrencyBar.GetInstance().SetButtonsEnabled(false);

			// Formatting with an empty string leaves the price blank while the run is free.
			m_costText.text = string.Format(GameText.Get("STR_SUPPLY_RUN_BUY_SALVAGE"), string.Empty);
		}
		else
		{
			SetUpFreeSalvage(false);
			UICurrencyBar.GetInstance().SetButtonsEnabled(true);

			// The saved index picks this visit's price from the cost table.
			m_spinIndex = GameData.GetInstance().GetPlayerData().GetSalvageSpinCostIndex();
			m_spinCost = CoreValues.Get().SupplyRunCosts[m_spinIndex];

			m_costText.text = string.Format(GameText.Get("STR_SUPPLY_RUN_BUY_SALVAGE"), GameText.GetCurrencyString(m_currencyType, m_spinCost));
		}

		// The ad button replaces the free button only when the ad data offers a free salvage, no
		// free run is pending, rewards remain and a video is ready.
		if(GameData.GetInstance().GetAdvertisingData().IsFreeSalvageAvailable() == true &&
		   SupplyRun.IsFreeSalvageAvailable() == false &&
		   SupplyRun.IsCollectedAllRewards() == false &&
		   PTAdvertisingRewardedVideo.IsVideoAdvertAvailable(null) == true)
		{
			m_freeButton.gameObject.SetActive(false);
			m_videoAdButton.gameObject.SetActive(true);
		}
		else
		{
			m_freeButton.gameObject.SetActive(true);
			m_videoAdButton.gameObject.SetActive(false);
		}

		// With every reward collected, neither buy nor free can be pressed and the timer shows the
		// wait until a reset.
		if(SupplyRun.IsCollectedAllRewards())
		{
			m_noRewardsText.gameObject.SetActive(true);
			m_buyButton.SetInteractable(false);
			m_freeButton.SetInteractable(false);

			m_subtitlePanel.SetActive(false);
			m_timer.gameObject.SetActive(true);
			m_costText.text = string.Format(GameText.Get("STR_SUPPLY_RUN_BUY_SALVAGE"), string.Empty);
		}
		else
		{
			m_noRewardsText.gameObject.SetActive(false);
			m_subtitlePanel.SetActive(true);
		}

		SetUpRewards();
		// Dropsites and map locators stay hidden until a scan chooses one in DisplayDropsite.
		supplyRun.HideDropsites();

		GameObject[] locators = m_map.GetComponent<UISupplyRunLocatorManager>().GetLocators();
		for(int i=0; i<locators.Length; ++i)
		{
			locators[i].SetActive(false);
		}

		m_rewardsPanel.SetActive(true);
		m_adReceivedReward = false;



		// The device tells the player when the next free run is due, and the soft notice says so.
		if(SupplyRun.IsFreeSalvageAvailable() == false)
		{
			// The pending notification with the same id is cancelled first, so the new one for the
			// next free run replaces it.
			PTNotifications.GetInstance().CancelNotification("SupplyRun", null);
			GameData.GetInstance().GetNotifications().CreateNotification("SupplyRun", GameText.Get("STR_NOTIFICATION_SUPPLYRUN"), GameText.Get("STR_NOTIFICATION_SUPPLYRUN_DESC"), null, GameData.GetInstance().GetPlayerData().GetNextFreeSupplyRun(), null, GameDataNotifications.SoftNotificationMessage.SupplyRun);
		}
	}

	public override void Exit()
	{
		// Exit drops the chosen dropsite, hides the supply-run object shown by DisplayDropsite,
		// and re-enables the currency bar buttons that the free state and scanning disabled.
		m_activeDropsite = null;
		SupplyRun supplyRun = FrontEnd.GetInstance().GetSupplyRun();

		supplyRun.gameObject.SetActive(false);
		UICurrencyBar.GetInstance().SetButtonsEnabled(true);
	}
	
	void Update()
	{
		// The countdown runs only while waiting for the next free run.
		if(SupplyRun.IsFreeSalvageAvailable() == false)
		{
			System.TimeSpan currentTime = SupplyRun.GetLeftTime();

				m_timer.SetState(true, currentTime, true, false);

			// When the wait hits zero and a reset is allowed, the slots are rebuilt and the screen
			// switches to the free state without being re-entered.
			if(currentTime.TotalSeconds == 0 && SupplyRun.CanReset() == true)
			{
				Reset();
				SetUpRewards();
				SetUpFreeSalvage(true);
			}

			if(SupplyRun.IsCollectedAllRewards() == true)
			{
				// This refreshes every frame, using the Hours, Minutes and Seconds components of
				// the remaining time.
				m_noRewardsText.text = string.Format(GameText.Get("STR_SUPPLY_RUN_ALL_REWARDS_COLLECTED"), GameText.GetHoursMinsSecs(currentTime.Hours, currentTime.Minutes, currentTime.Seconds) );
			}
		}

		if(m_scanning == true)
		{
			SupplyRunScaner scaner = FrontEnd.GetInstance().GetSupplyRun().GetScaner();
			if(scaner.IsFinishedScanning() == true)
			{
				scaner.gameObject.SetActive(false);
				// DisplayDropsite must run first, because it sets the m_activeDropsite that the
				// coroutine receives.
				DisplayDropsite();
				StartCoroutine(SendSalvageTeamCoroutine(m_activeDropsite));
				m_scanning = false;

			}
		}
	}
	
	// PUBLIC

	public void SendFreeSalvageTeam()
	{
		if(SupplyRun.IsFreeSalvageAvailable() == true)
		{
			bool isInitialReward = true;

			GameData gameData = GameData.GetInstance();
			GameDataPlayer gameDataPlayer = gameData.GetPlayerData();
			
			// A player's first-ever run gets the fixed slot from
			// CoreValues.SupplyRunFreeRewardIndex instead of a weighted pick.
			if(gameDataPlayer.HasUsedSupplyRunBefore() == true)
			{
				isInitialReward = false;
			}

			// GiveReward runs before SetNextFreeSalvage, so IsFreeSalvageAvailable is still true
			// inside it and the transaction is logged as free.
			GiveReward(isInitialReward);
			ScanForSalvage();

			SupplyRun supplyRun = FrontEnd.GetInstance().GetSupplyRun();
			supplyRun.SetNextFreeSalvage();
			
			// This re-enables the ad-funded salvage for the new waiting period.
			gameData.GetAdvertisingData().SetFreeSalvageAvailable(true);
			gameData.RequestSaveGame();
		}
	}

	public void DisplayAdvertDialog()
	{
		WatchAdForFreeSalvage();
	}

	public void WatchAdForFreeSalvage()
	{
		Analytics.GetCastedInstance().RecordEvent_AdVideoStarted("SupplyRun_FreeSalvage", string.Empty);

		// Both callbacks are registered before the advert is displayed.
		PTAdvertisingRewardedVideo.SetVideoAdvertFinishedDelegate(OnVideoAdFinished);
		PTAdvertisingRewardedVideo.SetVideoAdvertClosedDelegate(OnVideoAdClosed);
		PTAdvertisingRewardedVideo.DisplayVideoAdvert(null);
	}

	private void OnVideoAdFinished(bool isAllowReward)
	{
		// The reward is given only when the ad reports it allowed. The flag is set before
		// GiveReward so the transaction is logged as the ad one.
		if(isAllowReward == true)
		{
			m_adReceivedReward = true;
			GiveReward();
			// This marks the ad salvage as used, so Enter hides the ad button until
			// SendFreeSalvageTeam turns it back on.
			GameData.GetInstance().GetAdvertisingData().SetFreeSalvageAvailable(false);
		}
		Analytics.GetCastedInstance().RecordEvent_AdVideoFinished("SupplyRun_FreeSalvage", isAllowReward, string.Empty);
	}

	private void OnVideoAdClosed()
	{
		// The scan starts only after the ad closes, and only if it paid out.
		if( m_adReceivedReward == true)
		{
			ScanForSalvage();
			m_adReceivedReward = false;
		}

		PTStatsTracker statsTracker = Analytics.GetCastedInstance().GetStatsTracker();
		// If the stats tracker recorded no finish, the close is logged as an unfinished video.
		if(statsTracker.IsVideoAdvertFinished() == false)
		{
			Analytics.GetCastedInstance().RecordEvent_AdVideoFinished("SupplyRun_FreeSalvage", false, string.Empty);
		}
	}

	public void BuyAdditionalSalvage()
	{
		// PurchaseSuccessful is handed to SpendCurrency as the callback that completes the
		// purchase.
		UIActions.GetInstance().SpendCurrency("STR_SUPPLY_RUN_BUY_SALVAGE", true, m_currencyType, m_spinCost, PurchaseSuccessful, null, false, false, false, false, false);
	}
	
	public void PurchaseSuccessful()
	{
		// GiveReward runs before the index advances, so its transaction logs m_spinCost, the price
		// just paid.
		GiveReward();

		// The index stops at the last table entry. With three costs, index 2 stays at 2 and the
		// price stops rising.
		if(m_spinIndex < CoreValues.Get().SupplyRunCosts.Count-1)
		{
			++m_spinIndex;
		}

		m_spinCost = CoreValues.Get().SupplyRunCosts[m_spinIndex];
		m_costText.text = string.Format(GameText.Get("STR_SUPPLY_RUN_BUY_SALVAGE"), GameText.GetCurrencyString(m_currencyType, m_spinCost));
		ScanForSalvage();

		GameData gameData = GameData.GetInstance();
		GameDataPlayer gameDataPlayer = gameData.GetPlayerData();
		// The advanced index is saved, so Enter restores the new price on the next visit.
		gameDataPlayer.SetSalvageSpinCostIndex(m_spinIndex);

		gameData.RequestSaveGame();
	}

	private void ScanForSalvage()
	{
		// The free button returns in place of the ad button, but every button is left
		// non-interactable until the screen is set up again.
		m_videoAdButton.gameObject.SetActive(false);
		m_freeButton.gameObject.SetActive(true);

		SupplyRun supplyRun = FrontEnd.GetInstance().GetSupplyRun();

		m_buyButton.SetInteractable(false);
		m_freeButton.SetInteractable(false);
		m_backButton.SetInteractable(false);
		m_rewardsPanel.SetActive(false);

		m_costText.text = string.Format(GameText.Get("STR_SUPPLY_RUN_BUY_SALVAGE"), string.Empty);

		supplyRun.StartScanning();
		
		// The looping scan sound is kept so the coroutine can stop it when the pod drops.
		m_audioSrc = PTAudio.GetInstance().Play("FrontEnd_SalvageScan", Vector3.zero, 1.0f, true, transform, true);

		m_scanning = true;
		s_runningSequence = true;

		UICurrencyBar.GetInstance().SetButtonsEnabled(false);
	}

	private IEnumerator SendSalvageTeamCoroutine(GameObject dropsite)
	{
        // The drop pod is found by a fixed child path under the dropsite, and the drop sounds are
        // attached to it.
        Transform dropPodTransform = dropsite.transform.Find("Launch_POD/DA_Droppod_Decorative");

		if(m_audioSrc != null)
		{
			PTAudio.GetInstance().StopLoopingSound(m_audioSrc);
		}

        PTAudio.GetInstance().Play("FrontEnd_SalvageDrop", Vector3.zero, 1.0f, false, dropPodTransform, true);

        PTAudio.GetInstance().Play("FrontEnd_SalvageWhoosh", Vector3.zero, 1.0f, false, dropPodTransform, true);

		// WaitForSeconds uses scaled time, so the salvage screen opens 2.6 game seconds after the
		// drop sounds start.
		yield return new WaitForSeconds(2.6f);

		UIScreen_OpenSalvage.GetInstance().EnterSalvageScreen(null, null, "SupplyRun");
	}

	private void DisplayDropsite()
	{
		SupplyRun supplyRun = FrontEnd.GetInstance().GetSupplyRun();
		GameObject[] dropsites = supplyRun.GetDropsites();
		GameObject[] locators = m_map.GetComponent<UISupplyRunLocatorManager>().GetLocators();

		supplyRun.gameObject.SetActive(true);

		for(int i=0; i<dropsites.Length; ++i)
		{
			dropsites[i].SetActive(false);
		}

		// Display Select Dropsite
		int activeIndex = Random.Range(0, dropsites.Length);
		m_activeDropsite = dropsites[activeIndex];
		m_activeDropsite.SetActive(true);

		for(int i=0; i<locators.Length; ++i)
		{
			int locatorIndex = locators[i].GetComponent<UISupplyRunLocator>().GetID();
			int dropsiteId = m_activeDropsite.GetComponent<SupplyRunDropsite>().GetID();

			// Only the locator whose ID matches the dropsite's ID is shown. Its title key uses its
			// array position plus one, so the locator at position 0 gets
			// "STR_SUPPLY_RUN_DROPSITE1".
			if(locatorIndex == dropsiteId)
			{
				locators[i].SetActive(true);

				int locIndex = i+1;
				locators[i].GetComponent<UISupplyRunLocator>().GetTitleText().text = GameText.Get("STR_SUPPLY_RUN_DROPSITE"+locIndex);
				break;
			}
		}
	}

	private void SetUpRewards()
	{
		GameData gameData = GameData.GetInstance();
		GameDataPlayer gameDataPlayer = gameData.GetPlayerData();
		bool[] claimRewards = GameData.GetInstance().GetPlayerData().GetSupplyRunRewardCollected();
		SupplyRun supplyRun = FrontEnd.GetInstance().GetSupplyRun();

		// Only slots 2 and 3 draw from the saved seed, slot 2 from the seed and slot 3 from the
		// next value, so they resolve to the same items every time the screen opens, whichever
		// slots are claimed; other slots pass -1.
		int itemSeed = gameDataPlayer.GetSupplyRunSeed();

		for(int i=0; i<claimRewards.Length; ++i)
		{
			if(claimRewards[i] == false)
			{
				// Each unclaimed slot gets a freshly created RewardInstance on every call.
				m_rewards[i].gameObject.SetActive(true);
				if(i == 2 || i == 3)
				{
					// With a seed of 10, slot 2 is asked for seed 10 and slot 3 for seed 11.
					m_rewards[i].RewardInstance = supplyRun.GetReward(i, itemSeed + i - 2);
				}
				else
				{
					m_rewards[i].RewardInstance = supplyRun.GetReward(i, -1);
				}

				UIRewardView view = m_rewards[i].GetRewardView();

				if(view != null)
				{
					m_rewards[i].ShowReward();
				}
			}
			else
			{
				// Claimed slots are hidden but keep their previous RewardInstance.
				m_rewards[i].gameObject.SetActive(false);
			}
		}

		// make sure the first item is the one with the most % chance
		if(claimRewards[2] == false && claimRewards[3] == false)
		{
			float totalWeight = supplyRun.GetRewardsTotalWeight(m_rewards);

			float weight0 = m_rewards[2].RewardInstance.GetRewardDef().GetWeight();
			float weight1 = m_rewards[3].RewardInstance.GetRewardDef().GetWeight();
			
			float chance0 = supplyRun.GetChanceOfGettingItem(weight0, totalWeight);
			float chance1 = supplyRun.GetChanceOfGettingItem(weight1, totalWeight);

			// Only the instances are swapped, so slot 2 displays the item with the higher chance.
			// The swap needs both slots unclaimed.
			if(chance1 > chance0)
			{
				RewardInstance reward = m_rewards[3].RewardInstance;
				m_rewards[3].RewardInstance = m_rewards[2].RewardInstance;
				m_rewards[2].RewardInstance = reward;
				m_rewards[2].ShowReward();
				m_rewards[3].ShowReward();
			}

		}

		// Chances are worked out last, after any swap, so each label matches the item its slot now
		// holds.
		UpdateRewardsChances();
	}

	private void GiveReward(bool isInitialReward = false)
	{
		SupplyRun supplyRun = FrontEnd.GetInstance().GetSupplyRun();

		// Every slot's current instance is copied, claimed or not, for the supply run's random
		// pick.
		RewardInstance[] rewards = new RewardInstance[m_rewards.Length];
		for(int i=0; i<m_rewards.Length; ++i)
		{
			rewards[i] = m_rewards[i].RewardInstance;
		}

		// pick a reward
		int chosenIndex = -1;
		if(isInitialReward == true)
		{
			chosenIndex = CoreValues.Get().SupplyRunFreeRewardIndex;
		}
		else
		{
			chosenIndex = supplyRun.GetRandomRewardIndex(rewards);
		}

		// mark as won
		bool[] claimRewards = GameData.GetInstance().GetPlayerData().GetSupplyRunRewardCollected();
		// The chosen flag is set in the array returned by player data, then a save is requested
		// after the award.
		claimRewards[chosenIndex] = true;

		m_rewards[chosenIndex].gameObject.SetActive(false);
		// give reward to player
		RewardInstance givenReward = m_rewards[chosenIndex].RewardInstance;
		givenReward.Award(ItemCrateType.Bonus);

		GameData.GetInstance().RequestSaveGame();

		PTDeltaDNAProducts givenProducts = AnalyticsHelper.CreateProducts(new RewardInstance[]{givenReward});
		PTDeltaDNATransaction transaction = null;

		// The transaction type follows the call site. It is free while a free run is still
		// pending, ad when the ad flag is set, otherwise paid at m_spinCost.
		if (SupplyRun.IsFreeSalvageAvailable())
		{
			transaction = AnalyticsHelper.CreatePurchaseTransaction("Salvage Team (FREE)", "Reward Tier: " + chosenIndex, ECurrencyType.Hard, 0, givenProducts);
		}
		else if (m_adReceivedReward)
		{
			transaction = AnalyticsHelper.CreatePurchaseTransaction("Supersonic Ad", "supersonic_free_ore", ECurrencyType.Hard, 0, givenProducts);
		}
		else
		{
			transaction = AnalyticsHelper.CreatePurchaseTransaction("Salvage Team", "Reward Tier: " + chosenIndex, ECurrencyType.Hard, m_spinCost, givenProducts);
		}
		Analytics.GetCastedInstance().RecordEvent_Transaction(transaction);
	}

	private void SetUpFreeSalvage(bool available)
	{
		// Both states start from the free button with the ad button and no-rewards text hidden.
		// Enter may change these afterwards.
		m_freeButton.gameObject.SetActive(true);
		m_videoAdButton.gameObject.SetActive(false);
		m_noRewardsText.gameObject.SetActive(false);
		if(available)
		{
			// While a free run is pending, Back is disabled too, leaving the free button as the
			// only usable one.
			m_buyButton.SetInteractable(false);
			m_freeButton.SetInteractable(true);
			m_backButton.SetInteractable(false);

			m_timer.gameObject.SetActive(false);
		}
		else
		{
			// Otherwise buying and Back are enabled, and the timer shows the remaining wait.
			m_buyButton.SetInteractable(true);
			m_freeButton.SetInteractable(false);
			m_backButton.SetInteractable(true);

			m_timer.gameObject.SetActive(true);
			m_timer.SetState(true, SupplyRun.GetLeftTime(), true, false);
		}
	}

	private void UpdateRewardsChances()
	{
		SupplyRun supplyRun = FrontEnd.GetInstance().GetSupplyRun();
		bool[] claimRewards = GameData.GetInstance().GetPlayerData().GetSupplyRunRewardCollected();
		// The total is taken over every slot in m_rewards, and each unclaimed slot's chance is its
		// own weight against that total.
		float totalWeight = supplyRun.GetRewardsTotalWeight(m_rewards);

		for(int i=0; i<claimRewards.Length; ++i)
		{
			if(claimRewards[i] == false)
			{
				float weight = m_rewards[i].RewardInstance.GetRewardDef().GetWeight();
				float chance = supplyRun.GetChanceOfGettingItem(weight, totalWeight);
				m_rewards[i].Refresh(chance);
			}
		}
	}

	private void Reset()
	{
		SupplyRun supplyRun = FrontEnd.GetInstance().GetSupplyRun();
		// Every slot view is re-shown here. SetUpRewards then hides the ones still marked
		// collected.
		supplyRun.Reset();		

		for(int i=0; i<m_rewards.Length; ++i)
		{
			m_rewards[i].gameObject.SetActive(true);
		}
	}

	public static bool HasBeenSeen()
	{
		return s_seen;
	}
	
	public static bool RunningSequence()
	{
		return s_runningSequence;
	}
}
