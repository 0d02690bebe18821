using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIScreen_DevMenu : UIScreen
{
    [SerializeField] private TMPro.TextMeshProUGUI m_lockToggleText;
    [SerializeField] private TMPro.TextMeshProUGUI m_autoLoadoutButtonText;
    [SerializeField] private TMPro.TextMeshProUGUI m_wargearCheatsButtonText;
    [SerializeField] private TMPro.TextMeshProUGUI m_interventionsButtonText;
    [SerializeField] private TMPro.TextMeshProUGUI m_qualityButton = null;
    [SerializeField] private TMPro.TextMeshProUGUI m_resolutionButton;
    [SerializeField] private TMPro.TextMeshProUGUI m_bloomButton;
    [SerializeField] private TMPro.TextMeshProUGUI m_lutButton;
    [SerializeField] private TMPro.TextMeshProUGUI m_fakeMissionsButtonText = null;
    [SerializeField] private TMPro.TextMeshProUGUI m_languageText = null;
    [SerializeField] private TMPro.TextMeshProUGUI m_hideHUDButtonText = null;
    [SerializeField] private TMPro.TextMeshProUGUI m_showFPSButtonText;
    [SerializeField] private TMPro.TextMeshProUGUI m_unlockXMissionsText = null;
    [SerializeField] private TMPro.TextMeshProUGUI m_showTouchesButtonText = null;
    [SerializeField] private TMPro.TextMeshProUGUI m_showGameplaySafezoneText = null;
    [SerializeField] private TMPro.TextMeshProUGUI m_meleeDebugButtonText = null;
    [SerializeField] private TMPro.TextMeshProUGUI m_togglePatrolUnitDespawnDebugButtonText = null;
    [SerializeField] private PTTextMeshPro m_toggleAdDebugText = null;
    [SerializeField] private PTUIDialogDefinition m_debugAdvertsDialogDef = null;
    [SerializeField] private PTUIDialogDefinition m_localNotificationDialogDef = null;
    [SerializeField] private TMPro.TextMeshProUGUI m_abTestOutput;
    [SerializeField] private TMPro.TextMeshProUGUI m_iapSaleOutput;
    
    [SerializeField] private PTUIScreenButton m_incrFakeCampaignMedalBtn;
    [SerializeField] private PTUIScreenButton m_incrFakePatrolMedalBtn;

    private int m_iQualityButtonBodge = 0;
    private bool m_showingTouches = false;
    private static int m_unlockMissionCount = 1;

    bool m_fakeMedalCounts;
    int m_fakeCampaignMedalCount;
    int m_fakePatrolMedalCount;

    public override void Enter()
    {
        base.Enter();

        UpdateUI();
    }

    void UpdateUI()
    {
        UpdateAutoLoadoutButton();
        UpdateWargearCheatsButton();
        UpdateQualityButton(PerformanceManager.GetPerformanceLevel());
        UpdateResolutionButton(PerformanceManager.GetOutputResolution());
        UpdateInterventionsButton();
        UpdateFakeMissionsButton();
        UpdateHideHUDButton();
        UpdateUnlockXMissionButton();
        UpdateMeleeDebugButton();
        UpdatePatrolUnitDespawnAssert();
        UpdateGameplaySafeZoneButton();
        UpdateBloomButton();
        UpdateLUTButton();
        UpdateAdDebugButton();
        UpdateCampaignManagerText();
        UpdateIAPSaleText();
        UpdateFakeMedal();
    }

    public override void Process(float ftimeStep)
    {
        m_iQualityButtonBodge++;
        m_languageText.text = PTLanguages.GetCurrentLanguage().ToString() + " [" + PTLanguages.GetCurrentCulture() + "]";

    }

    public void DevFEButtonPressed()
    {
        PTUIScreenManager.ActivateScreen("DevMissions", PTUIScreenActivate.Normal, false, false);
    }

    public void RealFEButtonPressed()
    {
        PTUIScreenManager.ActivateScreen( "Home", PTUIScreenActivate.Normal, false, false );
    }

    public void ResetAchievements()
    {
        AchievementManager.GetInstance().ResetAchievements();
    }
    
    public void ToggleWeaponControl()
    {
        PlayerCarapaceWeapon.ControlToggle = !PlayerCarapaceWeapon.ControlToggle;
        
        if (PlayerCarapaceWeapon.ControlToggle)
        {
            m_lockToggleText.text = "Type Locking: Enabled";
        }
        else
        {
            m_lockToggleText.text = "Type Locking: Disabled";
        }
    }
    
    void UpdateAutoLoadoutButton()
    {
        bool autoLoadout = GameData.GetInstance().AutoLoadoutEnabled;
        m_autoLoadoutButtonText.text = autoLoadout ? "Auto Loadout: ON" : "Auto Loadout: OFF";
    }

    public void AutoLoadoutToggle()
    {
        bool autoLoadout = GameData.GetInstance().AutoLoadoutEnabled;
        GameData.GetInstance().AutoLoadoutEnabled = !autoLoadout;
        UpdateAutoLoadoutButton();
    }

    void UpdateWargearCheatsButton()
    {
        bool wargearCheatsEnabled = GameData.GetInstance().WargearCheatButtonsEnabled;
        m_wargearCheatsButtonText.text = wargearCheatsEnabled ? "WARGEAR CHEATS: ON" : "WARGEAR CHEATS: OFF";
    }

    public void WargearCheatsToggle()
    {
        bool wargearCheatsEnabled = GameData.GetInstance().WargearCheatButtonsEnabled;
        GameData.GetInstance().WargearCheatButtonsEnabled = !wargearCheatsEnabled;
        UpdateWargearCheatsButton();
        GameData.GetInstance().RequestSaveGame();
    }

    public void AddSoftCurrency(int currency)
    {
        GameData.GetInstance().GetPlayerData().AddCurrency(currency, ECurrencyType.Soft);
        GameData.GetInstance().RequestSaveGame();
    }

    public void AddHardCurrency(int currency)
    {
        GameData.GetInstance().GetPlayerData().AddCurrency(currency, ECurrencyType.Hard);
        GameData.GetInstance().RequestSaveGame();
    }

    public void AddConsumables()
    {
        for (int i = 0; i < 5; ++i)
        {
            GameData.GetInstance().GetConsumables().AddConsumables((EConsumable)i, 9001);
        }
    }

    public void ResetGameData ()
    {
        GameData.GetInstance ().ResetToDefaults ();
        PTInterventionSystem.ResetToInitialState();
        GameData.GetInstance().RequestSaveGame();
        WargearManager.GetInstance().RefreshKnight();
        BackEnd.GetInstance().UpdateBackEndSupported(false, false);
        UpdateUI();

        UIActions.GetInstance().GoToScreen( "EnterName" );
        FrontEnd.GetInstance().ChangeCamera("FEScreen_ViewKnight", true);

    }
    public void ResetGameData_NoInterventions ()
    {
        GameData.GetInstance ().ResetToDefaults ();
        GameData.GetInstance ().InterventionsDisabled = true;
        UpdateInterventionsButton();
        GameData.GetInstance().RequestSaveGame();
        WargearManager.GetInstance().RefreshKnight();
        BackEnd.GetInstance().UpdateBackEndSupported(false, false);
        UpdateUI();

        UIActions.GetInstance().GoToScreen( "EnterName" );
        FrontEnd.GetInstance ().ChangeCamera ("FEScreen_ViewKnight", true);
    }

    public void QualityButtonPressed()
    {
        if(m_iQualityButtonBodge > 15)
        {
            m_iQualityButtonBodge = 0;
            EPerformanceLevel ePerf = PerformanceManager.GetPerformanceLevel();
            if(ePerf == EPerformanceLevel.Low)
            {
                ePerf = EPerformanceLevel.Medium;
            }
            else if (ePerf == EPerformanceLevel.Medium)
            {
                ePerf = EPerformanceLevel.High;
            }
            else if (ePerf == EPerformanceLevel.High)
            {
                ePerf = EPerformanceLevel.Higher;
            }
            else if (ePerf == EPerformanceLevel.Higher)
            {
                ePerf = EPerformanceLevel.Ultra;
            }
            else if (ePerf == EPerformanceLevel.Ultra)
            {
                ePerf = EPerformanceLevel.Low;
            }

            PerformanceManager.SetPerformanceLevel(ePerf);
            PerformanceManager.ApplyPerformanceSettings();

            WargearManager.GetInstance().Reinit();

            UpdateUI();
            }
    }

    public void ResolutionButtonPressed()
    {
        EUserResolutionLevels eRes = PerformanceManager.GetOutputResolution();

        if (eRes == EUserResolutionLevels.Native)
        {
            eRes = EUserResolutionLevels.Full;
        }
        else
        {
            eRes = eRes + 1;
        }
        PerformanceManager.SetOutputResolution(eRes);
        PerformanceManager.ApplyPerformanceSettings();

        UpdateResolutionButton(eRes);
    }

    public void ToggleBloom()
    {
        bool bUseBloom = PerformanceManager.BloomEnabled(false);
        PerformanceManager.SetBloomEnabled(!bUseBloom);
        UpdateBloomButton();
    }

    public void ToggleLUT()
    {
        bool bUseLUT = PerformanceManager.ColorGradingEnabled(false);
        PerformanceManager.SetColorGradingEnabled(!bUseLUT);
        UpdateLUTButton();
    }

    public void ToggleDevText()
    {
        bool enabled = BackEndDebug.ShowBackEndDebug;
        BackEndDebug.ShowBackEndDebug = !enabled;
    }

	public void PlayPrologue ()
	{
		GameData.GetInstance().ResetToDefaults();
		GameData.GetInstance().RequestSaveGame();
		UIActions_Missions.GetInstance().SetCurrentMission(0);
		UIActions_Missions.GetInstance().SetSelectedChallengeIndex(0);

		GameData.GetInstance().BeginPrologue();
		FrontEnd.GetInstance().ExitFE();
	}

    void UpdateQualityButton(EPerformanceLevel ePerf)
    {
        m_qualityButton.text = "Perf: " + ePerf.ToString();
    }

    void UpdateResolutionButton(EUserResolutionLevels eRes)
    {
        m_resolutionButton.text = "Resolution: " + eRes.ToString() + "\n";
    }

    void UpdateBloomButton()
    {
        m_bloomButton.text = "Allow Bloom: " + (PerformanceManager.BloomEnabled(false) ? "YES" : "NO");
    }

    void UpdateLUTButton()
    {
        m_lutButton.text = "Allow Color LUT: " + (PerformanceManager.ColorGradingEnabled(false) ? "YES" : "NO");
    }

    void UpdateAdDebugButton()
    {
        GameDataAdvertising adData  = GameData.GetInstance().GetAdvertisingData();

        m_toggleAdDebugText.text = "Adverts Debug: " + (adData.IsDebug() ? "On" : "Off");
    }

    void UpdateFakeMedal()
    {
        m_fakeMedalCounts = GameData.GetInstance().GetPlayerData().GetUseFakeMedalCount();
        m_fakeCampaignMedalCount = GameData.GetInstance().GetPlayerData().GetFakeCampaignMedalCount();
        m_fakePatrolMedalCount = GameData.GetInstance().GetPlayerData().GetNumPatrolMedals();

        m_incrFakeCampaignMedalBtn.SetInteractable(m_fakeMedalCounts);
        m_incrFakePatrolMedalBtn.SetInteractable(m_fakeMedalCounts);

        GameData.GetInstance().GetPlayerData().SetUseFakeMedalCounts(m_fakeMedalCounts, m_fakeCampaignMedalCount, m_fakePatrolMedalCount);
    }

    public void UnlockAllCustomisation()
    {
        GameData.GetInstance().GetUnlockDefs().UnlockAll();
    }

    public void ToggleInterventions()
    {
        GameData.GetInstance().InterventionsDisabled = !GameData.GetInstance().InterventionsDisabled;
        UpdateInterventionsButton();
        GameData.GetInstance().RequestSaveGame();
    }

    void UpdateInterventionsButton()
    {
        bool interventionsDisabled = GameData.GetInstance().InterventionsDisabled;
        m_interventionsButtonText.text = "Interventions: " + (interventionsDisabled == false ? "ON" : "OFF");
    }
    public void ToggleHideHUD()
    {
        GameData.GetInstance().HideHUD = !GameData.GetInstance().HideHUD;
        UpdateHideHUDButton();
        GameData.GetInstance().RequestSaveGame();
    }

    void UpdateHideHUDButton()
    {
        bool hideHUD = GameData.GetInstance().HideHUD;
        m_hideHUDButtonText.text = "HUD: " + (hideHUD == false ? "ON" : "HIDDEN");
    }

    public void ToggleMeleeDebug()
    {
        GameData.GetInstance().MeleeDebugTextEnabled = !GameData.GetInstance().MeleeDebugTextEnabled;
        UpdateMeleeDebugButton();
    }

    void UpdateMeleeDebugButton()
    {
        bool debugEnabled = GameData.GetInstance().MeleeDebugTextEnabled;
        m_meleeDebugButtonText.text = "Melee Debug Text: " + (debugEnabled == false ? "OFF" : "ON");
    }

    public void TogglePatrolUnitDespawnAssert()
    {
        GameData.GetInstance().PatrolUnitDespawnAssertEnabled = !GameData.GetInstance().PatrolUnitDespawnAssertEnabled;
        UpdatePatrolUnitDespawnAssert();
    }

    void UpdatePatrolUnitDespawnAssert()
    {
        bool debugEnabled = GameData.GetInstance().PatrolUnitDespawnAssertEnabled;
        m_togglePatrolUnitDespawnDebugButtonText.text = "Toggle Patrol Unit Despawn: " + (debugEnabled == false ? "OFF" : "ON");
    }

    public void ToggleShowFPS()
    {
        GameData.GetInstance().ShowFPS = !GameData.GetInstance().ShowFPS;
        UpdateShowFPSButton();
        GameData.GetInstance().RequestSaveGame();
    }

    void UpdateShowFPSButton()
    {
        bool showFPS = GameData.GetInstance().ShowFPS;
        m_showFPSButtonText.text = "Show FPS: " + (showFPS == false ? "OFF" : "ON");

        GameObject performanceCanvas = FindGlobalGameObjectByName("Debug_PerformanceCanvas");
        performanceCanvas.SetActive(showFPS);
    }

    public void ToggleFakeMissions()
    {
        GameData.GetInstance().FakeMissionsEnabled = !GameData.GetInstance().FakeMissionsEnabled;
        UpdateFakeMissionsButton();
        GameData.GetInstance().RequestSaveGame();
    }

    void UpdateFakeMissionsButton()
    {
        bool fakeMissions = GameData.GetInstance().FakeMissionsEnabled;
        m_fakeMissionsButtonText.text = "FAKE MISSIONS " + (fakeMissions == false ? "(OFF)" : "(ON)");
    }

    public void UpdateUnlockXMissionButton()
    {
        m_unlockXMissionsText.text = "Unlock " + m_unlockMissionCount +  " Missions";
    }

    public void ShowTouchesToggle()
    {
        GameObject touchesUI = FindGlobalGameObjectByName("Debug_MultiTouchDisplay");
        m_showingTouches = !m_showingTouches;
        touchesUI.SetActive(m_showingTouches);
        m_showTouchesButtonText.text = m_showingTouches ? "Show Touches: ON" : "Show Touches: OFF";
    }

    public void ShowGameplaySafeZoneToggle()
    {
        GameData.GetInstance().ShowGameplaySafezone = !GameData.GetInstance().ShowGameplaySafezone;
        UpdateGameplaySafeZoneButton();
        GameData.GetInstance().RequestSaveGame();
    }

    void UpdateGameplaySafeZoneButton()
    {
        bool showGameplaySafezone = GameData.GetInstance().ShowGameplaySafezone;
        m_showGameplaySafezoneText.text = "Show Gameplay Safezone In HUD: " + (showGameplaySafezone == false ? "OFF" : "ON");
    }

    public void RefreshSocialFriendList()
    {
        BackEnd.GetInstance().TestGetFriends();
    }

    public void OpenPatrolSeedTestDialogBtnPressed()
    {
        UIDialog_DEVSeededPatrolTest popup = (UIDialog_DEVSeededPatrolTest)PTUIDialogManager.GetListedDialog("UIDialog_DEVSeededPatrolTest");    
        UIActions.GetInstance().RequestDialog(popup);
    }

    public void UnlockAllMissions()
    {
        GameDataUnlocking.UnlockAllMissions();
    }

    public void UnlockAllChallenges()
    {
        GameDataUnlocking.UnlockAllChallenges();
    }

    public void UnlockXAmountMissions()
    {
        GameDataUnlocking.UnlockMissionsInOrder(m_unlockMissionCount, true);
        GameDataUnlocking.UpdateChallengeUnlocking();

        StartCoroutine(DelayedUpdateBackEndSupported());
    }

    IEnumerator DelayedUpdateBackEndSupported()
    {
        yield return new WaitForSeconds(1);
        BackEnd.GetInstance().UpdateBackEndSupported(false, false);
    }

    public void IncreaseUnlockMissionCount()
    {
        m_unlockMissionCount += 1;
        UpdateUnlockXMissionButton();
    }

    public void DecreaseUnlockMissionCount()
    {
        m_unlockMissionCount -= 1;
        UpdateUnlockXMissionButton();
    }

    public void MarkTestEventCompleted()
    {
        BackEnd.GetInstance().MarkTestEventCompleted();
    }

    public void RequestGSForPendingRewards()
    {
        ServerRewardManager.GetInstance().RefreshServerRewards();
    }

    //Test functions
    public void ToggleAdvertsDebug()
    {
        GameDataAdvertising adData = GameData.GetInstance().GetAdvertisingData();

        adData.SetIsDebug(!adData.IsDebug());

        GameData.GetInstance().RequestSaveGame();
        UpdateAdDebugButton();
    }
    public void SetDefaultAds()
    {
        SetDebugAdProvider("Default");
    }

    public void SetSupersonicAds()
    {
        SetDebugAdProvider("Supersonic");
    }

    public void SetAppLovinAds()
    {
        SetDebugAdProvider("AppLovin");
    }

    public void SetChartboostAds()
    {
        SetDebugAdProvider("Chartboost");
    }

    public void SetUnityAdsAds()
    {
        SetDebugAdProvider("UnityAds");
    }

    public void SetAdColonyAds()
    {
        SetDebugAdProvider("AdColony");

    }

    public void SetVungleAds()
    {
    }

    public void SetNoAds()
    {
        SetDebugAdProvider("NoAds");
    }

    void SetDebugAdProvider(string adProvider)
    {
        GameDataAdvertising adData = GameData.GetInstance().GetAdvertisingData();
        adData.SetDebugAdProvider(adProvider);

        GameData.GetInstance().RequestSaveGame();

        PTUIDefaultDialog dialog = PTUIDialogManager.GetDefaultDialog();
        m_debugAdvertsDialogDef.SetDialog(dialog);
        m_debugAdvertsDialogDef.SetExtendedMessage("In order to test different advert providers you need to relaunch the app. Press Continue to quit this app.");

        UIActions.GetInstance().RequestDialog(m_debugAdvertsDialogDef);
    }

    public void DisplayRewardedVideoAdvert()
    {
        PTAdvertisingRewardedVideo.DisplayVideoAdvert(null);
    }

    public void DisplayOfferwall()
    {
        PTAdvertisingOfferwall.DisplayOfferwall();
    }

    public void ToggleDailyRewardsDebugUI()
    {
        PTDailyRewardsDebugUI debugUI = FindObjectOfType<PTDailyRewardsDebugUI>();

        if(debugUI == null)
        {
            return;
        }
        debugUI.ToggleVisible();
    }

    public void ExitApplication()
    {
#if UNITY_EDITOR
        UnityEditor.EditorApplication.isPlaying = false;
#else
        Application.Quit();
#endif
    }

    public void CreateLocalNotification()
    {
        int secondsDelay = 10;

        System.DateTime notifTime = System.DateTime.Now.AddSeconds(secondsDelay);

        Dictionary<string, string> payload = new Dictionary<string, string>();
        payload["Test_Notification"] = notifTime.ToString();

        PTAnalytics.GetInstance().AddAnalyticsToInfoDict(payload, "TestNotification");

        PTNotifications mgr = PTNotifications.GetInstance();
        mgr.CancelNotification("Test_Notification", notifTime.ToString());
        GameData.GetInstance().GetNotifications().CreateNotification("test", "TEST NOTIFICATION TITLE", "This is a test notification with a longer than average message. Will it display sensibly on Android this time? Will it be expandable, or limited to two lines, or still truncated to a single line???...", "test the thing", notifTime, payload, GameDataNotifications.SoftNotificationMessage.None);

        PTUIDefaultDialog dialog = PTUIDialogManager.GetDefaultDialog();
        m_localNotificationDialogDef.SetDialog(dialog);
        m_localNotificationDialogDef.SetExtendedMessage(
            string.Format("Local notification will be shown in {0} secs.", secondsDelay));

        UIActions.GetInstance().RequestDialog(m_localNotificationDialogDef);
    }

    public void KillActiveSales()
    {
        IAPSaleManager.GetInstance().KillAllSales(true);
        UpdateIAPSaleText();
    }

    public void CreateFakeSales()
    {
        IAPSaleManager.GetInstance().KillAllSales(true);
        IAPSaleManager.GetInstance().DEBUG_GenerateFakeSales();

        UpdateIAPSaleText();
    }

    public void FetchSales()
    {
        DDNACampaignManager.GetInstance().OnResumeApp();
        if(m_iapSaleOutput != null)
        {
            m_iapSaleOutput.text = " IAP SALES STATE:\n" +
                "==========================\n\nFetching sales. Reload screen or hit refresh to see results...";
        }
    }

    public void RefreshCurrentSales()
    {
        IAPSaleManager.GetInstance().RefreshLoadedSales();
        UpdateIAPSaleText();
    }

    void UpdateIAPSaleText()
    {
        if(m_iapSaleOutput != null)
        {
            m_iapSaleOutput.text = IAPSaleManager.GetInstance().DEBUG_GetStateString();
        }
    }

    public void KillActiveTimedEvents()
    {
        DDNACampaignManager.GetInstance().KillAllTimedEvents();
        UpdateCampaignManagerText();
    }

    public void CreateFakeTimedEvent()
    {
        DDNACampaignManager.GetInstance().DEBUG_GenFakeGWPhotoEvent();
        UpdateCampaignManagerText();
    }

    public void FetchTimedEvents()
    {
        DDNACampaignManager.GetInstance().OnResumeApp();
        if(m_abTestOutput != null)
        {
            m_abTestOutput.text = " Fetching Timed Events. Reload screen or hit refresh to see results...";
        }
    }

    public void RefreshTimedEvents()
    {
        DDNACampaignManager.GetInstance().RefreshTimedEvents();
        UpdateCampaignManagerText();
    }

    void UpdateCampaignManagerText()
    {
        m_abTestOutput.text = DDNACampaignManager.GetInstance().DEBUG_GetLog();
    }

    GameObject FindGlobalGameObjectByName(string gameObjectName)
    {
        GameObject globalGameObject = GameObject.Find("[Global]");
        return SceneUtil.FindChildGameObjectRecursive(globalGameObject, gameObjectName);
    }

    public void ToggleFakeMedalCounts()
    {
        m_fakeMedalCounts = !m_fakeMedalCounts;

        if (m_fakeMedalCounts == false)
        {
            m_fakeCampaignMedalCount = 0;
            m_fakePatrolMedalCount = 0;
        }

        m_incrFakeCampaignMedalBtn.SetInteractable(m_fakeMedalCounts);
        m_incrFakePatrolMedalBtn.SetInteractable(m_fakeMedalCounts);

        GameData.GetInstance().GetPlayerData().SetUseFakeMedalCounts(m_fakeMedalCounts, m_fakeCampaignMedalCount, m_fakePatrolMedalCount);
    }

    public void IncreaseFakeCampaignMedalCount()
    {
        m_fakeCampaignMedalCount++;
        GameData.GetInstance().GetPlayerData().SetUseFakeMedalCounts(m_fakeMedalCounts, m_fakeCampaignMedalCount, m_fakePatrolMedalCount);
    }

    public void IncreaseFakePatrolMedalCount()
    {
        m_fakePatrolMedalCount++;
        GameData.GetInstance().GetPlayerData().SetUseFakeMedalCounts(m_fakeMedalCounts, m_fakeCampaignMedalCount, m_fakePatrolMedalCount);
    }
}
