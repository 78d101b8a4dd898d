/*
 * Runs the Play scene's field rules through Harness: enemies that hit or get eaten, pickups and
 * collections, friends, damage softening, spawning, recycling and drop draws. Most tests begin
 * with Stand, which loads Play with the player standing still. Place and Drop then put pooled
 * enemies and items at set offsets from the player, and the tests move time with Engine.Step,
 * Engine.Run or Run. Run also takes back every enemy the game adds on its own except the ones it
 * is given, so only the placed ones meet the player. Game state sits in statics such as
 * GamePlay.instance and PlayerInfo.instance, so each test starts over through Harness.Begin or
 * Stand.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FieldTests
{
	/// <summary>
	/// Only valid once the Play scene has loaded, so it is read after Stand or Harness.Play.
	/// </summary>
	static GamePlay Game { get { return GamePlay.instance; } }

	/// <summary>
	/// The Play scene with the player standing still (speed stat -1) and the pools filled.
	/// </summary>
	static GamePlayer Stand(System.Action setup_p = null)
	{
		Harness.Begin();
		// The speed stat is set between Begin and Play so that the Play scene starts from it. The
		// fixed offsets used by Place and Drop rely on the player staying where it is.
		PlayerInfo.instance.speed = -1f;
		// setup_p runs at the same point, for saved data the scene must see from its start, such
		// as the friend collection in the friends test.
		if (setup_p != null) setup_p();
		Harness.Play();
		// A fifth of a second of frames passes before anything is placed.
		Engine.Run(0.2f);
		return Game.player;
	}

	/// <summary>
	/// A free pooled enemy of the type, dx ahead of the player, as GamePlay hands one out.
	/// </summary>
	static Enemy Place(int type_p, float dx_p)
	{
		// List.Find returns null when every pooled enemy is active, and the next line would then
		// throw; the spawn test fills the pool to 30 on purpose.
		Enemy e = Game.enemiesResource.Find(x => !x.gameObject.activeSelf);
		e.gameObject.SetActive(true);
		e.Init(type_p);
		// Joining enemiesUsing makes the enemy one that Run removes unless it is listed in keep_p.
		Game.enemiesUsing.Add(e);
		e.transform.localPosition = Game.player.transform.localPosition + new Vector3(dx_p, 0f, 0f);
		return e;
	}

	/// <summary>
	/// The pooled item GamePlay hands out for a drop dx ahead of the player, 0.5 above the road.
	/// </summary>
	static Item Drop(int type_p, float dx_p)
	{
		// The free item is found before NewItem, so the test holds the slot that drop is expected
		// to take. Its activeSelf afterwards shows whether the drop really happened, as with the
		// friend ball that has no friend to bring.
		Item item = Game.itemsResource.Find(x => !x.gameObject.activeSelf);
		Game.NewItem(type_p, Game.player.transform.localPosition + new Vector3(dx_p, 0.5f, 0f));
		return item;
	}

	/// <summary>
	/// Runs frames, handing back every enemy GamePlay spawns by itself.
	/// </summary>
	static void Run(float seconds_p, params Enemy[] keep_p)
	{
		// The loop runs while i is below seconds times FRAMES_PER_SECOND, so a product with a
		// fraction gets one more frame than its whole part.
		for (int i = 0; i < seconds_p * Engine.FRAMES_PER_SECOND; i++)
		{
			Engine.Step();
			// ToArray loops over a copy, so RemoveEnemy can change enemiesUsing without breaking
			// the loop. With no keep_p, every enemy in use is removed each frame.
			foreach (Enemy e in Game.enemiesUsing.ToArray()) if (System.Array.IndexOf(keep_p, e) < 0) Game.RemoveEnemy(e);
		}
	}

	/// <summary>
	/// The activeSelf test comes first, and &amp;&amp; then skips CurrentClip on an effect that is
	/// not shown.
	/// </summary>
	static bool Dying(Enemy e_p) { return e_p.aniEff01.gameObject.activeSelf && e_p.aniEff01.CurrentClip.name == "die_man"; }

	/// <summary>
	/// Steps until the player is knocked back; the energy (of 100) that frame cost.
	/// </summary>
	static float HitCost(GamePlayer p_p)
	{
		// Each pass compares energy across a single Step, so the result is the cost of the frame
		// in which control was lost, scaled by 100 to read out of 100.
		for (int i = 0; i < 60; i++)
		{
			float before = p_p.GetEnergyValue();
			Engine.Step();
			if (!p_p.IsControllable()) return (before - p_p.GetEnergyValue()) * 100f;
		}
		// Assert.Fail throws. The return after it is never reached but gives the method a value on
		// every path.
		Assert.Fail("no hit");
		return 0f;
	}

	[Fact]
	public void AnAttackingManHurtsKnocksBackAndAngersButTheTankerTakesTheHit()
	{
		GamePlayer p = Stand();
		// Defense is set after the scene has started. The expected cost below shows that it still
		// counts for this hit.
		PlayerInfo.SetAbility(PlayerInfo.ABILITY_DEFENSE, 20);
		// At 0.35 ahead the man hurts the player, while the 0.1 used elsewhere gets a man eaten.
		Enemy man = Place(Enemy.BADMAN, 0.35f);
		// 5 less 20 x 0.1, and a frame's hunger.
		Assert.InRange(HitCost(p), 2.9f, 3.3f);
		// Negative speed is the knockback, away from the man ahead.
		Assert.True(p.GetSpeed() < 0f);
		Assert.True(man.emoticon.aniBody.activeSelf);
		Assert.Equal(Emoticon.ANGRY, man.emoticon.ani.spriteId);
		// Steering left during knockback does not turn the player; its direction stays 1.
		GamePlay.GoLeft();
		Assert.Equal(1, p.GetDir());
		Assert.True(Harness.RunUntil(p.IsControllable, 1f));

		Game.RemoveEnemy(man);
		// Removing the man returns him to the pool before friend 0 is called.
		Game.NewFriend(0);
		// The pool hands the same man out again, without the balloon.
		Assert.False(Place(Enemy.BADMAN, 0.35f).emoticon.aniBody.activeSelf);
		// With friend 0 out, the hit costs at most 0.2 of 100, yet the player is still knocked
		// back.
		Assert.InRange(HitCost(p), 0f, 0.2f);
		Assert.True(p.GetSpeed() < 0f);
	}

	[Fact]
	public void EatingAManKillsHimForScoreCoinEnergyAndRageButABlockerDefendsTenTimes()
	{
		GamePlayer p = Stand();
		// At 4 of 100 a second, three seconds of hunger spend about 12, which leaves room for the
		// 10 that eating adds.
		Run(3f);
		float energy = p.GetEnergyValue(), score = Game.GetTotalScore();
		int coins = PlayerInfo.instance.coin;
		// At 0.1 ahead a single Step is enough for the player to eat the monk.
		Enemy man = Place(Enemy.MONK, 0.1f);
		Engine.Step();
		Assert.True(Dying(man));
		Assert.False(man.aniBody.activeSelf);
		Assert.Equal(score + 10f, Game.GetTotalScore(), 2);
		Assert.True(PlayerInfo.instance.coin > coins);
		// The gain lands between 9.7 and 10: the 10 from eating less one frame of hunger.
		Assert.InRange((p.GetEnergyValue() - energy) * 100f, 9.7f, 10f);
		// One man fills a tenth of the rage bar, and the rage test shows that ten fill it.
		Assert.Equal(0.1f, p.GetRageValue(), 3);
		Assert.Equal("eat", p.ani.CurrentClip.name);
		// By 1.1 s later the dead man is inactive and has left enemiesUsing.
		Engine.Run(1.1f);
		Assert.False(man.gameObject.activeSelf);
		Assert.DoesNotContain(man, Game.enemiesUsing);

		Enemy jason = Place(Enemy.JASON, 0.1f);
		int blocks = 0;
		// The loop checks Dying right after each Step, before the body compares health. The frame
		// Jason dies therefore ends the loop uncounted, and blocks counts only the health drops he
		// survived. The cap of 20 ends the loop if he never dies.
		for (float health = 10f; !Dying(jason) && blocks < 20; Engine.Step())
		{
			// Jason is put back 0.1 ahead every frame, so each frame is a fresh contact.
			jason.transform.localPosition = p.transform.localPosition + new Vector3(0.1f, 0f, 0f);
			if (jason.GetHealth() < health) blocks++;
			health = jason.GetHealth();
		}
		Assert.Equal(10, blocks);
		Assert.True(Dying(jason));
	}

	[Fact]
	public void PickupsRaiseCoinsAndCompleteCollectionsThatTheTitleShows()
	{
		Stand();
		int coins = PlayerInfo.instance.coin;
		// Run keeps this man, so his drop stays in the field while the still player cannot reach
		// it.
		Enemy man = Place(Enemy.MAN0, 1f);
		man.Die();
		Run(0.5f, man);
		Assert.Equal(coins, PlayerInfo.instance.coin);
		// A speed stat of 0 in place of -1 sets the player walking, and the coins are reached
		// within two seconds.
		PlayerInfo.instance.speed = 0f;
		Assert.True(Harness.RunUntil(() => PlayerInfo.instance.coin > coins, 2f));
		// One more frame gives the coin label time to show x and the new count.
		Engine.Step();
		Assert.Equal("x" + PlayerInfo.instance.coin, Harness.Get<UILabel>("UIPlay/lblCoin").text);
		// With no friend collected a friend ball has no one to bring: its slot goes back to the pool.
		Assert.False(Drop(Item.TYPE_FRIENDBALL, 0f).gameObject.activeSelf);

		// Two equip drops in a row draw different pieces.
		Item first = Drop(Item.TYPE_EQUIP, 0f), second = Drop(Item.TYPE_EQUIP, 0f);
		string name = first.sprite.spriteName;
		Assert.NotEqual(name, second.sprite.spriteName);
		// Indexes 5 and 7 of the sprite name are read as single digits for the category and the
		// piece. Every piece from 1 to 5 except this one is then marked collected.
		int cate = name[5] - '0', num = name[7] - '0';
		for (int i = 1; i <= 5; i++) if (i != num) PlayerInfo.SetCollectionData("equip", cate, i, true);
		Assert.False(PlayerInfo.IsCollectionComplete("equip", cate));
		// The category is complete only after this Step, in which the item at the player's feet is
		// picked up.
		Engine.Step();
		Assert.True(PlayerInfo.IsCollectionComplete("equip", cate));
		Assert.Equal(name, Harness.Get<UISprite>("UIPlay/pnlGetItem/item").spriteName);
		Engine.Run(1.6f);
		// The get-item panel shows the pieces one after another: the first one, and the second one
		// 1.6 s later.
		Assert.Equal(second.sprite.spriteName, Harness.Get<UISprite>("UIPlay/pnlGetItem/item").spriteName);
		Assert.True(Harness.Find("UIPlay/pnlGetItem").activeSelf);

		// Saving first lets Title read the completed category, whose slots 0 to 5 then all show
		// white.
		PlayerInfo.SaveAllLocalDatas();
		Engine.Load("Title");
		Assert.True(Harness.RunUntil(() => Harness.Find("Title/uis").activeSelf, 2f));
		Harness.Click("btnCollections");
		for (int i = 0; i <= 5; i++) Assert.Equal(Color.white, Harness.Get<UISprite>("Title/popupCollections/equipSlots" + cate + "/sprites" + i).color);
	}

	[Fact]
	public void FriendsComeForFifteenSecondsToThrowPunchAndCollect()
	{
		// Friend 2's whole collection is marked before Play starts, so friend 2 is the only one a
		// friend ball can bring.
		GamePlayer p = Stand(() => { for (int i = 1; i <= 5; i++) PlayerInfo.SetCollectionData("friend", 2, i, true); });
		Friend glasser = Game.friends[2], boxer = Game.friends[3];
		Drop(Item.TYPE_FRIENDBALL, 0f);
		Enemy man = Place(Enemy.MAN0, 1.5f);
		// Two thirtieths of a second are enough to pick up the ball and bring in the friend, who
		// stands 1.14 behind the player.
		Run(2f / 30f, man);
		float start = Time.time;
		Assert.True(glasser.gameObject.activeSelf);
		Assert.Equal(p.transform.position.x - 1.14f, glasser.transform.position.x, 3);
		// The first active bullet is taken to be the skull the friend throws.
		Bullet skull = Game.bulletsResource.Find(x => x.gameObject.activeSelf);
		List<float> ys = new List<float>();
		// The skull's height is sampled once a frame for at most 40 frames, while it is still
		// active.
		for (int i = 0; i < 40 && skull.gameObject.activeSelf; i++, Run(1f / 30f, man)) ys.Add(skull.transform.position.y);
		Assert.True(Dying(man));
		// It rises more than half a unit above its start and ends more than half a unit below its
		// peak, so it flies in an arc.
		Assert.True(ys.Max() > ys[0] + 0.5f && ys[ys.Count - 1] < ys.Max() - 0.5f);

		// The boxer kills a man 0.55 ahead in one frame, but a Jason at the same place survives
		// and the boxer dies with die_zombie.
		Game.NewFriend(3);
		man = Place(Enemy.MAN0, 0.55f);
		Run(1f / 30f, man);
		Assert.True(Dying(man));
		Enemy jason = Place(Enemy.JASON, 0.55f);
		Run(1f / 30f, jason);
		Assert.False(Dying(jason));
		Assert.True(boxer.IsDie());
		Assert.Equal("die_zombie", boxer.eff.CurrentClip.name);

		int coins = PlayerInfo.instance.coin;
		Item coin = Drop(Item.TYPE_COIN, 2f);
		Run(1f / 30f);
		Assert.True(coin.gameObject.activeSelf);
		// The coin 2 ahead stays for a frame without friend 1 and is gone one frame after friend 1
		// is called, with the coin count raised.
		Game.NewFriend(1);
		Run(1f / 30f);
		Assert.False(coin.gameObject.activeSelf);
		Assert.True(PlayerInfo.instance.coin > coins);

		while (!glasser.IsDie() && Time.time < start + 16f) Run(1f / 30f);
		// start was read in the frame the glasser appeared, and the loop waits at most 16 s. He
		// dies 15 s later, give or take a tenth.
		Assert.InRange(Time.time - start, 14.9f, 15.1f);
		Assert.Equal("die_zombie", glasser.eff.CurrentClip.name);
		// 2.1 s after dying, his object is inactive again.
		Run(2.1f);
		Assert.False(glasser.gameObject.activeSelf);
	}

	[Fact]
	public void DefenseAndMobilitySoftenHitsDownToTheirFloors()
	{
		Harness.Begin();
		// Defense takes 0.1 per level off the damage, down to a floor of 1: level 10 turns 5 into
		// 4, and level 100 would give -5, held at 1.
		PlayerInfo.SetAbility(PlayerInfo.ABILITY_DEFENSE, 10);
		Assert.Equal(4f, PlayerInfo.GetDamageByDefenseLevel(5f), 3);
		PlayerInfo.SetAbility(PlayerInfo.ABILITY_DEFENSE, 100);
		Assert.Equal(1f, PlayerInfo.GetDamageByDefenseLevel(5f), 3);
		// Mobility moves the knockback speed toward zero: level 10 turns -2 into -1.8, and level
		// 100 stops at -0.1.
		PlayerInfo.SetAbility(PlayerInfo.ABILITY_MOBILITY, 10);
		Assert.Equal(-1.8f, PlayerInfo.GetMoveSpeedByMobilityLevel(-2f), 3);
		PlayerInfo.SetAbility(PlayerInfo.ABILITY_MOBILITY, 100);
		Assert.Equal(-0.1f, PlayerInfo.GetMoveSpeedByMobilityLevel(-2f), 3);
	}

	[Fact]
	public void EnemiesSpawnEveryTwoSecondsOrSevenTenthsWalkedWhileThePoolLasts()
	{
		GamePlayer p = Stand();
		Assert.Empty(Game.enemiesUsing);
		// The first enemy appears within 3 s, and the next exactly 2 s later, within 0.05.
		Assert.True(Harness.RunUntil(() => Game.enemiesUsing.Count == 1, 3f));
		float t = Time.time;
		Assert.True(Harness.RunUntil(() => Game.enemiesUsing.Count == 2, 2.1f));
		Assert.InRange(Time.time - t, 1.95f, 2.05f);
		// Walking 0.6 spawns nothing, and 0.2 more (0.8 in all) spawns one, which matches a
		// threshold of 0.7 walked.
		p.transform.localPosition += new Vector3(0.6f, 0f, 0f);
		Engine.Step();
		Assert.Equal(2, Game.enemiesUsing.Count);
		p.transform.localPosition += new Vector3(0.2f, 0f, 0f);
		Engine.Step();
		Assert.Equal(3, Game.enemiesUsing.Count);

		// Over 20 units behind the start the street is 0: the three left far behind go back and the
		// new one still draws from the first row, as a coin there is the first coin.
		p.transform.localPosition = new Vector3(-45f, 0f, 0f);
		Engine.Step();
		// Only the new enemy is left in use, and a coin drop still goes through.
		Assert.Single(Game.enemiesUsing);
		Assert.True(Drop(Item.TYPE_COIN, 3f).gameObject.activeSelf);

		while (Game.enemiesResource.Exists(x => !x.gameObject.activeSelf)) Place(Enemy.MAN0, 3f);
		// With every pool slot taken, 2.1 s adds no enemy, and the count stays at the pool's 30.
		Engine.Run(2.1f);
		Assert.Equal(30, Game.enemiesUsing.Count);
	}

	[Fact]
	public void EnemiesAndItemsSevenUnitsBehindTheWalkerGoBackToTheirPools()
	{
		GamePlayer p = Stand();
		int coins = PlayerInfo.instance.coin;
		// Both start 0.5 behind. After 6.4 walked they are 6.9 behind and stay; after 0.2 more
		// they are 7.1 behind and go back to their pools.
		Enemy man = Place(Enemy.MAN0, -0.5f);
		Item coin = Drop(Item.TYPE_COIN, -0.5f);
		p.transform.localPosition += new Vector3(6.4f, 0f, 0f);
		Engine.Step();
		Assert.True(man.gameObject.activeSelf && coin.gameObject.activeSelf);
		p.transform.localPosition += new Vector3(0.2f, 0f, 0f);
		Engine.Step();
		Assert.False(man.gameObject.activeSelf || coin.gameObject.activeSelf);
		Assert.DoesNotContain(man, Game.enemiesUsing);
		// The recycled coin was never picked up, so the coin count is unchanged.
		Assert.Equal(coins, PlayerInfo.instance.coin);
	}

	[Fact]
	public void DropsDrawOnlyUncollectedCategoriesUntilAllAreCollected()
	{
		Harness.Begin();
		for (int i = 1; i <= 5; i++)
		{
			// Equip categories 0 to 2 and friend categories 0, 1 and 3 are marked full before Play
			// starts.
			for (int c = 0; c < 3; c++) PlayerInfo.SetCollectionData("equip", c, i, true);
			foreach (int c in new[] { 0, 1, 3 }) PlayerInfo.SetCollectionData("friend", c, i, true);
		}
		Harness.Play();
		HashSet<int> equips = new HashSet<int>();
		// Harness seeds Random with 7, so these 60 draws come out the same on every run.
		for (int i = 0; i < 60; i++)
		{
			equips.Add(Game.GetEquipDontReadyRandom());
			// Friend 2, the only category left to collect, is drawn every time.
			Assert.Equal(2, Game.GetFriendDontReadyRandom());
		}
		// The equip draws land on exactly three different values.
		Assert.Equal(3, equips.Count);
	}
}
