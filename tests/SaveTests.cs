/*
 * Player progress is saved to the prefs store and loaded back after a simulated restart, and coins
 * and the worn costume follow fixed rules.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class SaveTests
{
	[Fact]
	public void SavedProgressIsReadBackFromThePrefsFile()
	{
		Harness.Begin();
		PlayerInfo.instance.coin = 120;
		PlayerInfo.SetAbility(PlayerInfo.ABILITY_DEFENSE, 3);
		PlayerInfo.SetCollectionData(PlayerInfo.COLLECTION_FRIEND, 2, 4, true);
		PlayerInfo.instance.equip = 1;
		// Besides writing, this save raises the play count, which is why 1 is read back.
		PlayerInfo.SaveAllLocalDatasAndPlayNumPlus();

		// A new start of the program: the same file, read again.
		PlayerPrefs.path = Harness.prefsPath;
		PlayerInfo.instance.coin = 0;
		PlayerInfo.LoadAllLocalDatas();
		Assert.Equal(120, PlayerInfo.instance.coin);
		Assert.Equal(3, PlayerInfo.GetAbility(PlayerInfo.ABILITY_DEFENSE));
		Assert.True(PlayerInfo.GetCollectionData(PlayerInfo.COLLECTION_FRIEND, 2, 4));
		Assert.False(PlayerInfo.GetCollectionData(PlayerInfo.COLLECTION_FRIEND, 2, 3));
		Assert.Equal(1, PlayerInfo.instance.equip);
		Assert.Equal(1, PlayerInfo.instance.gamePlayNum);
	}

	[Fact]
	public void CoinsCapAtTenThousandAndNoSaveMeansNoCostume()
	{
		Harness.Begin();
		// With nothing saved, the worn costume index is -1.
		Assert.Equal(-1, PlayerInfo.instance.equip);
		PlayerInfo.instance.coin = 9990;
		// 9990 plus 50 would be 10040, but the total stops at the cap of 10000.
		PlayerInfo.AddCoin(50);
		Assert.Equal(10000, PlayerInfo.instance.coin);
		PlayerInfo.SaveAllLocalDatas();
		Assert.Equal(10000, ObscuredPrefs.GetInt("COIN"));
	}
}
