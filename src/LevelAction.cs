using UnityEngine;

/// <summary>
/// One step of a scripted sequence. The base step just lasts m_fDuration seconds; steps that do
/// something override OnBegin and Process.
/// </summary>
public class LevelAction : MonoBehaviour
{
	public float m_fDuration = 0.0f;

	protected float m_fElapsed = 0.0f;
	private bool m_bBegun = false;

	/// <summary>
	/// Runs the step for one frame; true once it has finished.
	/// </summary>
	public bool InternalProcess(float fTimeStep)
	{
		if (!m_bBegun)
		{
			m_bBegun = true;
			m_fElapsed = 0.0f;
			OnBegin();
		}
		m_fElapsed += fTimeStep;
		return Process(fTimeStep);
	}

	protected virtual void OnBegin()
	{
	}

	protected virtual bool Process(float fTimeStep)
	{
		return m_fElapsed >= m_fDuration;
	}
}
