/*
 * Checks small parts one at a time: camera preset easing, the MathDatas helpers, SecurityNumber
 * values while keys move, the start button's sprite flip, an enemy's sorting order and comma
 * number formatting. Each test starts its own scene through Harness except the culture test, which
 * only changes CurrentCulture and puts it back.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

public class PartTests
{
	[Fact]
	public void CameraPresetsEaseYawAndDistanceToTheirTargetsThenStop()
	{
		Harness.Begin("Play");
		Transform root = Harness.Find("GameCameraManager").transform;
		Transform cam = GameCameraManager.instance.mainGameCamera.transform;
		// Each preset gives a target yaw and camera z; SetCameraInit brings them back to 180 and
		// 0.
		AssertPreset(root, cam, GameCameraManager.instance.SetCameraPreset_PlayerSpecial, 255f, 600f);
		AssertPreset(root, cam, GameCameraManager.instance.SetCameraPreset_EnemySpecial, 105f, 600f);
		AssertPreset(root, cam, GameCameraManager.instance.SetCameraInit, 180f, 0f);
	}

	/// <summary>
	/// Checks one eased move: the first frame covers part of the yaw gap, two seconds reach the
	/// target, and 0.2 s more changes nothing at all, so the easing has stopped and is not still
	/// creeping.
	/// </summary>
	private static void AssertPreset(Transform root_p, Transform cam_p, System.Action preset_p, float yaw_p, float z_p)
	{
		float yaw = root_p.localEulerAngles.y;
		preset_p();
		Engine.Step();
		// 30% of the gap in one frame, not a jump.
		Assert.Equal(yaw + (yaw_p - yaw) * 0.3f, root_p.localEulerAngles.y, 2);
		Engine.Run(2f);
		// A precision of 0 compares whole degrees and whole units.
		Assert.Equal(yaw_p, root_p.localEulerAngles.y, 0);
		Assert.Equal(z_p, cam_p.localPosition.z, 0);
		Vector3 angles = root_p.localEulerAngles, pos = cam_p.localPosition;
		Engine.Run(0.2f);
		// Vectors are compared exactly, so any drift after settling would fail.
		Assert.Equal(angles, root_p.localEulerAngles);
		Assert.Equal(pos, cam_p.localPosition);
	}

	[Fact]
	public void MathDatasEasesRoundsReadsDictionariesAndWrapsAngles()
	{
		Harness.Begin();
		// Starting at 10 and changing by 20, the halfway values are 15 for easeIn, 25 for easeOut
		// and 20 for easeInOut, and easeOut holds 30 past the end.
		Assert.Equal(new[] { 10f, 15f, 30f }, new[] { MathDatas.easeIn(0f, 10f, 20f, 1f, 2f), MathDatas.easeIn(1f, 10f, 20f, 1f, 2f), MathDatas.easeIn(2f, 10f, 20f, 1f, 2f) });
		Assert.Equal(new[] { 10f, 25f, 30f, 30f }, new[] { MathDatas.easeOut(0f, 10f, 20f, 1f, 2f), MathDatas.easeOut(1f, 10f, 20f, 1f, 2f), MathDatas.easeOut(2f, 10f, 20f, 1f, 2f), MathDatas.easeOut(3f, 10f, 20f, 1f, 2f) });
		Assert.Equal(new[] { 10f, 20f, 30f }, new[] { MathDatas.easeInOut(0f, 10f, 20f, 1f, 2f), MathDatas.easeInOut(1f, 10f, 20f, 1f, 2f), MathDatas.easeInOut(2f, 10f, 20f, 1f, 2f) });
		// 2.46 rounds to 2.5, but 0.25 gives 0.2, so a half is not rounded up here.
		Assert.Equal(2.5f, MathDatas.GetRoundOneDecimalPlace(2.46f), 4);
		Assert.Equal(0.2f, MathDatas.GetRoundOneDecimalPlace(0.25f), 4);
		Dictionary<string, string> dic = new Dictionary<string, string> { { "empty", "" }, { "n", "42" } };
		// GetIntFromDic gives 0 for a null dictionary, a missing key or an empty string.
		Assert.Equal(0, MathDatas.GetIntFromDic(null, "n"));
		Assert.Equal(0, MathDatas.GetIntFromDic(dic, "missing"));
		Assert.Equal(0, MathDatas.GetIntFromDic(dic, "empty"));
		Assert.Equal(42, MathDatas.GetIntFromDic(dic, "n"));
		// Sin and Cos take degrees and wrap them: 330 equals -30 exactly, and 390 acts as 30.
		Assert.Equal(MathDatas.Sin(330), MathDatas.Sin(-30));
		Assert.Equal(-0.5f, MathDatas.Sin(-30), 4);
		Assert.Equal(0.5f, MathDatas.Sin(390), 4);
		Assert.Equal(MathDatas.Cos(330), MathDatas.Cos(-30));
		Assert.Equal(Mathf.Cos(30f * Mathf.Deg2Rad), MathDatas.Cos(390), 4);
	}

	[Fact]
	public void SecurityNumberKeepsRegisteredValuesWhileKeysMove()
	{
		Harness.Begin("Play");
		Xint i = new Xint(1234);
		Xfloat f = new Xfloat(-3.7f);
		Xbool yes = new Xbool(true), no = new Xbool(false);
		SecurityNumber.RegisterUnsearchableInt(i);
		SecurityNumber.RegisterUnsearchableFloat(f);
		SecurityNumber.RegisterUnsearchableBool(yes);
		SecurityNumber.RegisterUnsearchableBool(no);
		// key is read after registering, so the check below shows it changed across the frames.
		int key = SecurityNumber.key;
		for (int n = 0; n < 3; n++)
		{
			// boolKey is moved three times with a Step after each, and every registered value must
			// still read back unchanged.
			SecurityNumber.boolKey += 13;
			Engine.Step();
		}
		Assert.NotEqual(key, SecurityNumber.key);
		Assert.Equal(1234, i.Get());
		Assert.Equal(-3.7f, f.Get());
		Assert.True(yes.Get());
		Assert.False(no.Get());
	}

	[Fact]
	public void StartButtonFlipsItsSpritesOneEachInterval()
	{
		Harness.Begin();
		UISprite sprite = Harness.Get<UISprite>("Title/btnStart/sprite");
		// The sprite holds through 0.45 s and changes within the next 0.15, so each name lasts
		// about half a second.
		Assert.True(Harness.RunUntil(() => sprite.spriteName == "btn_start0", 0.6f));
		Engine.Run(0.45f);
		Assert.Equal("btn_start0", sprite.spriteName);
		Assert.True(Harness.RunUntil(() => sprite.spriteName == "btn_start1", 0.15f));
		Engine.Run(0.45f);
		Assert.Equal("btn_start1", sprite.spriteName);
		Assert.True(Harness.RunUntil(() => sprite.spriteName == "btn_start0", 0.15f));
	}

	[Fact]
	public void EnemyRenderersTakeTheFixersSortingOrderWhenItChanges()
	{
		Harness.Begin("Play");
		// Pool slot 0 is set up by hand, as Place does in FieldTests, 3 ahead of the player.
		Enemy e = GamePlay.instance.enemiesResource[0];
		e.gameObject.SetActive(true);
		e.Init(0);
		GamePlay.instance.enemiesUsing.Add(e);
		e.transform.localPosition = GamePlay.instance.player.transform.localPosition + new Vector3(3f, 0f, 0f);
		Engine.Step();
		Renderer r = e.ani.GetComponent<Renderer>();
		// The renderer starts at order 5, and a new layerNum on the fixer reaches it by the next
		// Step.
		Assert.Equal(5, r.sortingOrder);
		e.GetComponent<RendererSortingLayerFixer>().layerNum = 9;
		Engine.Step();
		Assert.Equal(9, r.sortingOrder);
	}

	[Fact]
	public void CommaNumberUsesCommasUnderAnyCulture()
	{
		CultureInfo old = CultureInfo.CurrentCulture;
		try
		{
			// de-DE groups digits with dots, so the commas show that GetCommaNumber does not
			// follow the culture. The finally block puts the old culture back even if the assert
			// fails.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			Assert.Equal("1,234,567", Util.GetCommaNumber(1234567));
		}
		finally { CultureInfo.CurrentCulture = old; }
	}
}
