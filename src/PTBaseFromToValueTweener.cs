using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves m_currentValue from m_fromValue to m_toValue over m_duration seconds of real time after
/// the object is enabled, applying it to the transforms in m_transformList each frame. The last
/// step may pass the end value; subclasses cap it when they apply it.
/// </summary>
public abstract class PTBaseFromToValueTweener : MonoBehaviour
{
	[SerializeField] protected float m_fromValue = 0.0f;
	[SerializeField] protected float m_toValue = 1.0f;
	[SerializeField] protected float m_duration = 0.5f;
	[SerializeField] protected List<Transform> m_transformList = new List<Transform>();

	protected float m_currentValue;
	protected bool m_bTweening;

	protected virtual void OnEnable()
	{
		Reset();
		m_bTweening = true;
	}

	protected virtual void Update()
	{
		if (!m_bTweening)
		{
			return;
		}

		m_currentValue += (m_toValue - m_fromValue) * RealTime.deltaTime / Mathf.Max(m_duration, 0.001f);
		if ((m_toValue - m_currentValue) * (m_toValue - m_fromValue) <= 0)
		{
			m_bTweening = false;
		}
		ApplyValue();
	}

	protected virtual void Reset()
	{
		m_currentValue = m_fromValue;
		m_bTweening = false;
	}

	protected abstract void ApplyValue();
}
