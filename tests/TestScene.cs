using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene: the tests run one at a time, each on an empty scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class TestScene
{
	protected TestScene()
	{
		EngineHost.Reset();
	}
}
