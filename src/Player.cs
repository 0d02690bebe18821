using UnityEngine;

/// <summary>
/// The player's knight in a mission.
/// </summary>
public class Player : MonoBehaviour
{
	[SerializeField]
	private bool m_bInMeleeMode = false;

	/// <summary>
	/// Time runs at this scale while in melee.
	/// </summary>
	[SerializeField]
	private float m_fMeleeTimeScale = 0.5f;

	public bool IsInMeleeMode()
	{
		return m_bInMeleeMode;
	}

	public float InvMeleeTimeScale()
	{
		return 1.0f / m_fMeleeTimeScale;
	}
}
