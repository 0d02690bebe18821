/*
 * Tests that core values come from the shipped XML and checks the GameData save cycle, using
 * Counter as a registered load and save handler to show which values persist.
 */
using UnityEngine;
using Xunit;

public class CoreGameStateTests : TestScene
{
	[Fact]
	public void CoreValuesComeFromTheShippedXml()
	{
		Boot();
		CoreValues values = CoreValues.Get();
		Assert.Equal(new[] { 10, 20, 40 }, values.SupplyRunCosts.ToArray());
		Assert.Equal(6, values.SupplyRunChances.Count);
		Assert.Equal(240, values.SupplyRunInterval);
		Assert.Equal(2, values.SupplyRunFreeRewardIndex);
		Assert.Equal(0.3f, values.OfferPanelWeights[1]);
	}

	/// <summary>
	/// A load and save handler pair: Load falls back to 0 and "none" when its keys are missing, and
	/// Save writes both values under the Test keys.
	/// </summary>
	class Counter
	{
		public int Count;
		public string Name;
		public void Load(PTKeyValueStore kvs) { Count = kvs.GetInt("Test.Count", 0); Name = kvs.GetString("Test.Name", "none"); }
		public void Save(PTKeyValueStore kvs) { kvs.SetInt("Test.Count", Count); kvs.SetString("Test.Name", Name); }
	}

	static Counter FreshGameData()
	{
		GameData.Init();
		Counter counter = new Counter();
		GameData.GetInstance().RegisterSaveGameHandlers(counter.Load, counter.Save);
		GameData.GetInstance().LoadSaveGame();
		return counter;
	}

	[Fact]
	public void SavedValueIsWrittenWhenRequestedAndSurvivesAFreshLoad()
	{
		Boot();
		Counter counter = FreshGameData();
		Assert.Equal(0, counter.Count);
		Assert.Equal("none", counter.Name);

		counter.Count = 5;
		// The save text separates key and value with a tab, so a name holding a tab, a newline and
		// a backslash checks that these come back unchanged.
		counter.Name = "tab\there\nand line \\ end";
		EngineHost.Frame(0.02f);
		// A frame on its own writes nothing; the file appears only after RequestSaveGame and the
		// frame that follows.
		Assert.False(System.IO.File.Exists(SavePath));
		GameData.GetInstance().RequestSaveGame();
		EngineHost.Frame(0.02f);

		Counter reloaded = FreshGameData();
		Assert.Equal(5, reloaded.Count);
		Assert.Equal(counter.Name, reloaded.Name);

		GameData.GetInstance().ResetToDefaults();
		Assert.Equal(0, reloaded.Count);
	}
}
