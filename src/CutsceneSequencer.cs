/*
 * Extends the level action sequencer for cutscenes. While one runs, the player's shooting is
 * switched off, along with attackability or damage depending on the settings, and a static
 * reference marks the cutscene in progress. Alongside the queued level actions, it plays a timed
 * list of one-shot actions (animation triggers, particles, sounds, destruction, character
 * effects). Each fires once when the timeline passes its time.
 */
using UnityEngine;
using System.Collections.Generic;

public enum FSAction
{
	Anim,
	FX,
	SFX,
	Destroy,
	CharacterFX,
}

[System.Serializable]
public class FightSequence_TimelineAction
{
	public FSAction m_action = new FSAction();
	public float m_time;

	public Animator m_anim;
	public string m_animTrigger = string.Empty;

	public Transform m_audioTransform;
	public string m_audioID = string.Empty;

	public ParticleSystem m_particles;

	public GameObject m_ObjectToDestroy;

	public GameObject m_CharacterFXObject;
	public string m_CharacterFXEffectID;

	/// <summary>
	/// Set once the action has fired. Update_FightSequence skips entries that have it set.
	/// </summary>
	public bool m_triggered;
}

public class CutsceneSequencer : LevelActionSequencer
{
	[SerializeField] private bool m_PlayerTakesDamage = false;
	[SerializeField] private bool m_EnemiesAttack = true;

	public bool PlayerTakesDamage
	{
		get { return m_PlayerTakesDamage; }
		set { m_PlayerTakesDamage = value; }
	}

	public bool EnemiesAttack
	{
		get { return m_EnemiesAttack; }
		set { m_EnemiesAttack = value; }
	}

	//-------------------------------------
	public List<FightSequence_TimelineAction> m_FSActions = new List<FightSequence_TimelineAction>();

	//list of actions to process...
	List<LevelAction> m_ProcessingActions = new List<LevelAction>();

	const float k_fHandleSize = 0.75f;
	const float k_fHandleSpacing = 0.35f;

	// Note: Done so that we can know when not to trigger outside events, but so we can track the completion of a sequence
	private static CutsceneSequencer s_ActiveCutscene = null;

	/// <summary>
	/// True only while the most recent cutscene to begin is still processing.
	/// </summary>
	public static bool IsActive { get { return s_ActiveCutscene != null && s_ActiveCutscene.IsProcessing; } }

	private bool m_sequenceStarted = false;

	private float m_timeLineTimer = 0.0f;
	
	// Level action sequence starts the level process when the level starts
	//*****************
	public override void Begin()
	{
		s_ActiveCutscene = this;
		EnablePlayerFlags( false );

		base.Begin();

		m_IsDone = true;
		m_ProcessingActions.Clear();
		m_ProcessingActions = m_LevelActionList.GetLevelActions();

		m_sequenceStarted = true;
		m_timeLineTimer = 0.0f;

		Game.GetInstance().GetHUD().TriggerCutsceneWeaponsDisabledText();
		Game.GetInstance().GetPlayer().GetFootStepAudio().ResetAudioToMax();
		// A zoom below 1 clears any camera zoom at once and recentres the view.
		Game.GetInstance().GetCameraManager().ZoomInOn( Vector2.zero, 0, true );
	}
	//-------------------------------------
	
	//advance
	//*****************
	public override void Update()
	{
		if( m_eState == EState.Processing )
		{
			base.Update();

			if(IsFinished)
			{
				EnablePlayerFlags(true);
				// A newer cutscene that began meanwhile stays the active one.
				if(s_ActiveCutscene == this)
				{
					s_ActiveCutscene = null;
				}
			}

			// Called on every processing frame, including the frame on which the sequence
			// finishes.
			ScoreData.GetInstance().FreezeMultiplierForCutscene();
		}

		// Runs outside the state check, so the timeline keeps advancing after the sequence has
		// finished.
		Update_FightSequence();
	}

	private void EnablePlayerFlags(bool enable)
	{
		Player player = Game.GetInstance().GetPlayer();
		if(player != null)
		{
			// Without enemy attacks, the whole AttackableObject is toggled. With attacks but no
			// player damage, only damage is toggled. With both allowed, only shooting changes. The
			// first two cases need an AttackableObject on the player.
			if(EnemiesAttack == false)
			{
				player.GetComponent<AttackableObject>().enabled = enable;
			}
			else if(PlayerTakesDamage == false)
			{
				player.GetComponent<AttackableObject>().EnableDamage(enable);
			}

			player.EnableShooting = enable;
		}
	}

	private void Update_FightSequence()
	{
		if(m_sequenceStarted == false)
		{
			return;
		}

		// Uses scaled delta time, so the timeline pauses with the time scale.
		m_timeLineTimer = m_timeLineTimer + Time.deltaTime;

		//Check for things to trigger!
		foreach(FightSequence_TimelineAction action in m_FSActions)
		{
			// The test is strictly greater, so an action at time 0 fires on the first frame with a
			// positive delta. Several due actions fire in list order in the same frame.
			if(action.m_triggered == false && action.m_time < m_timeLineTimer)
			{
				//Trigger
				TriggerTimelineAction(action);
			}
		}
	}

	private void TriggerTimelineAction(FightSequence_TimelineAction action)
	{
		switch(action.m_action)
		{
		case FSAction.Anim:
			if(action.m_anim != null && !string.IsNullOrEmpty(action.m_animTrigger))
			{
				action.m_anim.SetTrigger(action.m_animTrigger);
			}
			break;
		case FSAction.SFX:
			if(action.m_audioTransform != null && !string.IsNullOrEmpty(action.m_audioID))
			{
				PTAudio.GetInstance().Play(action.m_audioID, action.m_audioTransform.position, false);
			}
			break;
		case FSAction.FX:
			if(action.m_particles != null)
			{
				action.m_particles.Play();
			}
			break;
		case FSAction.Destroy:
			if(action.m_ObjectToDestroy != null)
			{
				GameObject.Destroy(action.m_ObjectToDestroy);
			}
			break;
		case FSAction.CharacterFX:
			if(action.m_CharacterFXObject != null)
			{
				CharacterEffects charEffects = action.m_CharacterFXObject.GetComponent<CharacterEffects>();
				if(charEffects != null)
				{
					charEffects.Spawn(action.m_CharacterFXEffectID);
				}
			}
			break;
		}

		// Marked even when its references were missing, so it is not retried.
		action.m_triggered = true;
	}

	public void SortFightSequenceActionsByTime()
	{
		// Sorts ascending by m_time. List.Sort is not stable, so entries with equal times may
		// swap. Order matters only among actions due in the same frame.
		m_FSActions.Sort(delegate(FightSequence_TimelineAction x, FightSequence_TimelineAction y) {
			if(x.m_time == y.m_time) return 0;
			else
			{
				return x.m_time > y.m_time ? 1 : -1;
			}
		} );
	}
}
