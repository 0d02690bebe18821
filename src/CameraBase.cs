using UnityEngine;

/// <summary>
/// Base of the game cameras: a named camera whose blend weight ramps up to 1 while it is active
/// and down to 0 while it is not, over the blend time it was switched with.
/// </summary>
public class CameraBase : MonoBehaviour
{
	public string m_CameraName = string.Empty;
	public float m_FoV = 60.0f;

	protected bool m_bActive = false;
	protected bool m_bWasActive = false;

	private float m_fBlendWeight = 0.0f;
	private float m_fBlendSpeed = 0.0f;

	public virtual void Awake()
	{
	}

	/// <summary>
	/// A blend time of 0 switches the weight on the next update.
	/// </summary>
	public void SetActive(bool bActive, float fBlendTime)
	{
		m_bActive = bActive;
		m_fBlendSpeed = (fBlendTime > 0.0f) ? 1.0f / fBlendTime : float.PositiveInfinity;
	}

	public bool IsActive()
	{
		return m_bActive;
	}

	public virtual void Process(float fTimeStep)
	{
	}

	public void UpdateBlendWeight(float fTimeStep)
	{
		m_bWasActive = m_bActive;
		float fTarget = m_bActive ? 1.0f : 0.0f;
		m_fBlendWeight = float.IsPositiveInfinity(m_fBlendSpeed) ? fTarget : Mathf.MoveTowards(m_fBlendWeight, fTarget, m_fBlendSpeed * fTimeStep);
	}

	public float GetBlendWeight()
	{
		return m_fBlendWeight;
	}

	public void SetBlendWeight(float fWeight)
	{
		m_fBlendWeight = fWeight;
	}

	/// <summary>
	/// By default the camera's own pose.
	/// </summary>
	public virtual CameraState GetState()
	{
		CameraState state = new CameraState();
		state.vPos = transform.position;
		state.qOrient = transform.rotation;
		state.fFoV = m_FoV;
		return state;
	}
}
