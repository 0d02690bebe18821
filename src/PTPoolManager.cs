/*
 * A static registry that maps prefab names to PTPool objects, and hands out and takes back pooled
 * instances. Init must run before any pool is created, because it builds the manager root that
 * each pool is parented to, plus one grouping root per object category. Allocation finds or
 * creates the pool for the prefab and takes an instance from it. It then records that pool on
 * every PTPoolable component of the instance and calls each component's alloc hook. ReturnToPool
 * runs the return hooks and hands the instance to the pool stored on its first PTPoolable
 * component.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PTPoolManager
{
    /// <summary>
    /// Count is not a real category. It is the number of categories and sets the size of
    /// s_ActiveRoots.
    /// </summary>
    public enum EObjectType
    {
        Attackable = 0,
        Projectile,
        FX,
        Count,
    }

    /// <summary>
    /// When this is false, InitPool creates no copies in advance and returned instances are
    /// destroyed. Allocation still goes through the pools.
    /// </summary>
    static bool s_bObjectPoolingEnabled = true;
    static GameObject s_PoolManagerRoot = null;
    /// <summary>
    /// Pools are keyed by the prefab's name, so two prefabs with the same name share one pool.
    /// </summary>
    static Dictionary<string, PTPool> s_Pools = new Dictionary<string, PTPool>();
    static GameObject[] s_ActiveRoots = null;


    //###################################################################

    public static void Init()
    {
        // Flushing first means a repeated Init destroys the previous hierarchy and drops all
        // existing pools before the new roots are built.
        Flush();

        s_PoolManagerRoot = new GameObject("[PoolManager]");
        s_ActiveRoots = new GameObject[(int)EObjectType.Count];
        s_ActiveRoots[(int)EObjectType.Attackable] = new GameObject("[Active Attackables]");
        s_ActiveRoots[(int)EObjectType.Projectile] = new GameObject("[Active Projectiles]");
		s_ActiveRoots[(int)EObjectType.FX] = new GameObject("[Active FX]");
		
		for (int i = 0 ; i < (int)EObjectType.Count; ++i)
		{
            s_ActiveRoots[i].transform.SetParent(s_PoolManagerRoot.transform, false);
        }
    }

    public static void Flush()
    {
        UnityEngine.Object.Destroy(s_PoolManagerRoot);
        s_PoolManagerRoot = null;

        // The pools are dropped without calling their Clear method. Their root objects were
        // children of the destroyed manager root.
        s_Pools.Clear();

    }


    //###################################################################
    public static void InitPool(GameObject prefab, int iCount)
    {

        PTPool pool = GetPool(prefab);

        //Object pooling can be disabled early on for perf tests
        if (s_bObjectPoolingEnabled)
        {
            // This tops the free count up to iCount and counts copies already waiting. For
            // example, 3 free copies with iCount 5 adds 2 more.
            while (pool.GetFreeCount() < iCount)
            {
                pool.AddInstance(Vector3.zero);
            }
        }
    }

    static private PTPool GetPool(GameObject prefab)
    {
        PTPool pool = null;
        // A pool is created on first use, parented to the current manager root.
        if (!s_Pools.TryGetValue(prefab.name, out pool))
        {
            pool = new PTPool(prefab, s_PoolManagerRoot);
            s_Pools.Add(prefab.name, pool);
        }

        return pool;
    }


    public static void RemovePool(GameObject prefab)
    {
        PTPool pool = null;
        if (s_Pools.TryGetValue(prefab.name, out pool))
        {
            // The entry is removed before Clear, so later lookups by this name create a fresh
            // pool.
            s_Pools.Remove(prefab.name);
            pool.Clear();
        }
    }

    #region BATCH2020
    //###################################################################
    public static GameObject AllocFromPool(GameObject prefab)
    {
        PTPool pool = GetPool(prefab);

        GameObject ret = pool.GetInstance();
        PTPoolable[] components = ret.GetComponents<PTPoolable>();

        for (int i = 0; i < components.Length; ++i)
        {
            components[i].SetPool(pool);
            components[i].OnAllocFromPool();
        }

        return ret;
    }

    public static GameObject AllocFromPool(GameObject prefab, EObjectType eType)
    {
        PTPool pool = GetPool(prefab);

        GameObject ret = pool.GetInstance();
        // The category root is a grouping parent. worldPositionStays false keeps the instance's
        // local values as they are.
        ret.transform.SetParent(s_ActiveRoots[(int)eType].transform, false);

        PTPoolable[] components = ret.GetComponents<PTPoolable>();

        for (int i = 0; i < components.Length; ++i)
        {
            components[i].SetPool(pool);
            components[i].OnAllocFromPool();
        }

        return ret;
    }

    public static GameObject AllocExplosionDebisWithCustomAdditionalVelocityFromPool(GameObject prefab, EObjectType eType, Vector3 velocity)
    {
        PTPool pool = GetPool(prefab);

        GameObject ret = pool.GetInstance();
        ret.transform.SetParent(s_ActiveRoots[(int)eType].transform, false);
        // The prefab must carry an ExplosionDebris component. The velocity is set before any alloc
        // hook runs.
        ret.GetComponent<ExplosionDebris>().SetCustomAdditionalVelocity(velocity);

        PTPoolable[] components = ret.GetComponents<PTPoolable>();

        for (int i = 0; i < components.Length; ++i)
        {
            components[i].SetPool(pool);
            components[i].OnAllocFromPool();
        }

        return ret;
    }

    public static GameObject AllocFromPool(GameObject prefab, EObjectType eType, Vector3 vPos, Quaternion qOrient)
    {
        PTPool pool = GetPool(prefab);

        GameObject ret = pool.GetInstance(vPos);
        // Position and rotation are written as local values and kept through the reparent. They
        // therefore end up relative to the category root.
        ret.transform.localPosition = vPos;
        ret.transform.localRotation = qOrient;
        ret.transform.SetParent(s_ActiveRoots[(int)eType].transform, false);

        PTPoolable[] components = ret.GetComponents<PTPoolable>();

        for (int i = 0; i < components.Length; ++i)
        {
            components[i].SetPool(pool);
            components[i].OnAllocFromPool();
        }

        return ret;
    }
    #endregion

//###################################################################
    public static void ReturnToPool(GameObject inst)
    {
        PTPoolable[] components = inst.GetComponents<PTPoolable>();


        PTPool pool = null;
        for (int i = 0; i < components.Length; ++i)
        {
            components[i].OnReturnToPool();

            // Every component's return hook runs, but only the first component's recorded pool
            // decides where the instance goes.
            if (i == 0)
            {
                pool = components[i].GetPool();
                if (pool == null)
                {
                    // If no pool was recorded, the pool is looked up or created by the instance's
                    // own name and then stored on the first component.
                    pool = GetPool(inst);
                    components[i].SetPool(pool);
                }
            }
        }

        if (pool != null)
        {
            if (s_bObjectPoolingEnabled)
            {
                // Any exception thrown while the instance is handed back is swallowed, and the
                // instance is left where it is.
                try
                {
                    pool.ReturnInstance(inst);
                }
                catch(Exception)
                {
                }
            }
            else
            {
                UnityEngine.Object.Destroy(inst);
            }
        }
        else
        {
            //instance didn't come from any pool
            UnityEngine.Object.Destroy(inst);
        }
    }
}
