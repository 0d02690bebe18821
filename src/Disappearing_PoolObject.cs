/*
 * Returns its pooled GameObject to the pool once m_timeToLive seconds of scaled time have passed
 * since allocation.
 */
using UnityEngine;

public class Disappearing_PoolObject : PTPoolable
{
	private float m_TimeLeftToLive;
	
	[SerializeField]
	private float m_timeToLive = 5;
	
	public override void OnAllocFromPool()
	{
		m_TimeLeftToLive = m_timeToLive;
	}
	
	void Update()
	{
		m_TimeLeftToLive -= Time.deltaTime;
		
		if(m_TimeLeftToLive <= 0)
		{
			PTPoolManager.ReturnToPool(this.gameObject);
		}
	}
	
}
