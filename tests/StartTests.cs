using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void LogoPlaysThenInitThenTitleKeepingPlayerInfoAndTextData()
	{
		Harness.Begin();
		Engine.Reset();
		Layouts.RegisterAll();
		Engine.Load("Logo");
		Engine.Run(1f);
		Assert.Equal("Logo", Application.loadedLevelName);
		Assert.True(Harness.Get<tk2dSpriteAnimator>("Logo/logo").Playing);
		// 30 frames at 15 fps, then a second's hold.
		Assert.True(Harness.RunUntil(() => Application.loadedLevelName == "Init", 2.2f));
		PlayerInfo info = PlayerInfo.instance;
		Engine.Step();
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.Same(info, PlayerInfo.instance);
		Assert.True(TextData.instance != null);
		Assert.Null(Program.Find("MathDatas"));
	}
}
