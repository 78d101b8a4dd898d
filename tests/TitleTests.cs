/*
 * Title screen behaviour is checked from a fresh start: the fade-in, the panels, costume and music
 * shown, and the opening and ending that hold back the start tap. The tests also cover when an ad
 * shows, the shop and collection popups, the coin label and the language of texts. Each test
 * starts through Harness.Begin or through BeginWith, which writes saves before Init reads them.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class TitleTests
{
	// Fresh saves set by saves_p, then Init and Title as Harness.Begin does.
	private static void BeginWith(bool firstVisit_p, System.Action saves_p)
	{
		// saves_p runs between the reset and the load of Init, so Init finds its values in the
		// prefs store as at a real start.
		Harness.Fresh(firstVisit_p);
		saves_p();
		Engine.Load("Init");
		Engine.Step();
		Engine.Step();
	}

	[Fact]
	public void TitleFadesInThenShowsButtonsWithPanelByLanguageCostumeAndMusicSetting()
	{
		Harness.Begin(culture_p: "ko-KR");
		Title title = Title.instance;
		Assert.Equal(1f, title.maskWhite.color.a);
		Assert.False(title.uis.activeSelf);
		Assert.True(title.pnlTitle_kr.activeSelf);
		Assert.False(title.pnlTitle_en.activeSelf);
		Assert.Same(title.zombieBase, title.zombie);
		Assert.Equal("walk", title.zombie.CurrentClip.name);
		Assert.True(title.bgm.isPlaying);
		Engine.Run(0.5f);
		Assert.InRange(title.maskWhite.color.a, 0.01f, 0.99f);
		Assert.False(title.uis.activeSelf);
		Assert.True(Harness.RunUntil(() => title.uis.activeSelf, 1f));
		Assert.Equal(0f, title.maskWhite.color.a);

		// A later visit under the default culture, with costume 2 saved and music muted.
		BeginWith(false, () => { ObscuredPrefs.SetInt("EQUIP", 2); AudioManager.SetMuteBgm(true); });
		title = Title.instance;
		Assert.True(title.pnlTitle_en.activeSelf);
		Assert.False(title.pnlTitle_kr.activeSelf);
		// The worn costume is a clone named after index 2 that replaces the hidden base zombie.
		Assert.False(title.zombieBase.gameObject.activeSelf);
		Assert.Equal("Zombie_equip02(Clone)", title.zombie.name);
		Assert.True(title.zombie.gameObject.activeInHierarchy);
		Assert.Equal("walk", title.zombie.CurrentClip.name);
		Assert.False(title.bgm.isPlaying);
		Assert.Equal(0f, title.bgm.volume);
	}

	[Fact]
	public void OpeningCannotBeSkippedOnTheVeryFirstPlayButCanLater()
	{
		Harness.Begin(firstVisit_p: true);
		GameObject opening = Harness.Find("Title/pnlOpening");
		Assert.True(opening.activeSelf);
		// On the first visit, a tap at one second leaves the opening up, and only a tap after the
		// full OPENING_SECONDS closes it.
		Assert.True(opening.animation.isPlaying);
		Engine.Run(1f);
		Harness.Click("Title/pnlOpening/btnOpening");
		Assert.True(opening.activeSelf);
		Engine.Run(Layouts.OPENING_SECONDS);
		Harness.Click("Title/pnlOpening/btnOpening");
		Assert.False(opening.activeSelf);

		Harness.Begin(firstVisit_p: true);
		opening = Harness.Find("Title/pnlOpening");
		// Once a game has been played, a tap closes the opening at once and the mask jumps to
		// opaque white, then fades out.
		PlayerInfo.instance.gamePlayNum = 1;
		Engine.Run(1f);
		Assert.Equal(0f, Title.instance.maskWhite.color.a);
		Harness.Click("Title/pnlOpening/btnOpening");
		Assert.False(opening.activeSelf);
		Assert.Equal(1f, Title.instance.maskWhite.color.a);
		Assert.True(Harness.RunUntil(() => Title.instance.maskWhite.color.a == 0f, 1f));
	}

	[Fact]
	public void EndingPlaysBeforeTheOpeningAndATapAfterItEndsDismissesItThenStarts()
	{
		BeginWith(true, () => Title.endingEpisodeIndex = 0);
		GameObject ending = Harness.Find("Title/pnlEndings0");
		Assert.True(ending.activeSelf);
		Assert.True(ending.animation.isPlaying);
		Assert.False(Harness.Find("Title/pnlOpening").activeSelf);
		Engine.Run(2.5f);
		// A tap 2.5 seconds in neither closes the ending nor clears the pending index.
		Harness.Click("Title/btnStart");
		Assert.True(ending.activeSelf);
		Assert.Equal(0, Title.endingEpisodeIndex);

		Engine.Run(Layouts.ENDING_SECONDS);
		// After ENDING_SECONDS a tap closes the ending and resets the index to -1, and only a
		// later tap starts the game.
		Harness.Click("Title/btnStart");
		Assert.False(ending.activeSelf);
		Assert.Equal(-1, Title.endingEpisodeIndex);
		Engine.Run(1f);
		Assert.Equal("Title", Application.loadedLevelName);
		Harness.Click("Title/btnStart");
		Assert.True(Harness.RunUntil(() => Application.loadedLevelName == "Play", 2f));
	}

	[Fact]
	public void AnAdShowsOnReturnAtPlayCountsFiveEightElevenOnly()
	{
		// The two arrays pair up by position: play counts 5, 8 and 11 each show one ad on return,
		// while 4 and 6 show none. Count 5 on a first visit also shows none, so the visit flag
		// decides as well as the count.
		int[] counts = { 5, 8, 11, 4, 6, 5 };
		int[] ads = { 1, 1, 1, 0, 0, 0 };
		for (int i = 0; i < counts.Length; i++)
		{
			int before = AdManager.shownCount;
			// The last one is a first visit.
			BeginWith(i == counts.Length - 1, () => ObscuredPrefs.SetInt("PLAYNUM", counts[i]));
			Assert.Equal(counts[i], PlayerInfo.instance.gamePlayNum);
			Assert.Equal(ads[i], AdManager.shownCount - before);
		}
	}

	[Fact]
	public void ShopShowsLevelAndCostBuysWhenAffordableAndShowsInfoWhileHeld()
	{
		Harness.Begin();
		PlayerInfo.instance.coin = 30;
		Engine.Run(1f);
		Harness.Click("Title/uis/btnShop");
		Engine.Step();
		UILabel level = Harness.Get<UILabel>("Title/popupShop/slots0/lblNowValue");
		UILabel cost = Harness.Get<UILabel>("Title/popupShop/slots0/lblCost");
		// Slot 0 costs 25 at level 0, and slot 3 costs 1,000, which 30 coins can't pay, so its
		// cost carries the red prefix.
		Assert.Equal("lv.0", level.text);
		Assert.Equal("25", cost.text);
		Assert.Equal("[FF0000]1,000", Harness.Get<UILabel>("Title/popupShop/slots3/lblCost").text);

		Harness.Click("Title/popupShop/slots0/btnBuy");
		// Buying leaves 30 - 25 = 5 coins, raises the level to 1 and saves ability and coins at
		// once. The next cost, 27, is more than 5, so it turns red and the buy button is disabled.
		Assert.Equal(5, PlayerInfo.instance.coin);
		Assert.Equal("lv.1", level.text);
		Assert.Equal("[FF0000]27", cost.text);
		Assert.Equal(1, ObscuredPrefs.GetInt("defense"));
		Assert.Equal(5, ObscuredPrefs.GetInt("COIN"));
		Assert.False(Harness.Get<UIButton>("Title/popupShop/slots0/btnBuy").isEnabled);
		Harness.Click("Title/popupShop/slots0/btnBuy");
		Assert.Equal(5, PlayerInfo.instance.coin);
		Assert.Equal(1, PlayerInfo.GetAbility("defense"));

		PlayerInfo.instance.coin = 1000;
		Harness.Click("Title/uis/btnShop");
		// With exactly 1000 coins the red prefix goes, so an equal amount counts as affordable.
		Assert.Equal("1,000", Harness.Get<UILabel>("Title/popupShop/slots3/lblCost").text);

		// The information popup lives only while the button is held, and its background is 50
		// larger than the text each way.
		Harness.Press("Title/popupShop/slots0/btnInfo");
		UIPopupInformation info = Title.instance.popupInformation;
		Assert.True(info.gameObject.activeSelf);
		Assert.Equal("The higher the level\n\ndefense increases.", info.text.text);
		Assert.Equal(info.text.width + 50, info.back.width);
		Assert.Equal(info.text.height + 50, info.back.height);
		Harness.Release("Title/popupShop/slots0/btnInfo");
		Assert.False(info.gameObject.activeSelf);
	}

	[Fact]
	public void CollectionsLightPiecesShowInfoToggleACompleteCostumeAndSaveOnCloseOnlyIfChanged()
	{
		Harness.Begin();
		for (int i = 1; i <= 5; i++) PlayerInfo.SetCollectionData("equip", 1, i, true);
		PlayerInfo.SetCollectionData("equip", 0, 2, true);
		Engine.Run(1f);
		Harness.Click("Title/uis/btnCollections");
		Engine.Step();
		string slot = "Title/popupCollections/equipSlots";
		// Row 1 has pieces 1 to 5, which lights every sprite in it, sprites0 included, at full
		// red. Row 0 has only piece 2, so only sprites2 is lit and the rest stay at 0.15.
		for (int i = 0; i <= 5; i++) Assert.Equal(1f, Harness.Get<UISprite>(slot + "1/sprites" + i).color.r);
		Assert.Equal(1f, Harness.Get<UISprite>(slot + "0/sprites2").color.r);
		Assert.Equal(0.15f, Harness.Get<UISprite>(slot + "0/sprites1").color.r);
		Assert.Equal(0.15f, Harness.Get<UISprite>(slot + "0/sprites0").color.r);

		UILabel info = Title.instance.popupInformation.text;
		Harness.Press("Title/popupCollections/friendSlots2/btnResult");
		Assert.Equal(TextData.GetText("COLLECTION_INFO") + "\n\n" + TextData.GetText("FRIEND_INFO_02"), info.text);
		Assert.Contains("Skull Thrower", info.text);
		Harness.Release("Title/popupCollections/friendSlots2/btnResult");
		Assert.False(info.gameObject.activeInHierarchy);

		// An incomplete costume is not worn.
		Harness.Click(slot + "0/btnResult");
		Assert.Equal(-1, PlayerInfo.instance.equip);
		Harness.Click(slot + "1/btnResult");
		// Choosing the complete row 1 wears costume 1, shows its text and marks only that row as
		// selected.
		Assert.EndsWith("\n\nRudolph Costume.\nFull health has slightly increased.", info.text);
		Assert.Equal(1, PlayerInfo.instance.equip);
		Assert.True(Harness.Find(slot + "1/pnlSelect").activeSelf);
		Assert.False(Harness.Find(slot + "0/pnlSelect").activeSelf);
		Harness.Click("Title/popupCollections/btnClose");
		// Closing saves the choice and swaps the title zombie for a clone of costume 1.
		Assert.Equal(1, ObscuredPrefs.GetInt("EQUIP"));
		GameObject worn = Title.instance.zombie.gameObject;
		Assert.Equal("Zombie_equip01(Clone)", worn.name);
		Assert.False(Title.instance.zombieBase.gameObject.activeSelf);

		Harness.Click("Title/uis/btnCollections");
		Assert.True(Harness.Find(slot + "1/pnlSelect").activeSelf);
		Harness.Click(slot + "1/btnResult");
		Assert.Equal(-1, PlayerInfo.instance.equip);
		Assert.False(Harness.Find(slot + "1/pnlSelect").activeSelf);
		Harness.Click("Title/popupCollections/btnClose");
		Assert.Equal(-1, ObscuredPrefs.GetInt("EQUIP"));
		Assert.Same(Title.instance.zombieBase, Title.instance.zombie);
		Assert.True(Title.instance.zombie.gameObject.activeSelf);
		// The costume clone has been destroyed, which Unity's overloaded equality reports as null.
		Assert.True(worn == null);

		// No change, no save.
		PlayerInfo.instance.coin = 9;
		Harness.Click("Title/uis/btnCollections");
		Harness.Click("Title/popupCollections/btnClose");
		Assert.Equal(0, ObscuredPrefs.GetInt("COIN"));
	}

	[Fact]
	public void TitleCoinLabelShowsTheCoinsAndFollowsAChange()
	{
		BeginWith(false, () => ObscuredPrefs.SetInt("COIN", 120));
		UILabel label = Harness.Get<UILabel>("Title/uis/coin/lblCoin");
		Assert.True(Harness.RunUntil(() => Title.instance.uis.activeSelf, 1f));
		Engine.Step();
		Assert.Equal("x120", label.text);
		PlayerInfo.AddCoin(5);
		Engine.Step();
		Assert.Equal("x125", label.text);
	}

	[Fact]
	public void TextsAreKoreanUnderAKoreanCultureEnglishOtherwiseAndEmptyForAnUnknownKey()
	{
		Harness.Begin(culture_p: "ko-KR");
		Assert.Equal("미이라 코스튬.\n체력이 아주 조금 증가합니다.", TextData.GetText(TextData.EQUIP_INFO_02));
		// Under Korean, EQUIP_INFO_03 reads as the empty string, and an unknown key reads empty in
		// English too.
		Assert.Equal("", TextData.GetText(TextData.EQUIP_INFO_03));
		Harness.Begin();
		Assert.Equal("Mummy Costume.\nFull health has slightly increased.", TextData.GetText(TextData.EQUIP_INFO_02));
		Assert.Equal(0, TextData.GetText("NO_SUCH_KEY").Length);
	}
}
