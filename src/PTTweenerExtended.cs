using UnityEngine;
using System.Collections.Generic;

/* This class extends the core PTTweener with additional functionality
 * - delayed looping
 * - sound/other triggers at specified progress
 * - two tweeners can sync with each other, so that one is in full control of timing/progress
 */



public abstract class PTTweenerExtended : MonoBehaviour
{
	public enum LoopType {None, Loop, PingPong}
	public enum BeginType {Start, OnEnable, Manual, Boot}
	
	
	public float duration = 0.5f;
	public bool useRealtime = true;
	public BeginType startType = BeginType.OnEnable;
	public LoopType loop = LoopType.None;
	public bool loopDelay = false;
	public float delay = 0;
	public float deltaCap = 0f;

	public List<PTTweenerTriggerSFX> m_triggerSFX = new List<PTTweenerTriggerSFX>();
	public List<PTTweenerTriggerPFX> m_triggerPFX = new List<PTTweenerTriggerPFX>();
	public PTTweenerExtended syncWith;
	
	
	protected bool m_synchedWithOther = false;
	protected float m_startTime = 0;
	protected bool m_delaying = false;
	protected bool m_waitingForReenable = false;
	protected bool m_soundPending = false;
	protected List<PTTweenerTrigger> m_triggers_combined = null;

	
	protected float m_fValue = 0;
	protected float m_fRate = 0;
	
	bool m_isInitialised=false;


	public System.Action OnTweenFinish;
	
	


	#region MonoBehaviour
	
	
	protected virtual void Awake()
	{
		if (!m_isInitialised)
			Init();

		if (syncWith != null)
		{
			// A synced tweener never advances its own value. Every entry point only re-applies the
			// value read from syncWith.
			m_synchedWithOther = true;
		}
	}
	
	
	protected virtual void OnEnable ()
	{
		if (m_synchedWithOther)
			ApplyValue();
		else
		{
			// Clears the flag OnEndReached set for OnEnable tweeners, so Update resumes.
			m_waitingForReenable = false;

			if (startType == BeginType.OnEnable)
				RestartWithDelay();
			
			if (startType == BeginType.Boot)
			{
				// Boot tweeners take their phase from the clock, so all of them stay in step.
				// Example: time 7.3, delay 1, duration 2 gives 6.3 % 2 = 0.3, then 0.3 / 2 = 0.15.
				m_fValue = (CurrentTime-delay)%duration / duration;
				Play();
			}
		}
	}
	
	
	protected virtual void Start()
	{
		if (m_synchedWithOther)
			ApplyValue();
		else
		if (startType == BeginType.Start)
			RestartWithDelay();
	}
	
	
	protected virtual void Update()
	{
		if (m_synchedWithOther)
		{
			ApplyValue();
		}
		else if (!m_waitingForReenable)
		{
			if (m_delaying)
			{
				if (CurrentTime >= m_startTime)
				{
					m_delaying = false;
					Play();
				}
			}
			else
			{
				InternalUpdate(DeltaTime);
			}
		}
	}

	#endregion









	#region public methods
	
	
	protected virtual void Init()
	{
			m_isInitialised=true;
		// combine all triggers
		m_triggers_combined = new List<PTTweenerTrigger>();
		// Particle triggers go in before sound triggers, so at equal AtProgress the particles fire
		// first.
		foreach (PTTweenerTrigger t in m_triggerPFX)
			m_triggers_combined.Add(t);
		foreach (PTTweenerTrigger t in m_triggerSFX)
			m_triggers_combined.Add(t);
	}





