/*
 * These tests check the object pool. A prefab with a pooled component is registered, an instance
 * is allocated, and the free count and the instance's parent and active state are checked as its
 * time to live runs out or as it is returned or removed by hand.
 */
using UnityEngine;
using Xunit;

public class PoolTests : TestScene
{
	[Fact]
	public void AllocatedObjectReturnsItselfAfterItsTimeToLive()
	{
		PTPoolManager.Init();
		GameObject prefab = EngineHost.NewPrefab("Debris");
		EngineHost.Set(prefab.AddComponent<Disappearing_PoolObject>(), "m_timeToLive", 1f);
		// The pool is created with two instances. Allocating one leaves one free.
		PTPoolManager.InitPool(prefab, 2);

		GameObject first = PTPoolManager.AllocFromPool(prefab, PTPoolManager.EObjectType.FX, new Vector3(1, 2, 3), Quaternion.identity);
		PTPool pool = first.GetComponent<PTPoolable>().GetPool();
		Assert.True(first.activeInHierarchy);
		// FX allocations are parented under "[Active FX]" and placed at the requested position. An
		// allocation with no type, made later, has no parent.
		Assert.Equal("[Active FX]", first.transform.parent.name);
		Assert.Equal(new Vector3(1, 2, 3), first.transform.position);
		Assert.Equal(1, pool.GetFreeCount());

		// At 0.5 seconds the instance is still active. At 1.1 seconds its one-second life is over,
		// so it has gone back and both instances are free.
		EngineHost.Frames(5, 0.1f);
		Assert.True(first.activeSelf);
		EngineHost.Frames(6, 0.1f);
		Assert.False(first.activeInHierarchy);
		Assert.Equal(2, pool.GetFreeCount());

		GameObject second = PTPoolManager.AllocFromPool(prefab);
		// The next allocation hands out the other instance rather than the one just returned.
		Assert.NotSame(first, second);
		Assert.Null(second.transform.parent);
		PTPoolManager.ReturnToPool(second);
		Assert.False(second.activeInHierarchy);
		Assert.Equal(2, pool.GetFreeCount());
	}

	[Fact]
	public void RemovedPoolDestroysItsInstancesAndLaterReturns()
	{
		PTPoolManager.Init();
		GameObject prefab = EngineHost.NewPrefab("Shell");
		prefab.AddComponent<PTPoolable>();
		GameObject inst = PTPoolManager.AllocFromPool(prefab);
		// Once its pool has been removed, an instance returned to it is destroyed by the next
		// frame.
		PTPoolManager.RemovePool(prefab);
		PTPoolManager.ReturnToPool(inst);
		EngineHost.Frame(0.1f);
		Assert.True(inst == null);
	}
}
