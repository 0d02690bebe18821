/*
 * These tests check the level action sequencers. A sequencer with a key event trigger starts only
 * when that event is raised, then runs its actions one after another, removing each when its
 * duration is over. A cutscene sequencer also holds the player while it runs and fires its
 * timeline actions at their times.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SequenceTests : TestScene
{
	static LevelAction Action(string name, float duration)
	{
		LevelAction action = new GameObject(name).AddComponent<LevelAction>();
		action.m_fDuration = duration;
		return action;
	}

	[Fact]
	public void KeyEventStartsTheSequenceWhichRunsItsActionsInOrder()
	{
		LevelActionSequencer seq = Scene.Inactive<LevelActionSequencer>("Sequencer");
		// With the key event trigger, enabling the sequencer does not start it. Three idle frames
		// confirm that.
		seq.m_Trigger = SequencerTrigger.KeyEvent;
		seq.m_KeyEventID = "GateOpened";
		LevelAction second = Action("Second", 0.3f);
		seq.GetLevelActions().AddRange(new[] { Action("First", 0.2f), second });
		seq.gameObject.SetActive(true);
		EngineHost.Frames(3, 0.1f);
		Assert.False(seq.IsProcessing);

		KeyEventManager.GetInstance().RaiseKeyEvent("GateOpened", null, "");
		Assert.True(seq.IsProcessing);
		EngineHost.Frames(2, 0.1f);
		// After 0.2 seconds the first action has ended and has been removed from the list, leaving
		// only the second.
		Assert.Equal(new[] { second }, seq.GetLevelActions().ToArray());
		EngineHost.Frames(3, 0.1f);
		// The second action's 0.3 seconds end within the next three frames, and the sequence
		// finishes.
		Assert.True(seq.IsFinished);

		KeyEventManager.GetInstance().RaiseKeyEvent("GateOpened", null, "");
		// Raising the event again after the finish does not restart the sequence.
		Assert.True(seq.IsFinished);

		LevelActionSequencer empty = Scene.Inactive<LevelActionSequencer>("Empty");
		empty.GetLevelActions();
		empty.gameObject.SetActive(true);
		// With no actions at all, Begin finishes the sequencer within one frame.
		empty.Begin();
		EngineHost.Frame(0.1f);
		Assert.True(empty.IsFinished);
	}

	[Fact]
	public void CutsceneHoldsThePlayerAndFiresItsTimeline()
	{
		Boot();
		Scene.Audio();
		Scene.MissionParts mission = Scene.Mission();
		EngineHost.Frame(0.1f);
		Animator animator = new GameObject("Gate").AddComponent<Animator>();
		ParticleSystem smoke = new GameObject("Smoke").AddComponent<ParticleSystem>();
		GameObject wreck = new GameObject("Wreck");
		GameObject spark = EngineHost.NewPrefab("Spark");
		CharacterEffects effects = new GameObject("Boss").AddComponent<CharacterEffects>();
		effects.m_Effects.Add(new CharacterEffects.Effect { ID = "Roar", Prefab = spark });

		CutsceneSequencer cutscene = Scene.Inactive<CutsceneSequencer>("Cutscene");
		cutscene.GetLevelActions().Add(Action("Hold", 0.5f));
		cutscene.m_FSActions.Add(new FightSequence_TimelineAction { m_action = FSAction.FX, m_time = 0.3f, m_particles = smoke });
		cutscene.m_FSActions.Add(new FightSequence_TimelineAction { m_action = FSAction.Anim, m_time = 0.1f, m_anim = animator, m_animTrigger = "Open" });
		cutscene.m_FSActions.Add(new FightSequence_TimelineAction { m_action = FSAction.Destroy, m_time = 0.2f, m_ObjectToDestroy = wreck });
		cutscene.m_FSActions.Add(new FightSequence_TimelineAction { m_action = FSAction.CharacterFX, m_time = 0.2f, m_CharacterFXObject = effects.gameObject, m_CharacterFXEffectID = "Roar" });
		// Sorting puts the animation first at 0.1 seconds, then the destroy and the character
		// effect at 0.2, and the smoke at 0.3.
		cutscene.SortFightSequenceActionsByTime();
		cutscene.gameObject.SetActive(true);

		cutscene.Begin();
		Assert.True(CutsceneSequencer.IsActive);
		// While the cutscene runs the player cannot shoot or take damage, and the HUD shows the
		// weapons-disabled marker.
		Assert.False(mission.Player.EnableShooting);
		Assert.False(mission.Player.CanTakeDamage());
		Assert.True(mission.Hud.transform.Find("WeaponsDisabled").gameObject.activeSelf);

		// At 0.2 seconds only the animation trigger has fired. The smoke, timed at 0.3, is not
		// playing yet, and the score multiplier is frozen.
		EngineHost.Frames(2, 0.1f);
		Assert.Equal(new List<string> { "Open" }, animator.triggers);
		Assert.False(smoke.isPlaying);
		Assert.True(ScoreData.GetInstance().IsMultiplierFrozen());
		// By 0.4 seconds the smoke is playing, the wreck has been destroyed and the effect prefab
		// "Roar" has been spawned.
		EngineHost.Frames(2, 0.1f);
		Assert.True(smoke.isPlaying);
		Assert.True(wreck == null);
		Assert.NotNull(GameObject.Find("Spark(Clone)"));
		// After the 0.5-second hold the cutscene ends and the player can shoot and take damage
		// again.
		EngineHost.Frames(2, 0.1f);
		Assert.False(CutsceneSequencer.IsActive);
		Assert.True(mission.Player.EnableShooting);
		Assert.True(mission.Player.CanTakeDamage());
	}
}
