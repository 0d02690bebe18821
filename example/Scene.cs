using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the parts of the game's scenes as the scene files hold them, with their inspector
/// references (the host's part: the engine would load these from the scene).
/// </summary>
public static class Scene
{
	public static readonly PTTextStyle Style = ScriptableObject.CreateInstance<PTTextStyle>();

	/// <summary>A styled text under parent (the style is set before its Awake, as in a scene).</summary>
	public static PTTextMeshPro Text(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		PTTextMeshPro text = go.AddComponent<PTTextMeshPro>();
		EngineHost.Set(text, "m_textStyle", Style);
		if (parent != null)
			go.transform.SetParent(parent, false);
		go.SetActive(true);
		return text;
	}

	public static T Inactive<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (parent != null)
			go.transform.SetParent(parent, false);
		return go.AddComponent<T>();
	}

	public static Button Button(string name, Transform parent, out PTTextMeshPro label)
	{
		Button button = Under<Button>(name, parent);
		label = Text(name + "Label", button.transform);
		return button;
	}

	/// <summary>
	/// The dialog manager with its two backdrops (hidden, at alpha 0), the default dialog, and the
	/// dialogs the code looks up by name: the intervention data's popups, the cloud-save conflict,
	/// the pack details and the dev menu's patrol seed test.
	/// </summary>
	public static PTUIDialogManager Dialogs()
	{
		PTUIDialogManager manager = Inactive<PTUIDialogManager>("[DialogManager]");
		foreach (string mode in new[] { "Blur", "Solid" })
		{
			PTUIDialogBoxBackground background = Inactive<PTUIDialogBoxBackground>(mode);
			background.GetComponent<CanvasGroup>().alpha = 0f;
			EngineHost.Set(manager, "m_background" + mode, background);
		}
		Fields(manager, "m_defaultDialog", DefaultDialog(), "m_externallyReferencedDialogDefs", new List<PTUIDialogDefinition>
		{
			Definition("NameEntryIntro", "STR_TUT_NAME_ENTRY_TITLE", "STR_TUT_NAME_ENTRY_MESSAGE", "STR_OK", null),
			Definition("ShopIntro", "STR_TUT_SHOP_TITLE", "STR_TUT_SHOP_MESSAGE", "STR_OK", null),
		}, "m_externallyReferencedDialogs", new List<PTUIDialogBase> { SaveConflict(), ShopPackDetails(), PatrolSeedTest() });
		manager.gameObject.SetActive(true);
		return manager;
	}

	/// <summary>The default dialog: title, message, and buttons A, B and C with their labels.</summary>
	static PTUIDefaultDialog DefaultDialog()
	{
		PTUIDefaultDialog dialog = Inactive<PTUIDefaultDialog>("DefaultDialog");
		Fields(dialog, "m_title", Text("Title", dialog.transform), "m_message", Text("Message", dialog.transform));
		foreach (string b in new[] { "A", "B", "C" })
		{
			EngineHost.Set(dialog, "m_button" + b, Button(b, dialog.transform, out PTTextMeshPro label));
			EngineHost.Set(dialog, "m_button" + b + "Label", label);
		}
		return dialog;
	}

	/// <summary>A dialog definition: title and message ids, button A's id and event, and button B's if given.</summary>
	public static PTUIDialogDefinition Definition(string name, string title, string message, string buttonA, UnityAction onA, string buttonB = null, UnityAction onB = null)
	{
		PTUIDialogDefinition def = new GameObject(name).AddComponent<PTUIDialogDefinition>();
		def.SetTitleStringID(title);
		def.SetMessageStringID(message);
		EngineHost.Set(def, "m_buttonAStringID", buttonA);
		def.SetOnButtonAEvent(Event(onA));
		if (buttonB != null)
		{
			EngineHost.Set(def, "m_buttonBStringID", buttonB);
			def.SetOnButtonBEvent(Event(onB));
		}
		return def;
	}

	static UnityEvent Event(UnityAction action)
	{
		UnityEvent evt = new UnityEvent();
		if (action != null)
			evt.AddListener(action);
		return evt;
	}

	/// <summary>The screen manager over a group holding the given screens (first one shown first).</summary>
	public static PTUIScreenManager Screens(params PTUIScreen[] screens)
	{
		GameObject group = new GameObject("ScreenGroup", typeof(PTUIScreenGroup));
		foreach (PTUIScreen screen in screens)
		{
			screen.transform.SetParent(group.transform, false);
			screen.gameObject.SetActive(true);
		}
		PTUIScreenManager manager = Inactive<PTUIScreenManager>("[ScreenManager]");
		EngineHost.Set(manager, "m_firstScreen", screens[0].name);
		manager.gameObject.SetActive(true);
		return manager;
	}

	/// <summary>PTAudio with the game's sound bank, and the music player; the clips are blank placeholders.</summary>
	public static PTMusic Audio()
	{
		new GameObject("[PTAudio]").AddComponent<PTAudio>();
		PTAudioBank bank = ScriptableObject.CreateInstance<PTAudioBank>();
		foreach (string id in new[] { "UI_Default", "UI_HardCurrencySpent", "Player_CarapaceAim", "Player_CarapaceLockOn", "FrontEnd_SalvageScan", "FrontEnd_SalvageDrop", "FrontEnd_SalvageWhoosh" })
			bank.m_Sounds.Add(new PTSoundEffect { m_ID = id, m_Clips = new List<AudioClip> { AudioClip.Create(id, 22050, 1, 44100, false) } });
		GameObject banks = EngineHost.Set(Inactive<AudioBankSetup>("[AudioBanks]"), "m_audioBanks", new[] { bank }).gameObject;
		banks.AddComponent<AudioBankInit>();
		banks.SetActive(true);

		PTMusic music = new GameObject("[PTMusic]", typeof(AudioSource), typeof(AudioLowPassFilter)).AddComponent<PTMusic>();
		music.m_sDefaultMusicID = "Front End";
		music.m_lMusics.Add(new PTMusicData { ID = "Front End", MusicClip = AudioClip.Create("Front End", 44100 * 120, 2, 44100, false) });
		return music;
	}

	/// <summary>
	/// The event system's object with its standalone and touch input modules, and PTUICommon,
	/// which switches the standalone one off and sets the drag threshold.
	/// </summary>
	public static PTUICommon UICommon()
	{
		GameObject events = new GameObject("EventSystem", typeof(UnityEngine.EventSystems.EventSystem));
		PTUICommon common = Inactive<PTUICommon>("[UICommon]");
		common.m_EventSystem = events;
		common.m_PCInput = events.AddComponent<UnityEngine.EventSystems.StandaloneInputModule>();
		common.m_MobileInput = events.AddComponent<UnityEngine.EventSystems.TouchInputModule>();
		common.gameObject.SetActive(true);
		return common;
	}

	/// <summary>The notification manager listing "UISimpleNotification" and "AchievementNotification".</summary>
	public static PTUINotificationManager Notifications()
	{
		UINotificationSimple simple = Inactive<UINotificationSimple>("UISimpleNotification");
		simple.gameObject.AddComponent<RectTransform>();
		Fields(simple, "m_titleText", Text("Title", simple.transform), "m_messageText", Text("Message", simple.transform));
		PTUINotificationManager manager = Inactive<PTUINotificationManager>("[NotificationManager]");
		UIAchievementNotification achievement = Inactive<UIAchievementNotification>("AchievementNotification");
		achievement.gameObject.AddComponent<RectTransform>();
		Texts(achievement, "m_achievementTitle", "m_achievementDescription");
		EngineHost.Set(manager, "m_externallyReferencedNotifications", new List<PTUINotification> { simple, achievement });
		manager.gameObject.SetActive(true);
		return manager;
	}

	public class MissionParts
	{
		public Game Game;
		public Player Player;
		public CameraManager Cameras;
		public HUD Hud;
		public TutorialHUD TutorialHud;
	}

	/// <summary>Armour that takes full damage from every attack type.</summary>
	public static ArmorDef Armour(float baseHP)
	{
		ArmorDef armour = ScriptableObject.CreateInstance<ArmorDef>();
		armour.BaseHP = baseHP;
		for (int i = 0; i < armour.Resistances.Length; i++)
			armour.Resistances[i] = 1f;
		return armour;
	}

	/// <summary>
	/// The in-mission part: Game with the player at the origin facing +z, the camera rig (the main
	/// camera, "DefaultCamera" following the player, "GunCamera") and the HUD.
	/// </summary>
	public static MissionParts Mission()
	{
		MissionParts m = new MissionParts();
		GameObject root = new GameObject("[Mission]");
		root.SetActive(false);

		m.Player = Under<Player>("Player", root.transform);
		m.Player.Armor = Armour(1000f);
		EngineHost.Set(m.Player, "m_footStepAudio", m.Player.gameObject.AddComponent<PlayerFootStepAudio>());
		MeleePlayer melee = m.Player.gameObject.AddComponent<MeleePlayer>();
		AttackDef meleeAttack = ScriptableObject.CreateInstance<AttackDef>();
		meleeAttack.Type = AttackType.Melee;
		meleeAttack.PlayerSlot = ItemSlot.Weapon_Melee;
		meleeAttack.PlayerDamageScale = 1.5f;
		EngineHost.Set(melee, "m_meleeAttack", meleeAttack);
		EngineHost.Set(m.Player, "m_meleePlayer", melee);
		AttackDef ammo = ScriptableObject.CreateInstance<AttackDef>();
		ammo.Type = AttackType.Missile;
		ammo.PlayerSlot = ItemSlot.Weapon_Carapace;
		EngineHost.Set(Under<PlayerCarapaceMissiles>("Carapace", m.Player.transform), "m_ammoDef", ammo);

		Camera main = Under<Camera>("MainCamera", root.transform);
		main.gameObject.AddComponent<OffCenterProjection>();
		CameraOffsetFromPlayer follow = Under<CameraOffsetFromPlayer>("DefaultCamera", root.transform);
		follow.m_CameraName = "DefaultCamera";
		follow.DefaultConfig = ScriptableObject.CreateInstance<CameraDefOffsetFromPlayer>();
		CameraBase gun = Under<CameraBase>("GunCamera", root.transform);
		gun.m_CameraName = "GunCamera";
		gun.transform.position = new Vector3(0, 8, -2);
		m.Cameras = Under<CameraManager>("CameraManager", root.transform);
		m.Cameras.m_MainCamera = main;
		m.Cameras.m_Cameras = new CameraBase[] { follow, gun };

		m.Hud = Under<HUD>("HUD", root.transform);
		Fields(m.Hud, "m_lockedTargetTemplate", Inactive<HUDLockedTarget>("LockedTarget", m.Hud.transform),
			"m_cutsceneWeaponsDisabledText", Inactive<RectTransform>("WeaponsDisabled", m.Hud.transform).gameObject,
			"m_outOfAmmoText", Inactive<RectTransform>("OutOfAmmo", m.Hud.transform).gameObject,
			"m_pauseButton", Under<HUDPauseButton>("PauseButton", m.Hud.transform), "m_shieldButton", new GameObject("ShieldButton"));
		m.Hud.m_MeleeTimingIndicator = Under<HUDMeleeTimingIndicator>("MeleeBar", m.Hud.transform);
		m.Hud.m_MeleeTimingIndicator.m_AllChevrons = new[] { new GameObject("ChevronTop"), new GameObject("ChevronBottom") };

		m.TutorialHud = Under<TutorialHUD>("TutorialHUD", root.transform);
		foreach (string part in new[] { "m_tapOnMeleeIndicator", "m_demoText", "m_meleeBarInteraction", "m_zoomTutorialElements", "m_largeCentralDialog" })
			EngineHost.Set(m.TutorialHud, part, new GameObject(part.Substring(2)));
		Fields(m.TutorialHud, "m_largeCentralText", Text("LargeCentralText", m.TutorialHud.transform),
			"m_zoomKnightImage", Under<RawImage>("ZoomKnight", m.TutorialHud.transform), "m_zoomKnightImagePath", "ore_40000");
		Under<TutorialBackgroundWithHole>("TutorialBackground", root.transform);

		m.Game = root.AddComponent<Game>();
		Fields(m.Game, "m_player", m.Player, "m_HUD", m.Hud, "m_cameraManager", m.Cameras, "m_tutorialHUD", m.TutorialHud);
		root.SetActive(true);
		return m;
	}

	/// <summary>A component on a new object under parent.</summary>
	public static T Under<T>(string name, Transform parent) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go.AddComponent<T>();
	}

	/// <summary>An enemy on the enemy layer with a sphere collider.</summary>
	public static AttackableObject Enemy(string name, AttackableLockType type, Vector3 position)
	{
		AttackableObject enemy = Inactive<AttackableObject>(name);
		enemy.gameObject.layer = LayerHelper.GetEnemyLayer();
		enemy.gameObject.AddComponent<SphereCollider>().radius = 1f;
		enemy.transform.position = position;
		enemy.BaseType = type;
		enemy.UnitID = name;
		enemy.Armor = Armour(1000f);
		enemy.gameObject.SetActive(true);
		return enemy;
	}

	/// <summary>
	/// The purchase helper with its dialogs: each has an OK button B that ends the purchase flow.
	/// </summary>
	public static UIPurchaseHelper PurchaseHelper()
	{
		UIPurchaseHelper helper = Inactive<UIPurchaseHelper>("[PurchaseHelper]");
		string[,] dialogs =
		{
			{ "m_Purchasing", "STRIAP_PURCHASING" }, { "m_CouldntStartPurchase", "STRIAP_COULDNT_START" },
			{ "m_CouldntConnectToStore", "STRIAP_COULDNT_CONNECT" }, { "m_NoInternet", "STRIAP_NO_INTERNET" },
			{ "m_RestoreItemFail", "STRIAP_RESTORE_FAILED" }, { "m_RestoreProcessFail", "STRIAP_RESTORE_FAILED" },
			{ "m_Restoring", "STRIAP_CONTACTINGSTORE" },
		};
		for (int i = 0; i < dialogs.GetLength(0); i++)
			EngineHost.Set(helper, dialogs[i, 0], Definition(dialogs[i, 0], "", dialogs[i, 1], "", null, "STR_OK", helper.DoEndOfPurchaseFlow));
		helper.gameObject.SetActive(true);
		return helper;
	}

	/// <summary>A shop panel of type T with its name, price, sale and timer texts and its image.</summary>
	public static T ShopPanel<T>(string name, Transform parent = null) where T : UIShopPanel
	{
		T panel = Inactive<T>(name, parent);
		foreach (string field in new[] { "m_nameText", "m_priceText", "m_saleTitleText", "m_saleSavingText", "m_preSalePriceText", "m_saleTimer", "m_percentageText" })
			EngineHost.Set(panel, field, Text(field.Substring(2), panel.transform));
		Fields(panel, "m_percentageStringID", "STR_SHOP_PERCENTAGE_MORE", "m_saleObjects", new[] { Under<Transform>("SaleBadge", panel.transform).gameObject },
			"m_image", Under<RawImage>("Image", panel.transform));
		panel.gameObject.SetActive(true);
		return panel;
	}

	/// <summary>Sets each named field to a styled text under the component.</summary>
	public static T Texts<T>(T component, params string[] fields) where T : Component
	{
		foreach (string field in fields)
			EngineHost.Set(component, field, Text(field, component.transform));
		return component;
	}

	/// <summary>Sets each named field of the target to the value after its name.</summary>
	static void Fields(object target, params object[] fields)
	{
		for (int i = 0; i < fields.Length; i += 2)
			EngineHost.Set(target, (string)fields[i], fields[i + 1]);
	}

	/// <summary>
	/// The front end: FrontEnd, the supply-drop and salvage screens, the dev menu (the first
	/// screen), the dev missions and name entry screens, "Home" with its popup manager and special
	/// offer, and the shop screens.
	/// </summary>
	public static PTUIScreenManager FrontEnd(params PTUIScreen[] more)
	{
		FrontEnd frontEnd = Under<FrontEnd>("[FrontEnd]", null);
		EngineHost.Set(frontEnd, "m_supplyRun", SupplyRun(frontEnd.transform));
		UIIcons icons = Under<UIIcons>("[UIIcons]", null);
		foreach (string field in new[] { "m_wargearIconsSmall", "m_wargearIconBackgroundsSmall" })
			EngineHost.Set(icons, field, System.Array.ConvertAll(System.Enum.GetNames(typeof(ItemSubType)), name => new Sprite { name = field + "_" + name }));
		foreach (string debugView in new[] { "Debug_PerformanceCanvas", "Debug_MultiTouchDisplay" })
			Under<Transform>(debugView, GameObject.Find("[Global]").transform);

		UIScreen_DevMenu devMenu = Inactive<UIScreen_DevMenu>("DevMenu");
		Texts(devMenu, "m_lockToggleText", "m_autoLoadoutButtonText", "m_wargearCheatsButtonText", "m_interventionsButtonText", "m_qualityButton",
			"m_resolutionButton", "m_bloomButton", "m_lutButton", "m_fakeMissionsButtonText", "m_languageText", "m_hideHUDButtonText", "m_showFPSButtonText",
			"m_unlockXMissionsText", "m_showTouchesButtonText", "m_showGameplaySafezoneText", "m_meleeDebugButtonText",
			"m_togglePatrolUnitDespawnDebugButtonText", "m_toggleAdDebugText", "m_abTestOutput", "m_iapSaleOutput");
		foreach (string button in new[] { "m_incrFakeCampaignMedalBtn", "m_incrFakePatrolMedalBtn" })
			EngineHost.Set(devMenu, button, Under<PTUIScreenButton>(button, devMenu.transform));
		Fields(devMenu, "m_debugAdvertsDialogDef", Definition("DebugAdverts", "", "", "STR_CONTINUE", Application.Quit),
			"m_localNotificationDialogDef", Definition("LocalNotification", "", "", "STR_OK", null));

		UIScreen_DevMissions devMissions = Inactive<UIScreen_DevMissions>("DevMissions");
		devMissions.m_LevelListEntryTemplate = Texts(Under<LevelListEntry>("LevelEntry", Under<RectTransform>("LevelList", devMissions.transform)), "m_nameText");

		UIScreen_EnterName enterName = Inactive<UIScreen_EnterName>("EnterName");
		foreach (string part in new[] { "m_hiddenElements", "m_buttonsFirstTime", "m_buttonsRename" })
			EngineHost.Set(enterName, part, Under<RectTransform>(part.Substring(2), enterName.transform).gameObject);
		Under<KnightNameInput>("NameInput", enterName.transform);

		UIFrontEndScreen home = Inactive<UIFrontEndScreen>("Home");
		SpecialOffer(home.transform);
		EngineHost.Set(home.gameObject.AddComponent<FrontEndPopupManager>(), "m_newVersionAvailableDialogDef", Definition("NewVersion", "STR_NEW_VERSION_TITLE", "STR_NEW_VERSION_MESSAGE", "STR_OK", null));

		UIScreen_OpenSalvage openSalvage = Inactive<UIScreen_OpenSalvage>("OpenSalvage");
		Button("Back", openSalvage.transform, out _).onClick.AddListener(openSalvage.Leave);

		List<PTUIScreen> screens = new List<PTUIScreen> { devMenu, devMissions, enterName, home, Inactive<UIFrontEndScreen>("SupplyDrops"), openSalvage, SupplyRunScreen(), Equipment() };
		screens.AddRange(ShopScreens());
		screens.AddRange(more);
		return Screens(screens.ToArray());
	}

	/// <summary>
	/// The supply run's scene object: its six rewards and three dropsites (hidden), and its
	/// scanner beside it.
	/// </summary>
	static SupplyRun SupplyRun(Transform frontEnd)
	{
		SupplyRun run = Inactive<SupplyRun>("SupplyRun");
		EngineHost.Set(run, "m_rewardDefs", new[]
		{
			new SupplyRunRewardDef { m_currency = ECurrencyType.Soft, m_amount = 1000 },
			new SupplyRunRewardDef { m_currency = ECurrencyType.Soft, m_amount = 5000 },
			new SupplyRunRewardDef { m_type = SupplyRunRewardDef.ERewardType.Item, m_itemNames = new List<string> { "Gatling_Cannon", "Thermal_Cannon" }, m_itemLevel = 5 },
			new SupplyRunRewardDef { m_type = SupplyRunRewardDef.ERewardType.Item, m_itemNames = new List<string> { "Thermal_Cannon", "Gatling_Cannon" }, m_itemLevel = 8 },
			new SupplyRunRewardDef { m_currency = ECurrencyType.Hard, m_amount = 25 },
			new SupplyRunRewardDef { m_type = SupplyRunRewardDef.ERewardType.Crate, m_amount = 1 },
		});
		SupplyRunScaner scaner = Under<SupplyRunScaner>("Scanner", frontEnd);
		scaner.gameObject.SetActive(false);
		EngineHost.Set(run, "m_scaner", scaner);
		for (int i = 0; i < 3; i++)
			Under<Transform>("DA_Droppod_Decorative", Under<Transform>("Launch_POD", EngineHost.Set(Under<SupplyRunDropsite>("Dropsite" + i, run.transform), "m_id", i).transform));
		return run;
	}

	/// <summary>The supply run ("salvage") screen with its buttons, six reward slots and map.</summary>
	static UIScreen_SupplyRun SupplyRunScreen()
	{
		UIScreen_SupplyRun screen = Inactive<UIScreen_SupplyRun>("SupplyRun");
		EngineHost.Set(screen, "UsesCurrencyBar", true);
		Transform t = screen.transform;
		foreach (string button in new[] { "m_backButton", "m_freeButton", "m_videoAdButton", "m_buyButton" })
			EngineHost.Set(screen, button, Under<UINavButton>(button.Substring(2), t));
		EngineHost.Set(screen, "m_timer", Texts(Under<UINavButtonTimer>("timer", t), "m_timeText"));
		foreach (string panel in new[] { "m_rewardsPanel", "m_subtitlePanel", "m_devButton" })
			EngineHost.Set(screen, panel, Under<RectTransform>(panel.Substring(2), t).gameObject);
		Texts(screen, "m_noRewardsText", "m_costText");
		UISupplyRunReward[] rewards = new UISupplyRunReward[6];
		for (int i = 0; i < rewards.Length; i++)
		{
			rewards[i] = Under<UISupplyRunReward>("Reward" + i, t);
			EngineHost.Set(rewards[i], "m_rewardView", Texts(Under<UIRewardView>("View", rewards[i].transform), "m_descriptionText"));
			Texts(rewards[i], "m_chanceText");
		}
		EngineHost.Set(screen, "m_rewards", rewards);
		UISupplyRunLocatorManager map = Under<UISupplyRunLocatorManager>("Map", t);
		for (int i = 0; i < 3; i++)
			Texts(EngineHost.Set(Under<UISupplyRunLocator>("Locator" + i, map.transform), "m_id", i), "m_titleText");
		EngineHost.Set(screen, "m_map", map.gameObject);
		return screen;
	}

	static T Rect<T>(string name, Transform parent, float width, float height) where T : Component
	{
		RectTransform rect = Under<RectTransform>(name, parent);
		rect.sizeDelta = new Vector2(width, height);
		return rect.GetComponent<T>() ?? rect.gameObject.AddComponent<T>();
	}

	/// <summary>
	/// The equipment screen: the knight (a drop receiver, left of the list), the dragged item, the
	/// scrapper, and the item list (400 x 300 at the centre, dragged out by its left edge) with its
	/// entry and sub-heading templates in a content laid out from the top.
	/// </summary>
	static UIScreen_Equipment Equipment()
	{
		UIScreen_Equipment screen = Inactive<UIScreen_Equipment>("Equipment");
		Transform t = screen.transform;
		Texts(screen, "m_selectedItemText");
		Rect<PTUIDragReceiver>("Knight", t, 200, 400).transform.localPosition = new Vector3(-500, 0, 0);
		DraggableInventoryItem dragged = Rect<DraggableInventoryItem>("DraggedItem", t, 100, 100);
		foreach (string image in new[] { "m_border", "m_iconBackground", "m_icon" })
			EngineHost.Set(dragged, image, Under<Image>(image, dragged.transform));
		Texts(dragged, "m_gearScoreLabel");
		dragged.gameObject.SetActive(false);

		InventoryItemList list = Rect<InventoryItemList>("List", Rect<RectTransform>("ListArea", t, 400, 300), 400, 300);
		EngineHost.Set(list, "m_itemDragDir", InventoryItemList.ItemDragDirections.LeftEdge);
		ScrollRect scroll = Rect<ScrollRect>("Scroll", list.transform, 400, 300);
		RectTransform content = Rect<RectTransform>("Content", scroll.transform, 400, 300);
		content.anchorMin = content.anchorMax = content.pivot = new Vector2(0.5f, 1f);
		content.anchoredPosition = Vector2.zero;
		content.gameObject.AddComponent<VerticalLayoutGroup>();
		scroll.content = content;
		SubHeaderListEntry header = Texts(Rect<SubHeaderListEntry>("SubHeader", content, 400, 40), "m_titleText");
		InventoryItemListEntry entry = Rect<InventoryItemListEntry>("Entry", content, 400, 100);
		Fields(entry, "m_itemList", list, "m_draggableItem", dragged, "m_mainButton", Rect<Button>("MainButton", entry.transform, 400, 100),
			"m_scrapButton", Under<Button>("ScrapButton", entry.transform), "m_icon", Under<Image>("Icon", entry.transform));
		Texts(entry, "m_nameText", "m_gearScoreText");
		foreach (string marker in new[] { "m_selectedHighlight", "m_newMarker", "m_equippedMarker", "m_betterMarker" })
			EngineHost.Set(entry, marker, Under<RectTransform>(marker, entry.transform).gameObject);
		ItemScrapper scrapper = EngineHost.Set(Under<ItemScrapper>("Scrapper", t), "m_itemList", list);
		scrapper.gameObject.SetActive(false);
		header.gameObject.AddComponent<PTPoolable>();
		entry.gameObject.AddComponent<PTPoolable>();
		Fields(list, "m_itemListParent", content.gameObject, "m_itemListEntryTemplate", entry, "m_subHeaderEntryTemplate", header,
			"m_itemScrollRect", scroll, "m_scrapper", scrapper);
		EngineHost.Set(screen, "m_itemList", list);
		return screen;
	}

	/// <summary>
	/// The cloud-save conflict dialog: the cloud and local summaries and a button taking each.
	/// </summary>
	static UIDialog_SaveConflict SaveConflict()
	{
		UIDialog_SaveConflict dialog = Inactive<UIDialog_SaveConflict>("UIDialog_SaveConflict");
		foreach (string side in new[] { "m_cloudLabels", "m_localLabels" })
		{
			Transform t = Under<RectTransform>(side.Substring(2), dialog.transform);
			UIDialog_SaveConflict.SaveInfoLabels labels = new UIDialog_SaveConflict.SaveInfoLabels();
			foreach (string field in new[] { "m_device", "m_time", "m_level", "m_hardCurrency", "m_softCurrency", "m_knightName" })
				EngineHost.Set(labels, field, Text(field.Substring(2), t));
			EngineHost.Set(dialog, side, labels);
		}
		Button("TakeCloud", dialog.transform, out _).onClick.AddListener(dialog.TakeCloudSave);
		Button("TakeLocal", dialog.transform, out _).onClick.AddListener(dialog.TakeLocalSave);
		return dialog;
	}

	/// <summary>
	/// The cloud-save manager with its two confirmation dialogs: A confirms the choice, B goes back
	/// to the conflict dialog.
	/// </summary>
	public static PTCloudSaveManager CloudSave()
	{
		PTCloudSaveManager manager = Inactive<PTCloudSaveManager>("[CloudSave]");
		Fields(manager, "m_confirmCloudDialog", Definition("ConfirmCloud", "STR_CLOUD_SAVE_TITLE", "STR_CLOUD_SAVE_CONFIRM_CLOUD", "STR_OK", manager.OnConfirmCloud, "STR_CANCEL", manager.OnCancelChoice),
			"m_confirmLocalDialog", Definition("ConfirmLocal", "STR_CLOUD_SAVE_TITLE", "STR_CLOUD_SAVE_CONFIRM_LOCAL", "STR_OK", manager.OnConfirmLocal, "STR_CANCEL", manager.OnCancelChoice));
		manager.gameObject.SetActive(true);
		return manager;
	}

	/// <summary>The pack details dialog with its pack panel and purchase button.</summary>
	static UIDialog_ShopPackDetails ShopPackDetails()
	{
		UIDialog_ShopPackDetails details = Inactive<UIDialog_ShopPackDetails>("UIDialog_ShopPackDetails");
		EngineHost.Set(details, "m_packPanel", ShopPanel<UIShopPackPanel>("PackPanel", details.transform));
		Button("Purchase", details.transform, out _).onClick.AddListener(details.Purchase);
		return details;
	}

	/// <summary>The dev menu's patrol seed test dialog with its close button.</summary>
	static UIDialog_DEVSeededPatrolTest PatrolSeedTest()
	{
		UIDialog_DEVSeededPatrolTest dialog = Inactive<UIDialog_DEVSeededPatrolTest>("UIDialog_DEVSeededPatrolTest");
		Button("Close", dialog.transform, out _).onClick.AddListener(dialog.Close);
		return dialog;
	}

	/// <summary>
	/// The shop screens, all using the currency bar: "Shop" and "ShopPackDetails" list the packs of
	/// the shop's filter from their (hidden) pack and currency panel templates; "ThemedSale" shows a
	/// themed sale of one pack.
	/// </summary>
	static PTUIScreen[] ShopScreens()
	{
		List<UIScreen> screens = new List<UIScreen>();
		foreach (string name in new[] { "Shop", "ShopPackDetails" })
		{
			UIScreen_ShopPackDetails shop = Inactive<UIScreen_ShopPackDetails>(name);
			Transform list = Under<RectTransform>("List", shop.transform);
			UIShopPanel pack = ShopPanel<UIShopPackPanel>("PackPanel", list), currency = ShopPanel<UIShopCurrencyPanel>("CurrencyPanel", list);
			pack.gameObject.SetActive(false);
			currency.gameObject.SetActive(false);
			Fields(shop, "m_packPanelTemplate", pack, "m_currencyPanelTemplate", currency);
			screens.Add(shop);
		}
		UIScreen_ThemedSale sale = Inactive<UIScreen_ThemedSale>("ThemedSale");
		Texts(sale, "m_saleTitleText", "m_saleTimerText", "m_saleSavingText");
		EngineHost.Set(sale, "m_itemPanels", new List<UIShopPanel> { ShopPanel<UIShopCurrencyPanel>("SalePanel", sale.transform) });
		screens.Add(sale);
		foreach (UIScreen screen in screens)
			EngineHost.Set(screen, "UsesCurrencyBar", true);
		return screens.ToArray();
	}

	/// <summary>
	/// Home's special offer: its deal, currency, themed sale and supply-drop panels, title, sparkles
	/// (six of each currency) and ad buttons.
	/// </summary>
	static UISpecialOfferPanel SpecialOffer(Transform home)
	{
		UISpecialOfferPanel offer = Inactive<UISpecialOfferPanel>("SpecialOffer", home);
		Transform t = offer.transform;
		Fields(offer, "m_valuePackPanel", ShopPanel<UIShopPackPanel>("DealPanel", t), "m_currencyPackPanel", ShopPanel<UIShopCurrencyPanel>("CurrencyPanel", t));
		UIThemedSalePanel themedSale = Texts(Under<UIThemedSalePanel>("ThemedSalePanel", t), "m_savingText", "m_timerText");
		Button("ViewSale", themedSale.transform, out _).onClick.AddListener(themedSale.ViewSale);
		Fields(offer, "m_themedSalePanel", themedSale, "m_supplyDropsPanel", Under<RectTransform>("SupplyDropsPanel", t).gameObject);
		Texts(offer, "m_title");
		foreach (string sparkles in new[] { "m_softCurrencySparkles", "m_hardCurrencySparkles" })
			EngineHost.Set(offer, sparkles, System.Array.ConvertAll(new int[6], i => Under<RectTransform>(sparkles.Substring(2), t).gameObject));
		foreach (string button in new[] { "m_videoAdButton", "m_offerwallAdButton" })
			EngineHost.Set(offer, button, Texts(Under<UIAdButton>(button.Substring(2), t), "m_label"));
		offer.gameObject.SetActive(true);
		return offer;
	}
}
