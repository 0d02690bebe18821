using UnityEngine;

/// <summary>
/// The core tweener: moves m_fValue from 0 to 1 (or back) over duration seconds of real time, once
/// or looping, and applies it at every step. It starts each time the object is enabled.
/// </summary>
public abstract class PTTweener : MonoBehaviour
{
	public enum LoopType {None, Loop, PingPong}

	public float duration = 0.5f;
	public LoopType loop = LoopType.None;

	protected float m_fValue = 0;
	protected float m_fRate = 0;

	protected virtual void OnEnable()
	{
		Reset();
		Play();
	}

	protected virtual void Update()
	{
		if (m_fRate != 0)
		{
			InternalUpdate(RealTime.deltaTime);
		}
	}

	public void Play(bool bForward = true)
	{
		if (duration <= 0)
		{
			m_fValue = bForward ? 1 : 0;
			m_fRate = 0;
		}
		else
		{
			m_fRate = (bForward ? 1f : -1f) / duration;
		}
		InternalUpdate(0);
	}

	public void Reset()
	{
		m_fValue = 0;
		m_fRate = 0;
		InternalUpdate(0);
	}

	public bool IsTweening()
	{
		return m_fRate != 0;
	}

	protected virtual void InternalUpdate(float fTimeStep)
	{
		m_fValue += m_fRate * fTimeStep;

		if (m_fValue > 1 || m_fValue < 0)
		{
			// the part past the end: 1.2 leaves 0.2, -0.2 leaves 0.2
			float overhang = (m_fValue > 1 ? m_fValue - 1 : -m_fValue) % 1f;
			bool forwards = m_fValue > 1;
			switch (loop)
			{
				case LoopType.None:
					m_fValue = forwards ? 1 : 0;
					m_fRate = 0;
					break;
				case LoopType.Loop:
					m_fValue = forwards ? overhang : 1 - overhang;
					break;
				case LoopType.PingPong:
					m_fValue = forwards ? 1 - overhang : overhang;
					m_fRate = -m_fRate;
					break;
			}
		}

		ApplyValue();
	}

	public abstract void ApplyValue();
}
