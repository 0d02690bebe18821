/*
 * Checks tutorial behaviour by building each tutorial in code: a tutorial component gets child
 * stage objects, Show is called, the engine is stepped frame by frame through EngineHost, and the
 * tests then check game data, the save file, the HUD, time scale and the Unity log. The
 * constructor runs once per test, as xUnit makes a new instance for each test. It starts audio,
 * boots, builds a mission and routes every log message into m_log, where the analytics and abort
 * lines are looked up. MeleeRun and TapAt drive the melee tutorial through its pause and bar taps,
 * and Press fakes a held pressure touch. WeaponTutorialScreenTests wires a weapon tutorial screen
 * by field name and follows its crosshair and background hole.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : TestScene
{
	/// <summary>
	/// Player, HUD, tutorial HUD and game parts of the mission built for this test, used by the
	/// control and melee tests.
	/// </summary>
	readonly Scene.MissionParts m_mission;
	/// <summary>
	/// Message texts in arrival order; tests use Contains, so a line logged earlier in the same
	/// test still matches later.
	/// </summary>
	readonly List<string> m_log = new List<string>();

	/// <summary>
	/// Audio comes before Boot, and the mission is built only after Boot, the same order
	/// WeaponTutorialScreenTests follows.
	/// </summary>
	public TutorialTests()
	{
		Scene.Audio();
		Boot();
		m_mission = Scene.Mission();
		// Only the message text is kept; stack trace and log type are dropped.
		Application.logMessageReceived += (text, stack, type) => m_log.Add(text);
	}

	/// <summary>A tutorial object named name holding the stages in order, with their fields set.</summary>
	static T Tutorial<T>(string name, params PTTutorialStage[] stages) where T : PTTutorial
	{
		// Stages are parented before Show. SetParent with false keeps each stage's local transform
		// values.
		T tutorial = Scene.Inactive<T>(name);
		foreach (PTTutorialStage stage in stages)
			stage.transform.SetParent(tutorial.transform, false);
		return tutorial;
	}

	/// <summary>
	/// fields alternate name and value, e.g. ("m_timeScale", 0.5f) sets m_timeScale to 0.5 on the
	/// new stage; an odd count makes fields[i + 1] throw IndexOutOfRangeException, and a non-string
	/// name throws InvalidCastException.
	/// </summary>
	static T Stage<T>(params object[] fields) where T : PTTutorialStage
	{
		// The stage object is named after its type, e.g. "BaseTutorial_Wait".
		T stage = new GameObject(typeof(T).Name).AddComponent<T>();
		for (int i = 0; i < fields.Length; i += 2)
			EngineHost.Set(stage, (string)fields[i], fields[i + 1]);
		return stage;
	}

	[Fact]
	public void ShowCountsGateTheTutorialAndAreSaved()
	{
		FB_BaseTutorial tutorial = Tutorial<FB_BaseTutorial>("MeleeTutorial_FD01",
			Stage<BaseTutorial_CheckIfNeedToStartTutorial>("m_tutorialName", "MeleeTutorial_FD01"),
			Stage<BaseTutorial_IncrementTutorialShowCount>("MeleeTutorial_RS01A", true));
		// The check stage reads the tutorial's show counts and the increment stage raises one;
		// three 0.1 s frames let both stages run and the tutorial complete.
		tutorial.Show();
		EngineHost.Frames(3, 0.1f);
		Assert.Contains("Analytics event: tutorialCompleted tutorialName=MeleeTutorial_FD01", m_log);
		Assert.Equal(1, GameData.GetInstance().GetTutorials().MeleeTutorial_SecondBaseHitShowCount);
		// The count must also reach the save file, as a tab-separated key and value line.
		Assert.Contains("Tutorials.MeleeTutorial_SecondBaseHitShowCount\t1", File.ReadAllText(SavePath));

		// With the first-hit count at 1 the check stage is expected to abort within one frame. The
		// second-hit count staying at 1 shows the increment stage did not run again.
		GameData.GetInstance().GetTutorials().MeleeTutorial_BaseHitShowCount = 1;
		tutorial.Show();
		EngineHost.Frame(0.1f);
		Assert.False(tutorial.IsRunning());
		Assert.Contains("Analytics event: tutorialAborted tutorialName=MeleeTutorial_FD01 reason=", m_log);
		Assert.Equal(1, GameData.GetInstance().GetTutorials().MeleeTutorial_SecondBaseHitShowCount);
	}

	[Fact]
	public void StagesFindTheirTargetsAndTheShotShell()
	{
		// The gunner is set up while inactive and switched on only once its weapon and projectile
		// prefab are in place.
		AttackableSmallHumanoid gunner = Scene.Inactive<AttackableSmallHumanoid>("Gunner");
		gunner.SecondaryWeapon = gunner.gameObject.AddComponent<NPCWeapon>();
		EngineHost.Set(gunner.SecondaryWeapon, "m_projectilePrefab", EngineHost.NewPrefab("Shell").AddComponent<Projectile>());
		gunner.gameObject.SetActive(true);
		ArtilleryShellTutorial shells = Tutorial<ArtilleryShellTutorial>("Shells", Stage<GrenadeTutorial_FindProjectile>());
		shells.AttackableObject = gunner;
		shells.Show();
		EngineHost.Frames(2, 0.1f);
		// Nothing has been fired yet, so the find stage is still waiting after two frames.
		Assert.Null(shells.Projectile);
		Projectile shot = gunner.SecondaryWeapon.Fire();
		EngineHost.Frame(0.1f);
		// One frame after Fire, the stage has picked up that exact projectile and the tutorial has
		// finished.
		Assert.Same(shot, shells.Projectile);
		Assert.False(shells.IsRunning());
	}

	[Fact]
	public void ControlStagesSwitchInputsTimeAndTheHud()
	{
		// Threat-indicator taps start enabled so that switching them off can be seen.
		m_mission.Player.SetThreatIndicatorTapEnabled(true);
		FB_BaseTutorial tutorial = Tutorial<FB_BaseTutorial>("Controls",
			Stage<BaseTutorial_DisableWeaponAndShieldInput>(),
			Stage<BaseTutorial_ToggleThreatIndicatorInteraction>("m_enabled", false),
			Stage<BaseTutorial_TogglePauseBtn>("toggle", false),
			Stage<BaseTutorial_ToggleLargeCentralInfoBox>("StringID", "STR_OK"),
			Stage<BaseTutorial_SetTimeScale>("m_timeScale", 0.5f),
			Stage<BaseTutorial_Wait>("fTimeToWait", 1.0f),
			Stage<BaseTutorial_RestoreWeaponAndShieldInput>());
		// The crosshair is shown before Show, so its later hiding comes from the tutorial's input
		// stages.
		m_mission.Hud.SetCrosshairState(HUD.ECrosshairType.Default, true, Vector3.zero, 0, 0, 0, false);
		tutorial.Show();
		// Two frames are enough for the input stage: carapace weapon flag cleared, shield button
		// removed, crosshair hidden.
		EngineHost.Frames(2, 0.1f);
		Assert.False(GameFeatures.GetInstance().GetGameFeaturesData().CarapaceWeapon);
		Assert.False(GameObject.Find("ShieldButton") != null);
		Assert.False(m_mission.Hud.IsCrosshairVisible());
		// Four more frames run the remaining setup stages; "OK" is the text the test expects for
		// STR_OK, and the scale is the 0.5 set by the time-scale stage.
		EngineHost.Frames(4, 0.1f);
		Assert.False(m_mission.Player.IsThreatIndicatorTapEnabled());
		Assert.Null(GameObject.Find("PauseButton"));
		Assert.Equal("OK", Label(m_mission.TutorialHud, "LargeCentralText"));
		Assert.Equal(0.5f, Time.timeScale);

		// Thirty 0.1 s frames while paused are 3 s, yet the 1 s wait stage has not finished.
		m_mission.Game.SetPaused(true);
		EngineHost.Frames(30, 0.1f);
		Assert.True(tutorial.IsRunning());
		m_mission.Game.SetPaused(false);
		// The scale is put back to 0.5 after unpausing; 25 more frames then let the wait finish
		// and the restore stage bring back the carapace weapon and shield button.
		Time.timeScale = 0.5f;
		EngineHost.Frames(25, 0.1f);
		Assert.False(tutorial.IsRunning());
		Assert.True(GameFeatures.GetInstance().GetGameFeaturesData().CarapaceWeapon);
		Assert.NotNull(GameObject.Find("ShieldButton"));

		// No unit has ID "NONE", so the find stage cannot succeed. After four frames the test
		// expects the basic weapon to stay unavailable while time scale is back at 1 and the large
		// central dialog is gone.
		FB_BaseTutorial hiding = Tutorial<FB_BaseTutorial>("Hiding", Stage<BaseTutorial_ToggleLargeCentralInfoBox>("StringID", "STR_OK"), Stage<BaseTutorial_SetTimeScale>("m_timeScale", 0.2f), Stage<BaseTutorial_ToggleWeaponAndShielAvailability>("m_available", false), Stage<BaseTutorial_FindAttackableObject>("UnitID", "NONE"));
		hiding.Show();
		EngineHost.Frames(4, 0.1f);
		Assert.False(GameFeatures.GetInstance().GetGameFeaturesData().BasicWeapon);
		Assert.Equal(1.0f, Time.timeScale);
		Assert.Null(GameObject.Find("largeCentralDialog"));
	}

	/// <summary>
	/// Runs a fresh melee tutorial through its opening: find the unit, find its indicator, check it
	/// is alive, show the bar, then tap twice. It returns the tutorial still running, ready for bar
	/// taps. The unit ID is name + "BRUTE", e.g. "MeleeBRUTE", so each call's find stage matches
	/// only its own brute.
	/// </summary>
	MeleeTutorial MeleeRun(string name)
	{
		AttackableLargeEnemy brute = Scene.Inactive<AttackableLargeEnemy>(name + "Brute");
		HUDThreatIndicator indicator = Scene.Inactive<HUDThreatIndicator>("Threat");
		// Indicator and brute are linked both ways before activation, so the melee-indicator stage
		// can reach one from the other.
		EngineHost.Set(indicator, "m_owner", brute);
		EngineHost.Set(brute, "m_meleeIndicator", indicator);
		// 1000 armour keeps the brute alive through the opening steps. The two bar taps in the
		// melee test are then expected to kill it.
		brute.Armor = Scene.Armour(1000f);
		brute.UnitID = name + "BRUTE";
		brute.gameObject.SetActive(true);
		MeleeTutorial tutorial = Tutorial<MeleeTutorial>(name,
			Stage<BaseTutorial_FindAttackableObject>("UnitID", name + "BRUTE"),
			Stage<MeleeTutorial_FindMeleeIndicator>(),
			Stage<BaseTutorial_CheckAttackableObjectIsAlive>(),
			Stage<MeleeTutorial_ShowMeleeBarInteraction>(),
			Stage<MeleeTutorial_MeleeTap>("m_chevronScaleAnimCurve", AnimationCurve.Linear(0, 1, 1, 2)),
			Stage<MeleeTutorial_CheckIfUnitKilled>());
		// The indicator is tapped before Show.
		indicator.OnTapped();
		tutorial.Show();
		EngineHost.Frames(4, 0.1f);
		Assert.Same(indicator, tutorial.ThreatIndicator);
		// After four frames time is stopped and the melee player is in its tutorial pause, waiting
		// for a tap.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(m_mission.Player.GetMeleePlayer().MeleeTutorialPause);
		m_mission.Player.OnTap();
		// Twenty-five frames pass between the two player taps; after the second, time runs at full
		// speed again.
		EngineHost.Frames(25, 0.1f);
		m_mission.Player.OnTap();
		EngineHost.Frames(2, 0.1f);
		Assert.Equal(1f, Time.timeScale);
		return tutorial;
	}

	/// <summary>
	/// Steps 0.05 s frames until the melee bar reaches at least barPosition, then sends one Began
	/// touch for exactly one frame. Clearing the touch list afterwards keeps it from counting as a
	/// second tap.
	/// </summary>
	void TapAt(float barPosition)
	{
		MeleePlayer melee = m_mission.Player.GetMeleePlayer();
		while (melee.GetBarPosition() < barPosition)
			EngineHost.Frame(0.05f);
		EngineHost.Touches.Add(new Touch { phase = TouchPhase.Began });
		EngineHost.Frame(0.05f);
		EngineHost.Touches.Clear();
	}

	[Fact]
	public void MeleeTutorialRunsToTheKillAndFailsOnRepeatedMisses()
	{
		MeleeTutorial tutorial = MeleeRun("Melee");
		// Two taps at 0.7 of the bar kill the brute and complete the tutorial; the bar hint count
		// goes to 1.
		TapAt(0.7f);
		EngineHost.Frames(2, 0.05f);
		TapAt(0.7f);
		EngineHost.Frames(2, 0.05f);
		Assert.False(tutorial.IsRunning());
		Assert.True(tutorial.AttackableObject.IsDead());
		Assert.Equal(1, GameData.GetInstance().GetTutorials().MeleeTutorial_MeleeBarInteractionHintShowCount);
		Assert.Contains("Analytics event: tutorialCompleted tutorialName=Melee", m_log);

		// The second run hits once and then taps twice at 0.1. The tutorial is expected to abort,
		// and the hint count stays at 1.
		MeleeTutorial again = MeleeRun("Again");
		TapAt(0.7f);
		EngineHost.Frames(2, 0.05f);
		TapAt(0.1f);
		TapAt(0.1f);
		EngineHost.Frames(2, 0.05f);
		Assert.False(again.IsRunning());
		Assert.Contains("Analytics event: tutorialAborted tutorialName=Again reason=", m_log);
		Assert.Equal(1, GameData.GetInstance().GetTutorials().MeleeTutorial_MeleeBarInteractionHintShowCount);
	}

	/// <summary>
	/// Unlike TapAt, this touch stays in the list across frames until the next Press or Clear.
	/// Pressure is a fraction of a maximum of 1.
	/// </summary>
	static void Press(float pressure)
	{
		EngineHost.Touches.Clear();
		EngineHost.Touches.Add(new Touch { phase = TouchPhase.Stationary, pressure = pressure, maximumPossiblePressure = 1f });
	}

	[Fact]
	public void ZoomWaitsForAHardPressOrAHeldMediumOneAndAbortsWithoutPressure()
	{
		// Pressure support is switched on here and stays on until the "lost" case turns it off.
		EngineHost.TouchPressureSupported = true;
		ForceTouchTutorial hard = Tutorial<ForceTouchTutorial>("ZoomHard", Stage<ZoomTutorial_TogglePlayerZoomAbility>("toggle", true), Stage<ZoomTutorial_WaitForZoom>());
		hard.Show();
		EngineHost.Frames(3, 0.1f);
		Assert.True(hard.IsRunning());
		// A pressure of 0.8 ends the zoom wait within one frame and records the 3D-touch zoom as
		// seen.
		Press(0.8f);
		EngineHost.Frame(0.1f);
		Assert.False(hard.IsRunning());
		Assert.True(GameData.GetInstance().GetSettings().SeenTutorial_Zoom_3DTouch);

		ForceTouchTutorial held = Tutorial<ForceTouchTutorial>("ZoomHeld", Stage<ZoomTutorial_WaitForZoom>());
		EngineHost.Set(held, "m_abortIfPressureControlsUnavailable", true);
		// The medium 0.4 press is held from before Show, then dips to 0.1 for one frame.
		Press(0.4f);
		held.Show();
		EngineHost.Frames(5, 0.1f);
		Press(0.1f);
		EngineHost.Frame(0.1f);
		Press(0.4f);
		EngineHost.Frames(10, 0.1f);
		// After the press returns, the tutorial is still running 10 frames later (1.0 s) and has
		// ended by 12 frames (1.2 s).
		Assert.True(held.IsRunning());
		EngineHost.Frames(2, 0.1f);
		Assert.False(held.IsRunning());

		ForceTouchTutorial lost = Tutorial<ForceTouchTutorial>("ZoomLost", Stage<ZoomTutorial_WaitForZoom>());
		EngineHost.Set(lost, "m_abortIfPressureControlsUnavailable", true);
		EngineHost.Touches.Clear();
		lost.Show();
		EngineHost.Frame(0.1f);
		// Support is lost while the tutorial runs; with the abort flag set, the next frame aborts
		// it and logs its name.
		EngineHost.TouchPressureSupported = false;
		EngineHost.Frame(0.1f);
		Assert.False(lost.IsRunning());
		Assert.Contains("Tutorial aborted: ZoomLost", m_log);

		ForceTouchTutorial skipped = Tutorial<ForceTouchTutorial>("ZoomSkipped", Stage<ZoomTutorial_WaitForZoom>());
		EngineHost.Set(skipped, "m_skipIfPressureDetectionInactive", true);
		// Pressure support is still off from the previous case, so with the skip flag set Show
		// completes at once, without any frame being stepped.
		skipped.Show();
		Assert.False(skipped.IsRunning());
		Assert.Contains("Analytics event: tutorialCompleted tutorialName=ZoomSkipped", m_log);
	}
}

/// <summary>
/// Builds a weapon tutorial screen with fingers, info texts, hand, crosshair, animation and ripple
/// parts. It enters the screen, then calls its crosshair and hole methods one by one and checks the
/// result of each.
/// </summary>
public class WeaponTutorialScreenTests : TestScene
{
	[Fact]
	public void EnterShowsFingersTextAndHoleAndTheCrosshairFollowsTheCalls()
	{
		Scene.Audio();
		// The currency bar object is created before Boot.
		new GameObject("[CurrencyBar]").AddComponent<UICurrencyBar>();
		Boot();
		Scene.Mission();
		UIScreen_Tutorial_Weapon screen = Scene.Inactive<UIScreen_Tutorial_Weapon>("TutorialWeapon");
		Transform t = screen.transform;
		GameObject fingers = new GameObject("Fingers"), frame = new GameObject("InfoFrame");
		GameObject[] infoTexts = { new GameObject("Info0"), new GameObject("Info1") };
		RectTransform hand = Scene.Under<RectTransform>("Hand", t);
		RectTransform crosshair = Scene.Under<RectTransform>("Crosshair", hand);
		Image[] bits = { Scene.Under<Image>("Bit0", crosshair), Scene.Under<Image>("Bit1", crosshair) };
		RectTransform text = Scene.Under<RectTransform>("Text", t);
		PTUIKeepOnScreen keep = text.gameObject.AddComponent<PTUIKeepOnScreen>();
		EngineHost.Set(keep, "m_UiElement", text);
		EngineHost.Set(keep, "m_parentFullScreenPanel", Scene.Under<RectTransform>("Panel", t));
		Animation anim = Scene.Under<Animation>("Anim", t);
		// Alternating field names and values, applied in pairs as in Stage.
		object[] fields =
		{
			"m_fingers", fingers, "m_infoTextsFrame", frame, "m_infoTexts", infoTexts, "m_CrosshairRectTransform", crosshair,
			"m_aCrossHairImageBits", bits, "m_WeaponKnightImage", Scene.Under<RawImage>("Knight", t), "m_weaponKnightImagePath", "gold_250",
			"TutorialNodeHandTransform", hand, "TutorialNodeTextTransform", text, "m_AnimationActive", true, "m_Anim", anim,
			"m_AnimClip", new AnimationClip(), "m_AnimName", "Swipe", "m_RippleAnims", new[] { Scene.Under<ParticleSystem>("Ripple", t) },
		};
		for (int i = 0; i < fields.Length; i += 2)
			EngineHost.Set(screen, (string)fields[i], fields[i + 1]);
		// Home and the tutorial screen are registered together. One frame is stepped before
		// entering the screen.
		Scene.Screens(Scene.Inactive<UIScreen>("Home"), screen);
		EngineHost.Frame(0.1f);

		Activate("TutorialWeapon");
		// On entry only the first of the two info texts is shown. The knight image gets a texture
		// from its path.
		Assert.True(fingers.activeSelf && frame.activeSelf && infoTexts[0].activeSelf && !infoTexts[1].activeSelf);
		Assert.NotNull(t.Find("Knight").GetComponent<RawImage>().texture);
		Assert.True(anim.isPlaying);
		EngineHost.Frames(3, 0.1f);
		// Three 0.1 s frames move the Swipe clip to 0.3 s.
		Assert.Equal(0.3f, anim["Swipe"].time, 3);
		CanvasGroup background = TutorialBackgroundWithHole.GetInstance().GetComponent<CanvasGroup>();
		Assert.Equal(1f, background.alpha);

		screen.SetTargetScreenPos(new Vector2(960, 270), ETutorialBackgroundHoleScale.Small);
		// The expected hole position equals the target divided by 1920 by 1080: 960/1920 = 0.5 and
		// 270/1080 = 0.25.
		Assert.Equal(new Vector2(0.5f, 0.25f), TutorialBackgroundWithHole.GetInstance().GetHolePos());
		screen.SetCrossHairPosition(new Vector2(1000, 300));
		// (40, 30) is the offset of (1000, 300) from the (960, 270) target set just before.
		Assert.Equal(new Vector3(40, 30, 0), crosshair.localPosition);
		screen.SetCrossHairColor(ECrossHairColor.Grey);
		Assert.Equal(Color.gray, bits[1].color);
		screen.ResetCrosshairPosition();
		// Reset puts the crosshair back at its origin and turns its bits red.
		Assert.Equal(Color.red, bits[0].color);
		Assert.Equal(Vector3.zero, crosshair.localPosition);
		screen.ShowInfoText(5);
		Assert.False(frame.activeSelf);
		screen.HideFingers();
		Assert.False(fingers.activeSelf);

		Activate("Home");
		EngineHost.Frames(5, 0.1f);
		// Leaving for Home hides the hole background within five frames.
		Assert.False(background.gameObject.activeSelf);
	}
}
