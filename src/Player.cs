using UnityEngine;

/// <summary>
/// The player's knight in a mission.
/// </summary>
public class Player : AttackableObject
{
	public enum EPlayerState
	{
		Normal,
		Melee,
	}

	public PlayerCarapaceWeapon m_CarapaceWeapon;
	public bool EnableShooting = true;

	[SerializeField]
	private EPlayerState m_eState = EPlayerState.Normal;

	/// <summary>
	/// Time runs at this scale while in melee.
	/// </summary>
	[SerializeField]
	private float m_fMeleeTimeScale = 0.5f;

	[SerializeField]
	private PlayerFootStepAudio m_footStepAudio;

	/// <summary>
	/// How far ahead of the knight it looks.
	/// </summary>
	[SerializeField]
	private float m_fFacingDistance = 100.0f;

	private AttackableObject m_meleeOpponent = null;

	public EPlayerState GetState()
	{
		return m_eState;
	}

	public bool IsInMeleeMode()
	{
		return m_eState == EPlayerState.Melee;
	}

	public float InvMeleeTimeScale()
	{
		return 1.0f / m_fMeleeTimeScale;
	}

	public AttackableObject GetMeleeOpponent()
	{
		return m_meleeOpponent;
	}

	public Transform GetTransform()
	{
		return transform;
	}

	public Quaternion GetFacingDir()
	{
		return transform.rotation;
	}

	public Vector3 GetFacingTarget()
	{
		return transform.position + transform.forward * m_fFacingDistance;
	}

	public PlayerFootStepAudio GetFootStepAudio()
	{
		return m_footStepAudio;
	}
}
