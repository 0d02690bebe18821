using UnityEngine;
using Xunit;

public class SceneDataTests : TestScene
{
	[Fact]
	public void TheFrontEndStartsItsDefaultMusic()
	{
		Boot();
		PTMusic music = Scene.Audio();
		new GameObject("[CurrencyBar]").AddComponent<UICurrencyBar>();
		Scene.Dialogs();
		Scene.FrontEnd();
		EngineHost.Frames(20, 0.1f);
		Assert.True(music.IsMusicPlaying());
		Assert.Equal("Front End", music.GetCurrentClipMusicID());
	}
}
