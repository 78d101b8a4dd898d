/*
 * Plays the Play scene through its controls and HUD: steering by touch and the revert button, the
 * HUD and scenery, rage, the start and last rage abilities, late enemies and the ending, game
 * over, options and knockback. RunQuiet moves time on and, every frame, switches off each enemy in
 * use and empties enemiesUsing. Energy and speed therefore change only through hunger or the
 * test's own Damage calls. MoveTo sets the distance walked, and Using finds an active enemy by its
 * base animation.
 */
using System.Linq;
using System.Text.RegularExpressions;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class PlayTests
{
	/// <summary>
	/// Runs frames with the road kept clear of enemies, so no bite or hit changes energy or speed.
	/// </summary>
	private static void RunQuiet(float seconds_p)
	{
		// The frame count is rounded to the nearest whole number, so 0.1 s is a fixed number of
		// frames.
		for (int i = 0; i < Mathf.RoundToInt(seconds_p * Engine.FRAMES_PER_SECOND); i++)
		{
			Engine.Step();
			// Enemies are switched off and the list cleared here, without going through
			// RemoveEnemy.
			foreach (Enemy e in GamePlay.instance.enemiesUsing) e.gameObject.SetActive(false);
			GamePlay.instance.enemiesUsing.Clear();
		}
	}

	private static void MoveTo(float distance_p)
	{
		// The player is put at playerStartXforDistance plus the distance, with y and z set to 0.
		GamePlay.instance.player.transform.localPosition = new Vector3(GamePlay.instance.playerStartXforDistance + distance_p, 0f, 0f);
	}

	private static Enemy Using(int type_p)
	{
		// baseAnimations is indexed by type, and an enemy counts as a type when that animation
		// object is active. The result is null when no enemy of the type is in use.
		return GamePlay.instance.enemiesUsing.FirstOrDefault(e => e.baseAnimations[type_p].gameObject.activeSelf);
	}

	[Fact]
	public void HoldingTheScreenOrRevertGoesLeftReleaseGoesRightAndTheMarkerFades()
	{
		Harness.Begin("Play");
		RunQuiet(0.3f);
		GamePlayer player = GamePlay.instance.player;
		// With no input the player walks right.
		Assert.True(player.rigidbody2D.velocity.x > 0f);

		// A press turns the player and every friend left at once, disables revert and shows the
		// marker at the press point, which Harness.Press puts at the centre of the screen.
		Harness.Press("UIPlay/btnTouchScreen");
		Assert.Equal(-1, player.GetDir());
		Assert.True(player.rigidbody2D.velocity.x < 0f);
		Assert.All(GamePlay.instance.friends, f => Assert.Equal(-1, f.GetDir()));
		Assert.False(Harness.Get<UIButton>("UIPlay/btnRevert").isEnabled);
		GameObject marker = Harness.Find("UIPlay/screenIcon_revert");
		Assert.True(marker.activeSelf);
		Assert.Equal(UICamera.currentCamera.ScreenToWorldPoint(new Vector2(Screen.width / 2f, Screen.height / 2f)).x, marker.transform.position.x);
		// The disabled revert button does not turn it back.
		Harness.Release("UIPlay/btnRevert");
		Assert.Equal(-1, player.GetDir());

		// Releasing turns everyone right again and enables revert.
		Harness.Release("UIPlay/btnTouchScreen");
		Assert.Equal(1, player.GetDir());
		Assert.True(player.rigidbody2D.velocity.x > 0f);
		Assert.All(GamePlay.instance.friends, f => Assert.Equal(1, f.GetDir()));
		Assert.True(Harness.Get<UIButton>("UIPlay/btnRevert").isEnabled);
		// The marker fades: after 0.8 s it still shows with alpha under 0.3, and it is gone within
		// 0.2 s more.
		RunQuiet(0.8f);
		Assert.True(marker.activeSelf);
		Assert.True(Harness.Get<UISprite>("UIPlay/screenIcon_revert/uisprite").color.a < 0.3f);
		Assert.True(Harness.RunUntil(() => !marker.activeSelf, 0.2f));

		// Holding the revert button steers just as holding the screen does.
		Harness.Press("UIPlay/btnRevert");
		Assert.Equal(-1, player.GetDir());
		Assert.True(player.rigidbody2D.velocity.x < 0f);
		Harness.Release("UIPlay/btnRevert");
		Assert.Equal(1, player.GetDir());
	}

	[Fact]
	public void HudShowsStreetScoreEnergyAndVignetteWhileSceneryRecyclesAndCloudLoops()
	{
		Harness.Begin("Play");
		RunQuiet(0.5f);
		GamePlay play = GamePlay.instance;
		UIPlay ui = UIPlay.instance;
		float energy = ui.pgbEnergy.value, cloudX = play.cloud.transform.localPosition.x;
		// The tile behind, at -12.1, falls over 14 behind at about 2: it jumps ahead and re-rolls.
		Background tile = play.backgrounds[1];
		Assert.Equal(-12.1f, tile.transform.localPosition.x, 3);
		// The trees and elements are hidden so that the re-roll shows when they come back on.
		tile.treeGroup.SetActive(false);
		foreach (GameObject e in tile.elements) e.SetActive(false);
		RunQuiet(1f);
		// Hunger: 4 a second of 100.
		Assert.InRange(energy - ui.pgbEnergy.value, 0.038f, 0.042f);
		// There is no red in the vignette at full health.
		Assert.Equal(0f, ui.pnlVignetting0.color.r);
		Assert.True(play.cloud.transform.localPosition.x < cloudX);
		// The cloud put at -3.93 wraps round and sits between -0.1 and 0 one second later.
		play.cloud.transform.localPosition = new Vector3(-3.93f, 2f, 2f);
		RunQuiet(1f);
		Assert.InRange(play.cloud.transform.localPosition.x, -0.1f, 0f);
		// The tile now stands at 12.1, 24.2 ahead of where it was.
		Assert.Equal(12.1f, tile.transform.localPosition.x, 3);
		Assert.True(tile.treeGroup.activeSelf);
		Assert.Contains(tile.elements, e => e.activeSelf);

		float guideX = play.stageGuide.transform.localPosition.x;
		// Streets are 20 units long: 20.5 walked shows 2st and 41 shows 3st. The guide stays at
		// first, moves to 40 once 31 is walked, and stays there.
		MoveTo(20.5f);
		RunQuiet(0.1f);
		Assert.Equal("2st", ui.lblStreet.text);
		Assert.Equal(guideX, play.stageGuide.transform.localPosition.x);
		MoveTo(31f);
		RunQuiet(0.1f);
		Assert.Equal(40f, play.stageGuide.transform.localPosition.x);
		play.AddScore(100f);
		MoveTo(41f);
		RunQuiet(0.1f);
		Assert.Equal("3st", ui.lblStreet.text);
		// The score label has a comma and must fall between 1,120 and 1,139.
		Assert.Matches(new Regex("^1,1[23][0-9]$"), ui.lblScore.text);
		Assert.Equal(40f, play.stageGuide.transform.localPosition.x);

		// Damage leaves 15 of 100 energy, and the vignette is about half red. Another 10 leaves 5,
		// and the red rises by more than 0.3.
		play.player.Damage(play.player.GetEnergyValue() * 100f - 15f, play.player.GetSpeed());
		RunQuiet(0.1f);
		float red = ui.pnlVignetting0.color.r;
		Assert.InRange(red, 0.4f, 0.6f);
		play.player.Damage(10f, play.player.GetSpeed());
		RunQuiet(0.1f);
		Assert.True(ui.pnlVignetting0.color.r > red + 0.3f);
	}

	[Fact]
	public void TenMenFillRageWhoseButtonBringsRedSkyFireAndDoubleSpeedForFiveSeconds()
	{
		Harness.Begin("Play");
		RunQuiet(0.5f);
		GamePlay play = GamePlay.instance;
		GamePlayer player = play.player;
		// The same pooled enemy is eaten each time. Nine men leave the rage button hidden, and the
		// tenth shows it.
		for (int i = 0; i < 9; i++) player.EatMan(play.enemiesResource[0]);
		RunQuiet(0.1f);
		Assert.False(Harness.Find("UIPlay/btnRage").activeSelf);
		player.EatMan(play.enemiesResource[0]);
		RunQuiet(0.1f);
		Assert.True(Harness.Find("UIPlay/btnRage").activeSelf);

		// Rage is set as the button is pressed: red sky and fire take the place of the moon and
		// cloud.
		Harness.Press("UIPlay/btnRage");
		Assert.True(player.GetIsRage());
		Assert.False(player.GetIsSpecialRage());
		Assert.True(play.sky_red.activeSelf && play.fire.activeSelf);
		Assert.False(play.moon.activeSelf || play.cloud.activeSelf);
		RunQuiet(0.2f);
		// Speed climbs toward 2 without jumping there and reaches it half a second later.
		Assert.InRange(player.GetSpeed(), 1.1f, 1.9f);
		float energy = player.GetEnergyValue();
		// A hit during rage costs no energy, and the button hides once it has been used.
		player.Damage(50f, player.GetSpeed());
		RunQuiet(0.5f);
		Assert.Equal(2f, player.GetSpeed());
		Assert.Equal(energy, player.GetEnergyValue());
		Assert.False(Harness.Find("UIPlay/btnRage").activeSelf);

		// Rage is still on after 4.7 s and off after 5.1 s, which brackets five seconds.
		RunQuiet(4f);
		Assert.True(player.GetIsRage());
		RunQuiet(0.4f);
		Assert.False(player.GetIsRage());
		Assert.False(play.sky_red.activeSelf || play.fire.activeSelf);
		Assert.True(play.moon.activeSelf && play.cloud.activeSelf);
		RunQuiet(1f);
		// Speed falls back to 1 within a second after rage.
		Assert.Equal(1f, player.GetSpeed());
	}

	[Fact]
	public void StartRageSpendsOneForASpecialRageAndLastRageGivesTenSecondsBeforeDeath()
	{
		Harness.Begin();
		PlayerInfo.SetAbility(PlayerInfo.ABILITY_STARTRAGE, 1);
		PlayerInfo.SetAbility(PlayerInfo.ABILITY_LASTRAGE, 1);
		Harness.Play();
		RunQuiet(0.3f);
		GamePlayer player = GamePlay.instance.player;
		// Start rage fires by itself as a special rage, with the sky red, and spends its single
		// charge.
		Assert.True(player.GetIsRage() && player.GetIsSpecialRage());
		Assert.True(GamePlay.instance.sky_red.activeSelf);
		Assert.Equal(0, PlayerInfo.GetAbility(PlayerInfo.ABILITY_STARTRAGE));
		RunQuiet(5f);
		Assert.False(player.GetIsRage());

		// With last rage, a deadly hit leaves the player alive and raging and spends the charge.
		// Death then comes between 9.9 and 10.2 s later.
		player.Damage(1000f, player.GetSpeed());
		RunQuiet(0.1f);
		Assert.False(player.IsDie());
		Assert.True(player.GetIsRage());
		Assert.Equal(0, PlayerInfo.GetAbility(PlayerInfo.ABILITY_LASTRAGE));
		RunQuiet(9.8f);
		Assert.False(player.IsDie());
		RunQuiet(0.3f);
		Assert.True(player.IsDie());
	}

	[Fact]
	public void OldmanPastFiftyJasonPastOneNinetyAndKillingJasonSlowsIntoTheEnding()
	{
		Harness.Begin("Play");
		Engine.Run(0.2f);
		// No oldman shows near the start, one shows once 51 is walked, and Jason shows only after
		// 191.
		Assert.Null(Using(Enemy.OLDMAN));
		MoveTo(51f);
		Engine.Step();
		Assert.NotNull(Using(Enemy.OLDMAN));
		Assert.Null(Using(Enemy.JASON));
		MoveTo(191f);
		Engine.Run(0.2f);
		Enemy jason = Using(Enemy.JASON);
		Assert.NotNull(jason);

		// Killing Jason at once sets ending 0 and halves the time scale. Play is still loaded a
		// second later, Title follows within two more, and the time scale is back at 1.
		jason.Die();
		Assert.Equal(0, Title.endingEpisodeIndex);
		Assert.Equal(0.5f, Time.timeScale);
		Engine.Run(1f);
		Assert.Equal("Play", Application.loadedLevelName);
		Assert.True(Harness.RunUntil(() => Application.loadedLevelName == "Title", 2f));
		Assert.Equal(1f, Time.timeScale);
		Engine.Step();
		// Title shows the first ending panel and plays its animation.
		Assert.True(Harness.Find("Title/pnlEndings0").activeSelf);
		Assert.True(Harness.Get<Animation>("Title/pnlEndings0").isPlaying);
	}

	[Fact]
	public void EnergyOutKillsCountsThePlayFadesInGameOverAndATapGoesToTitle()
	{
		Harness.Begin("Play");
		RunQuiet(0.3f);
		GamePlayer player = GamePlay.instance.player;
		int plays = PlayerInfo.instance.gamePlayNum;
		player.Damage(1000f, player.GetSpeed());
		Engine.Step();
		// A single Step is enough for death: the die clip plays, velocity drops to 0, and the play
		// count has not changed yet.
		Assert.True(player.IsDie());
		Assert.Equal("die", player.ani.CurrentClip.name);
		Assert.Equal(0f, player.rigidbody2D.velocity.x);
		Assert.Equal(plays, PlayerInfo.instance.gamePlayNum);
		// The dead do not steer.
		Harness.Press("UIPlay/btnTouchScreen");
		Assert.Equal(1, player.GetDir());

		GameObject over = Harness.Find("UIPlay/popupGameOver");
		Assert.False(over.activeSelf);
		// Game over shows within 1.1 s, and by then the saved play count has gone up by one.
		Assert.True(Harness.RunUntil(() => over.activeSelf, 1.1f));
		Assert.Equal(plays + 1, ObscuredPrefs.GetInt("PLAYNUM"));
		UISprite mask = Harness.Get<UISprite>("UIPlay/popupGameOver/pnlMask");
		// The mask fades in from below half to full alpha within 0.5 s.
		Assert.True(mask.color.a < 0.5f);
		Assert.True(Harness.RunUntil(() => mask.color.a == 1f, 0.5f));
		// A tap on the game over screen loads Title on the next frame.
		Harness.Click("UIPlay/popupGameOver/btnTouchScreen");
		Engine.Step();
		Assert.Equal("Title", Application.loadedLevelName);
	}

	[Fact]
	public void OptionsPauseMuteSoundAndMusicKeptAcrossReloadAndHomeCountsThePlay()
	{
		Harness.Begin("Play");
		RunQuiet(0.3f);
		Transform player = GamePlay.instance.player.transform;
		Harness.Click("UIPlay/btnOption");
		Assert.True(Harness.Find("UIPlay/popupOption").activeSelf);
		// Options pause the game: the time scale is 0, and the player does not move for 0.5 s.
		Assert.Equal(0f, Time.timeScale);
		float x = player.localPosition.x;
		Engine.Run(0.5f);
		Assert.Equal(x, player.localPosition.x);

		Harness.Click("UIPlay/popupOption/btnSoundOff");
		Assert.True(Harness.Find("UIPlay/popupOption/btnSoundOn").activeSelf);
		Assert.False(Harness.Find("UIPlay/popupOption/btnSoundOff").activeSelf);
		AudioSource sound = AudioManager.instance.sound;
		// lastOneShot is cleared first, so only a sound played after muting would show up.
		sound.lastOneShot = null;
		AudioManager.PlaySound(AudioManager.SOUND.BITE);
		Assert.Null(sound.lastOneShot);
		Harness.Click("UIPlay/popupOption/btnBgmOff");
		Assert.False(AudioManager.instance.bgm.isPlaying);
		Assert.True(Harness.Find("UIPlay/popupOption/btnBgmOn").activeSelf);
		Harness.Click("UIPlay/popupOption/btnClose");
		Assert.Equal(1f, Time.timeScale);
		Engine.Run(0.2f);
		Assert.NotEqual(x, player.localPosition.x);

		// Reloading Play keeps sound and music off, and the popup opens with both On buttons
		// showing.
		Harness.Play();
		Engine.Run(0.2f);
		Assert.False(AudioManager.instance.bgm.isPlaying);
		Harness.Click("UIPlay/btnOption");
		Engine.Step();
		Assert.True(Harness.Find("UIPlay/popupOption/btnSoundOn").activeSelf);
		Assert.True(Harness.Find("UIPlay/popupOption/btnBgmOn").activeSelf);
		Harness.Click("UIPlay/popupOption/btnSoundOn");
		Harness.Click("UIPlay/popupOption/btnBgmOn");
		AudioManager.PlaySound(AudioManager.SOUND.BITE);
		Assert.NotNull(AudioManager.instance.sound.lastOneShot);
		Assert.True(AudioManager.instance.bgm.isPlaying);
		Assert.True(Harness.Find("UIPlay/popupOption/btnSoundOff").activeSelf);

		// Dying while paused: home counts the play, once.
		int plays = PlayerInfo.instance.gamePlayNum;
		// The player dies with the option popup still open.
		GamePlay.instance.player.Damage(1000f, 0f);
		Engine.Step();
		Assert.True(GamePlay.instance.player.IsDie());
		Harness.Click("UIPlay/popupOption/btnHome");
		Engine.Step();
		Assert.Equal("Title", Application.loadedLevelName);
		// Going home sets the time scale back to 1 and counts exactly one play.
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(plays + 1, ObscuredPrefs.GetInt("PLAYNUM"));
	}

	[Fact]
	public void KnockbackTakesControlUntilItRecoversThenTheHeldDirectionHolds()
	{
		Harness.Begin("Play");
		RunQuiet(0.3f);
		GamePlayer player = GamePlay.instance.player;
		// Zero damage with speed -3 is a pure knockback.
		player.Damage(0f, -3f);
		Assert.False(player.IsControllable());
		Assert.True(player.rigidbody2D.velocity.x < 0f);
		// A press during knockback does not turn the player yet.
		Harness.Press("UIPlay/btnTouchScreen");
		Assert.Equal(1, player.GetDir());
		Engine.Step();
		Assert.False(player.IsControllable());
		Assert.True(Harness.RunUntil(() => player.IsControllable(), 1f));
		// When control returns, the held press turns the player and the friends left.
		Assert.Equal(-1, player.GetDir());
		Assert.All(GamePlay.instance.friends, f => Assert.Equal(-1, f.GetDir()));
		Harness.Release("UIPlay/btnTouchScreen");
		// Releasing turns the player back to the right.
		Assert.Equal(1, player.GetDir());
	}
}
