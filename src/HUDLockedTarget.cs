using UnityEngine;

/// <summary>
/// The HUD marker over a locked target, showing how many locks it holds.
/// </summary>
public class HUDLockedTarget : MonoBehaviour
{
	private AttackableObjectReference m_target = null;
	private int m_iLockCount = 0;

	public void Init(AttackableObjectReference target)
	{
		m_target = target;
		m_iLockCount = 1;
	}

	public void Pulse(int iLockCount)
	{
		m_iLockCount = iLockCount;
	}

	public void Release()
	{
		m_target = null;
		m_iLockCount = 0;
		gameObject.SetActive(false);
	}

	void LateUpdate()
	{
		if (m_target != null && m_target.IsValid() && CameraManager.GetInstance() != null)
		{
			transform.position = CameraManager.GetInstance().GetMainCamera().WorldToScreenPoint(m_target.Attackable.transform.position);
		}
	}
}
