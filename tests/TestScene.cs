using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene: the tests run one at a time, each on an empty scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class TestScene
{
	protected TestScene()
	{
		EngineHost.Reset();
		EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
	}
}
