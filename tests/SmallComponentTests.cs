using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SmallComponentTests : TestScene
{
	[Fact]
	public void CameraShakeOffsetDecaysToZero()
	{
		// A fixed seed makes the random shake offsets repeat, so the range checks below give the
		// same result on every run.
		Random.InitState(7);
		CameraShake shake = new CameraShake();
		shake.TriggerBigShake();
		shake.Process(0.1f);
		Assert.InRange(shake.GetPositionOffset().magnitude, 0.0001f, 1f);
		// Eleven steps of 0.1 s (1.1 s in total) are expected to let the big shake die out
		// completely, leaving an exact zero offset.
		for (int i = 0; i < 10; i++)
			shake.Process(0.1f);
		Assert.Equal(Vector3.zero, shake.GetPositionOffset());

		// After a 0.1 s step the offset must be non-zero but no larger than 0.8, and after 0.3 s
		// in all it must be back to zero.
		shake.TriggerCustomShake(2f, 0.4f);
		shake.Process(0.1f);
		Assert.InRange(shake.GetPositionOffset().magnitude, 0.0001f, 0.8f);
		shake.Process(0.1f);
		shake.Process(0.1f);
		Assert.Equal(Vector3.zero, shake.GetPositionOffset());
	}

	[Fact]
	public void DailyRewardsWrapAroundTheList()
	{
		List<PTDailyRewardsList.DailyRewardInfo> days = new List<PTDailyRewardsList.DailyRewardInfo>();
		for (int i = 1; i <= 7; i++)
			days.Add(new PTDailyRewardsList.DailyRewardInfo { RewardID = "R" + i, VIPRewardID = "V" + i });
		PTDailyRewardsList list = new PTDailyRewardsList(days);

		// Day numbers are 1-based: day 2 gives the second entry, and day 0 gives null.
		Assert.Equal("R2", list.GetTodaysReward(2).RewardID);
		Assert.Equal("V2", list.GetTodaysVIPReward(2));
		// Arguments are (count, day). The three days before day 2 are day 1, then day 0 wrapping
		// to 7, then -1 wrapping to 6, returned oldest first and excluding today.
		Assert.Equal(new[] { "R6", "R7", "R1" }, list.GetPastRewards(3, 2).ConvertAll(r => r.RewardID).ToArray());
		// Two days after day 7 are days 8 and 9, which wrap to entries 1 and 2.
		Assert.Equal(new[] { "R1", "R2" }, list.GetFutureRewards(2, 7).ConvertAll(r => r.RewardID).ToArray());
		Assert.Null(list.GetTodaysReward(0));
		Assert.Empty(list.GetFutureRewards(0, 3));
	}

	[Fact]
	public void ConnectivityFlagFollowsReachabilityOncePerSecond()
	{
		typeof(PTInternet).GetField("isConnected_flag", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, false);
		Assert.True(PTInternet.IsConnected());
		// The flag is expected to change only on a once-per-second check. Five frames (0.5 s)
		// leave it set, and six more (1.1 s in total) clear it.
		EngineHost.Reachability = NetworkReachability.NotReachable;
		EngineHost.Frames(5, 0.1f);
		Assert.True(PTInternet.IsConnected());
		EngineHost.Frames(6, 0.1f);
		Assert.False(PTInternet.IsConnected());

		EngineHost.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// With the time scale at zero the check still runs within eleven 0.1 s frames, so its
		// timing does not depend on scaled game time.
		Time.timeScale = 0f;
		EngineHost.Frames(11, 0.1f);
		Assert.True(PTInternet.IsConnected());
	}

	[Fact]
	public void KeepOnScreenPullsPanelBackInsideAfterThreeFrames()
	{
		RectTransform screen = Scene.Under<RectTransform>("Screen", null);
		screen.sizeDelta = new Vector2(1000, 600);
		RectTransform panel = Scene.Inactive<RectTransform>("Panel", screen);
		panel.anchorMin = panel.anchorMax = Vector2.zero;
		panel.pivot = Vector2.zero;
		panel.sizeDelta = new Vector2(100, 50);
		PTUIKeepOnScreen keep = panel.gameObject.AddComponent<PTUIKeepOnScreen>();
		EngineHost.Set(keep, "m_UiElement", panel);
		EngineHost.Set(keep, "m_parentFullScreenPanel", screen);
		// The 100x50 panel is bottom-left pivoted on a 1000x600 screen, so at (950, 580) it
		// overhangs the right and top edges by 50 and 30.
		panel.anchoredPosition = new Vector2(950, 580);

		panel.gameObject.SetActive(true);
		// The position is left alone for the first two frames after activation and clamped on the
		// third, to (1000 - 100, 600 - 50) = (900, 550).
		EngineHost.Frames(2, 0.02f);
		Assert.Equal(new Vector2(950, 580), panel.anchoredPosition);
		EngineHost.Frame(0.02f);
		Assert.Equal(new Vector2(900, 550), panel.anchoredPosition);

		// A requested position below zero is clamped straight away, with no frame needed.
		keep.SetDesiredPosition(new Vector2(-20, -5));
		Assert.Equal(Vector2.zero, panel.anchoredPosition);
	}

	[Fact]
	public void ObjectListHelperReusesChildrenAndRemovesExtras()
	{
		GameObject list = new GameObject("List");
		GameObject template = new GameObject("Entry");
		template.transform.SetParent(list.transform, false);
		template.SetActive(false);

		// The inactive template counts as the first entry. Three entries means the template plus
		// two copies, all active.
		PTUIObjectListHelper.RepopulateObjectList(3, template, list);
		Assert.Equal(3, list.transform.childCount);
		foreach (Transform child in list.transform)
			Assert.True(child.gameObject.activeSelf);

		// Shrinking to one entry deactivates the surplus children at once, but they leave the
		// hierarchy only after the next frame.
		PTUIObjectListHelper.RepopulateObjectList(1, template, list);
		Assert.False(list.transform.GetChild(2).gameObject.activeSelf);
		EngineHost.Frame(0.02f);
		Assert.Equal(1, list.transform.childCount);
		Assert.Same(template, list.transform.GetChild(0).gameObject);
		Assert.True(template.activeSelf);
	}

	[Fact]
	public void RotateAndPulseFollowTime()
	{
		Transform spinner = new GameObject("Spinner").AddComponent<PTRotateObject>().transform;
		Quaternion start = spinner.localRotation;
		// 12.5 degrees in 0.5 s is 25 degrees per second. The forward vector is unchanged, so the
		// spin is about the local z axis.
		EngineHost.Frame(0.5f);
		Assert.Equal(12.5f, Quaternion.Angle(start, spinner.localRotation), 2);
		Assert.Equal(0f, Vector3.Dot(spinner.forward, Vector3.forward) - 1f, 4);

		Transform pulse = new GameObject("Pulse").AddComponent<PTPulseObject>().transform;
		// The expected scale uses 0.75 s, the total frame time since the scene began (0.5 + 0.25),
		// not the pulse object's own age.
		EngineHost.Frame(0.25f);
		Assert.Equal(1f - 0.05f + Mathf.Sin(0.75f * 6f) * 0.05f, pulse.localScale.x, 4);
	}

	[Fact]
	public void ParticleEmissionWaitsForItsFrameCount()
	{
		ParticleSystem ps = new GameObject("Sparks").AddComponent<ParticleSystem>();
		PTDelayParticleEmission delay = Scene.Inactive<PTDelayParticleEmission>("FX");
		EngineHost.Set(delay, "m_particleSystems", new[] { ps });

		// Enabling the object starts the particle system at once with emission switched off, and
		// emission comes on at the third frame.
		delay.gameObject.SetActive(true);
		Assert.True(ps.isPlaying);
		Assert.False(ps.enableEmission);
		EngineHost.Frames(2, 0.02f);
		Assert.False(ps.enableEmission);
		EngineHost.Frame(0.02f);
		Assert.True(ps.enableEmission);
	}

	[Fact]
	public void AdNetworkKeysReachTheAndroidBridge()
	{
		// The recorder keeps each bridge call as a "class.method(argument)" string, and these
		// config setters are expected to add one entry each.
		AndroidJavaObject.Calls.Clear();
		AppLovinConfig.Instance.setSdkKey("lovin-key");
		ChartboostConfig.Instance.setAppId("cb-app");
		Assert.Contains("com.supersonic.unity.androidbridge.AndroidBridge.setAppLovinSDKKey(lovin-key)", AndroidJavaObject.Calls);
		Assert.Contains("com.supersonic.unity.androidbridge.AndroidBridge.setChartboostAppId(cb-app)", AndroidJavaObject.Calls);
	}
}
