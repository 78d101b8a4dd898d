/*
 * The start-up path is checked: the logo scene plays and hands over to Init, and Init hands over
 * to Title with the player data and texts kept. A start tap on Title then leads into Play.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void LogoPlaysThenInitThenTitleKeepingPlayerInfoAndTextData()
	{
		Harness.Fresh();
		Engine.Load("Logo");
		Engine.Run(1f);
		Assert.Equal("Logo", Application.loadedLevelName);
		Assert.True(Harness.Get<tk2dSpriteAnimator>("Logo/logo").Playing);
		// 30 frames at 15 fps, then a second's hold.
		Assert.True(Harness.RunUntil(() => Application.loadedLevelName == "Init", 2.2f));
		PlayerInfo info = PlayerInfo.instance;
		// One frame in Init is enough to reach Title, and the same PlayerInfo object must outlive
		// the scene change.
		Engine.Step();
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.Same(info, PlayerInfo.instance);
		Assert.True(TextData.instance != null);
		Assert.Null(Program.Find("MathDatas"));
	}

	[Fact]
	public void StartTapWorksOnlyAfterTwoSecondsThenFadesIntoPlay()
	{
		Harness.Begin();
		Harness.Click("btnStart");
		// A tap after one second is ignored, so the button is still active.
		Engine.Run(1f);
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.True(Harness.Find("btnStart").activeSelf);

		Engine.Run(1.1f);
		Harness.Click("btnStart");
		Assert.False(Harness.Find("Title/btnStart").activeSelf);
		Assert.True(Harness.RunUntil(() => Application.loadedLevelName == "Play", 2f));
		Engine.Run(0.5f);
		Assert.False(GamePlay.instance.player.IsDie());
		Assert.Equal(1, GamePlay.instance.player.GetDir());
		Assert.True(GamePlay.instance.player.rigidbody2D.velocity.x > 0f);
		Assert.Equal("walk", GamePlay.instance.player.ani.CurrentClip.name);
	}
}