	public virtual void Play(bool bForward = true)
	{
		if (!m_isInitialised)
			Init();

		// reset our trigger flags
		for (int i=0; i<m_triggers_combined.Count; i++)
			m_triggers_combined[i].Pending = true;
		
		
		// no Update will run, so replicate some things that it would do
		if (m_synchedWithOther)
		{
			CheckTriggers();
			ApplyValue();
		}
		else
		{
			if (bForward)
			{
				// forumula to moving at constant speed regardless of duration
				if (duration <= 0)
				{
					m_fValue = 1;
					m_fRate = 0;
				}
				else
				{
					// Example: a duration of 0.5 gives a rate of 2 per second, so 0 to 1 takes 0.5
					// s.
					m_fRate = 1f/duration;
				}
			}
			else
			{
				// formula to moving at constant speed regardless of duration
				if (duration <= 0)
				{
					m_fValue = 0;
					m_fRate = 0;
				}
				else
				{
					m_fRate = -1f/duration;
				}
			}
			
			// Re-enables the component in case OnEndReached disabled it, or stopped it waiting for
			// a re-enable, so Update drives the tween again.
			enabled = true;
			m_waitingForReenable = false;
			InternalUpdate(0);
		}
	}
	
	
	public virtual void Skip()
	{
		if (!m_isInitialised)
			Init();

		if (m_synchedWithOther)
			ApplyValue();
		else
		{
			m_fValue = 1;
			m_fRate = 0;
			InternalUpdate(0);
		}
	}
	
	
	public virtual void Reset()
	{
		if (!m_isInitialised)
			Init();

		if (m_synchedWithOther)
			ApplyValue();
		else
		{
			m_fValue = 0;
			m_fRate = 0;
			InternalUpdate(0);
		}
	}
	
	
	public virtual void RestartWithDelay(bool forwards = true)
	{
		if (!m_isInitialised)
			Init();

		if (m_synchedWithOther)
			ApplyValue();
		else
		{
			m_fValue = forwards ? 0 : 1;
			
			if (delay > 0)
			{
				// Shows the start state during the delay instead of whatever was applied last.
				ApplyValue();
				
				m_startTime = CurrentTime + delay;
				m_delaying = true;
				enabled = true;
				m_waitingForReenable = false;
			}
			else
			{
				Play(forwards);
			}
		}
	}
	
	
	public bool IsTweening()
	{
		if (m_synchedWithOther)
			return syncWith.IsTweening();
		else
			return (m_fRate != 0 && !m_delaying);
	}
	
	
	public float GetRate()
	{
		if (m_synchedWithOther)
			return syncWith.GetRate();
		else
			return m_fRate;
	}
	
	
	public float GetTweenValue()
	{
		if (m_synchedWithOther)
			return syncWith.GetTweenValue();
		else
			return m_fValue;
	}
	
	
	public float GetRawValue()
	{
		if (m_synchedWithOther)
			return syncWith.GetRawValue();
		else
			return m_fValue;
	}


	#endregion
	
	
	
	
	
	
	#region private methods
	
	
	protected abstract void ApplyValue ();



	/// <summary>
	/// Time.deltaTime follows Time.timeScale. useRealtime switches to RealTime instead.
	/// </summary>
	protected float DeltaTime { get { return useRealtime ? RealTime.deltaTime : Time.deltaTime; } }

	protected float CurrentTime { get { return useRealtime ? RealTime.time : Time.time; } }
	

	
	protected virtual void InternalUpdate(float fTimeStep)
	{
		// update our progress value
		if (m_fRate > 0)
		{
			float change = m_fRate*fTimeStep;

			// deltaCap limits progress per step. Example: rate 2 and a 0.5 s step give 1.0, and a
			// cap of 0.1 cuts that to 0.1.
			if (deltaCap > 0)
				change = Mathf.Min (deltaCap, change);

			m_fValue += change;
			if (m_fValue >= 1)
				OnEndReached(true, m_fValue-1);
		}
		// else, so a PingPong that turned at the forward end in this step does not also step back
		else if (m_fRate < 0)
		{
			float delta = m_fRate*fTimeStep;

			if (deltaCap > 0)
				delta = Mathf.Max (-deltaCap, delta);

			m_fValue += delta;
			if (m_fValue <= 0)
				OnEndReached(false, 0-m_fValue);
		}

		CheckTriggers();

		ApplyValue();
	}
	

	
	
	protected void OnEndReached(bool forwards, float overhang)
	{
		overhang %= 1f; //  i.e. - value 1.5 must be 0.5
		
		switch (loop)
		{
			case LoopType.None:
				m_fValue = forwards ? 1 : 0;
				m_fRate = 0;
				// OnEnable tweeners stay enabled and wait. The next OnEnable restarts them.
				if (startType != BeginType.OnEnable)
					enabled = false;
				else
					m_waitingForReenable = true;

				if (OnTweenFinish != null)
				{
					OnTweenFinish();
					// Fires once and is then cleared, so it must be assigned again before each
					// play.
					OnTweenFinish	 = null;
				}
			break;
			
			case LoopType.Loop:
				// Fires the triggers this pass left pending and re-arms them for the next pass.
				for (int i=0; i<m_triggers_combined.Count; i++)
				{
					if (m_triggers_combined[i].Pending)
						m_triggers_combined[i].TriggerNow();
					m_triggers_combined[i].Pending = true;
				}

				// Wraps the overhang: a value of 1.2 becomes 0.2 going forwards, or 0.8 going
				// backwards.
				m_fValue = forwards ? 0 + overhang : 1-overhang;
				
				if (loopDelay)
					RestartWithDelay(forwards);
			break;
			
			case LoopType.PingPong:
				// Reflects off the end: 1.2 becomes 0.8 and the rate flips sign.
				m_fValue = forwards ? 1-overhang : 0 + overhang;
				m_fRate *= -1;
			break;
		}
	}
	

	void CheckTriggers ()
	{
		if (m_triggers_combined == null)
			return;

		for (int i=0; i<m_triggers_combined.Count; i++)
		{
			// Pending is reset in Play and, for a Loop, at the end of each pass.
			if (m_triggers_combined[i].Pending && m_fValue >= m_triggers_combined[i].AtProgress)
			{
				m_triggers_combined[i].TriggerNow();
				m_triggers_combined[i].Pending = false;
			}
		}
	}

	
	#endregion
}
