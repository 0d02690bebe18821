/*
 * Base component that records which pool a pooled object came from. Subclasses override the two
 * empty hooks to react when the object is allocated or returned.
 */
using UnityEngine;

public class PTPoolable : MonoBehaviour
{
	protected PTPool m_Pool;


	//########################################################
	public void SetPool(PTPool p)
	{
		m_Pool = p;
	}
	
	//########################################################
	public PTPool GetPool()
	{
		return m_Pool;
	}

    //########################################################
    public virtual void OnAllocFromPool()
    {

    }

    //########################################################
    public virtual void OnReturnToPool()
    {

    }

}
