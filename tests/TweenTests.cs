/*
 * Checks tweeners by stepping fixed frames and checking the interpolated values: position and
 * alpha of a UI tweener under single, loop and ping-pong play, capping of a fade tweener, and
 * progress-timed sound and particle triggers, once and on every loop pass.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TweenTests : TestScene
{
	[Fact]
	public void UITweenerMovesFromItsOffsetToItsPlaceAndWraps()
	{
		PTUITweener tween = Scene.Inactive<PTUITweener>("Panel");
		tween.gameObject.AddComponent<CanvasGroup>();
		tween.duration = 1f;
		tween.PosTween = PTUITweenType.Linear;
		tween.AlphaTween = PTUITweenType.EaseIn;
		tween.PosFromOffset = new Vector2(0, -100);
		tween.gameObject.SetActive(true);
		// On activation the panel jumps straight to its offset start.
		Assert.Equal(new Vector3(0, -100, 0), tween.transform.localPosition);
		EngineHost.Frames(5, 0.1f);
		// After 0.5 s of a 1 s linear tween, -100 is halfway to 0. The ease-in alpha is 0.25,
		// which is 0.5 squared.
		Assert.Equal(-50f, tween.transform.localPosition.y, 3);
		Assert.Equal(0.25f, tween.GetComponent<CanvasGroup>().alpha, 3);
		EngineHost.Frames(6, 0.1f);
		Assert.Equal(0f, tween.transform.localPosition.y, 3);
		Assert.False(tween.IsTweening());

		tween.loop = PTTweener.LoopType.Loop;
		tween.Play();
		EngineHost.Frames(12, 0.1f);
		// Twelve 0.1 s frames are 1.2 s, so the loop has wrapped to 0.2 progress: -100 + 20 = -80.
		Assert.Equal(-80f, tween.transform.localPosition.y, 3);

		tween.loop = PTTweener.LoopType.PingPong;
		tween.Reset();
		tween.Play();
		EngineHost.Frames(12, 0.1f);
		// Ping-pong reaches the end at 1 s and comes back 0.2, so progress is 0.8: -100 + 80 =
		// -20. It is still tweening.
		Assert.Equal(-20f, tween.transform.localPosition.y, 3);
		Assert.True(tween.IsTweening());
	}

	/// <summary>
	/// One renderer in the transform list is faded from `from` to `to`. Activating the tweener
	/// starts the fade.
	/// </summary>
	static CanvasRenderer Fade(float from, float to, float duration)
	{
		PTUIFadeTweener fade = Scene.Inactive<PTUIFadeTweener>("Fade");
		CanvasRenderer a = new GameObject("A").AddComponent<CanvasRenderer>();
		EngineHost.Set(fade, "m_fromValue", from);
		EngineHost.Set(fade, "m_toValue", to);
		EngineHost.Set(fade, "m_duration", duration);
		EngineHost.Set(fade, "m_transformList", new List<Transform> { a.transform });
		fade.gameObject.SetActive(true);
		return a;
	}

	[Fact]
	public void FadeTweenerCapsAlphaAtItsEndGoingUpOrDown()
	{
		CanvasRenderer up = Fade(0f, 1f, 0.3f);
		EngineHost.Frame(0.1f);
		Assert.Equal(1f / 3f, up.GetAlpha(), 3);
		EngineHost.Frames(3, 0.125f);
		// Another 0.375 s brings the total to 0.475 s, past 0.3 s, and alpha stays at 1 rather
		// than going over.
		Assert.Equal(1f, up.GetAlpha());

		CanvasRenderer down = Fade(1f, 0.5f, 0.5f);
		EngineHost.Frames(3, 0.2f);
		// 0.6 s of a 0.5 s fade would give 0.4 at the same rate, but alpha stops at 0.5.
		Assert.Equal(0.5f, down.GetAlpha());
	}

	[Fact]
	public void ExtendedTweenerFiresItsTriggersAtTheirProgress()
	{
		Scene.Audio();
		ParticleSystem sparks = new GameObject("Sparks").AddComponent<ParticleSystem>();

		PTAlphaTweener tween = Scene.Inactive<PTAlphaTweener>("Fader");
		tween.duration = 1f;
		tween.m_triggerSFX.Add(new PTTweenerTriggerSFX { AtProgress = 0.5f, m_clipID = "UI_Default" });
		tween.m_triggerPFX.Add(new PTTweenerTriggerPFX { AtProgress = 0.8f, m_particleSystem = sparks });
		bool finished = false;
		tween.OnTweenFinish = () => finished = true;
		tween.gameObject.SetActive(true);
		// At 0.4 s the 0.5 sound trigger has not fired, so no audio source exists yet.
		EngineHost.Frames(4, 0.1f);
		Assert.Null(PTAudio.GetInstance().GetComponentInChildren<AudioSource>());
		EngineHost.Frame(0.1f);
		Assert.Equal("UI_Default", PTAudio.GetInstance().GetComponentInChildren<AudioSource>().clip.name);
		Assert.False(sparks.isPlaying);
		EngineHost.Frames(3, 0.1f);
		Assert.True(sparks.isPlaying);
		// The 0.8 particle trigger fires by 0.8 s, when the linear alpha is also 0.8.
		Assert.Equal(0.8f, tween.GetComponent<CanvasGroup>().alpha, 3);
		EngineHost.Frames(3, 0.1f);
		Assert.True(finished);
		Assert.Equal(1f, tween.GetComponent<CanvasGroup>().alpha);

		tween.Play(false);
		EngineHost.Frames(5, 0.1f);
		// After Play(false) and 0.5 s, alpha is 0.5, halfway.
		Assert.Equal(0.5f, tween.GetComponent<CanvasGroup>().alpha, 3);
	}

	[Fact]
	public void LoopingTweenerFiresEachTriggerOnEveryPass()
	{
		ParticleSystem mid = new GameObject("Mid").AddComponent<ParticleSystem>();
		ParticleSystem late = new GameObject("Late").AddComponent<ParticleSystem>();
		PTAlphaTweener tween = Scene.Inactive<PTAlphaTweener>("Fader");
		tween.duration = 1f;
		tween.loop = PTTweenerExtended.LoopType.Loop;
		tween.m_triggerPFX.Add(new PTTweenerTriggerPFX { AtProgress = 0.5f, m_particleSystem = mid });
		tween.m_triggerPFX.Add(new PTTweenerTriggerPFX { AtProgress = 0.9f, m_particleSystem = late });
		tween.gameObject.SetActive(true);
		int midFired = 0, lateFired = 0;
		// Twelve 0.25 s frames are three 1 s passes. Stopping both systems each frame makes every
		// firing count once; the 0.9 trigger falls between the 0.75 and 1.0 steps of each pass.
		for (int i = 0; i < 12; i++)
		{
			EngineHost.Frame(0.25f);
			midFired += mid.isPlaying ? 1 : 0;
			lateFired += late.isPlaying ? 1 : 0;
			mid.Stop();
			late.Stop();
		}
		Assert.Equal(3, midFired);
		Assert.Equal(3, lateFired);
	}
}
