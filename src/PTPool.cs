/*
 * Keeps a queue of inactive copies of one prefab under its own inactive root object, and creates a
 * new copy only when the queue is empty. GetInstance detaches a copy from the root and activates
 * it. ReturnInstance moves the copy back under the root, deactivates it and queues it again. Clear
 * destroys the queued copies and the root. After that, any instance handed back is destroyed
 * instead of queued.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PTPool
{
    GameObject m_SourcePrefab;
	GameObject	m_PoolRoot;
	
	/// <summary>
	/// Counts every copy ever created and is used only to number their names. Handing out or
	/// returning a copy does not change it.
	/// </summary>
	int m_iTotalInstantiated = 0;

    Queue<GameObject> m_Instances = new Queue<GameObject>();

	
	//###################################################################
	public PTPool(GameObject prefab, GameObject poolMgrRoot)
	{
		m_SourcePrefab = prefab;
        m_PoolRoot = new GameObject(string.Format("Pool [{0}]", prefab.name));
        m_PoolRoot.transform.SetParent(poolMgrRoot.transform, false);
		// An inactive root keeps every parked child out of the scene even before that child is
		// deactivated itself.
		m_PoolRoot.SetActive(false);
	}

    //###################################################################

    public void Clear()
	{
		while (m_Instances.Count > 0)
		{
			GameObject inst = m_Instances.Dequeue();
			Object.Destroy(inst);
		}

        m_iTotalInstantiated = 0;
        m_SourcePrefab = null;
        Object.Destroy(m_PoolRoot);
		m_PoolRoot = null;
	}
	

		
	//###################################################################
	public GameObject GetPrefab()
	{
		return m_SourcePrefab;
	}
	
	//###################################################################
	public int GetFreeCount()
	{
		return m_Instances.Count;
	}
	
	//###################################################################
	public void AddInstance(Vector3 vPos)
	{
		GameObject newInst = Object.Instantiate(m_SourcePrefab, vPos, Quaternion.identity);
        newInst.name = string.Format("{0} [Inst #{1}]", m_SourcePrefab.name, m_iTotalInstantiated);

        // With worldPositionStays false, vPos ends up as the position relative to the pool root
        // rather than a world position.
        newInst.transform.SetParent(m_PoolRoot.transform, false);

        newInst.SetActive(false);
		m_Instances.Enqueue(newInst);

		m_iTotalInstantiated++;
	}
	
	//###################################################################
	public void AddInstance()
	{
		GameObject newInst = Object.Instantiate(m_SourcePrefab);
        newInst.name = string.Format("{0} [Inst #{1}]", m_SourcePrefab.name, m_iTotalInstantiated);

        newInst.transform.SetParent(m_PoolRoot.transform, false);


        newInst.SetActive(false);
		m_Instances.Enqueue(newInst);
		
		m_iTotalInstantiated++;
	}
		
	//###################################################################
	public GameObject GetInstance(Vector3 vPos)
	{
		// An empty queue grows by exactly one copy, so the pool only ever grows as far as demand
		// requires.
		if (m_Instances.Count == 0)
		{
			AddInstance(vPos);
		}

		GameObject inst = m_Instances.Dequeue();

        // Detaching with worldPositionStays false turns the stored local position and rotation
        // into world values.
        inst.transform.SetParent(null, false);
        inst.SetActive(true);

        return inst;
	}

    public GameObject GetInstance()
    {
        if (m_Instances.Count == 0)
        {
            AddInstance();
        }

        GameObject inst = m_Instances.Dequeue();

        inst.transform.SetParent(null, false);
        inst.SetActive(true);

        return inst;
    }


    public void ReturnInstance(GameObject inst)
	{
        if (null == inst)
        {
            //Continuing just causes further errors...
            return;
        }

        // After Clear the root is null. Instances that were handed out before the clear are
        // destroyed on return.
        if (m_PoolRoot == null)
        {
            Object.Destroy(inst);
        }
        else if (inst.transform.parent != m_PoolRoot.transform)
        {
            inst.transform.SetParent(m_PoolRoot.transform, false);
            inst.SetActive(false);
            m_Instances.Enqueue(inst);
        }
    }
}
