using UnityEngine;

/// <summary>
/// A weapon's charges: used charges come back a few at a time, one step per recharge time, after a
/// delay that follows each use.
/// </summary>
public class PlayerCooldown
{
	private int m_iMaxCharges;
	private int m_iCharges;
	private int m_iChargesPerRecharge;
	private float m_fRechargeTime;
	private float m_fUseDelay;
	private float m_fTimer;
	private float m_fDelayTimer;

	public void Init(int iMaxCharges, float fRechargeTime, int iChargesPerRecharge, float fStartDelay, float fUseDelay)
	{
		m_iMaxCharges = iMaxCharges;
		m_iCharges = iMaxCharges;
		m_fRechargeTime = fRechargeTime;
		m_iChargesPerRecharge = iChargesPerRecharge;
		m_fDelayTimer = fStartDelay;
		m_fUseDelay = fUseDelay;
		m_fTimer = 0.0f;
	}

	/// <summary>
	/// bRecharge lets charges come back; bRefill fills them at once.
	/// </summary>
	public void Process(float fTimeStep, bool bRecharge, bool bRefill)
	{
		if (bRefill)
		{
			m_iCharges = m_iMaxCharges;
		}
		if (!bRecharge || m_iCharges >= m_iMaxCharges)
		{
			m_fTimer = 0.0f;
			return;
		}
		if (m_fDelayTimer > 0.0f)
		{
			m_fDelayTimer -= fTimeStep;
			return;
		}
		m_fTimer += fTimeStep;
		while (m_fTimer >= m_fRechargeTime && m_iCharges < m_iMaxCharges)
		{
			m_fTimer -= m_fRechargeTime;
			m_iCharges = Mathf.Min(m_iMaxCharges, m_iCharges + m_iChargesPerRecharge);
		}
	}

	public void ConsumeCharges(int iCount)
	{
		m_iCharges = Mathf.Max(0, m_iCharges - iCount);
		m_fDelayTimer = m_fUseDelay;
		m_fTimer = 0.0f;
	}

	public int GetNumCharges()
	{
		return m_iCharges;
	}

	public int GetMaxCharges()
	{
		return m_iMaxCharges;
	}
}
