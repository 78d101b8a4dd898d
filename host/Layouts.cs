// The four scenes laid out in code, with just the objects and fields the scripts read; each
// object is named after the field that holds it.
using System;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Each scene builder makes bare GameObjects and adds the scripts' components. Fill then gives
/// every public GameObject or Component field still empty a child of the same name, recursively.
/// The builders only set what Fill cannot make: arrays, lists, positions, extra components,
/// reparenting, and fields that must sit under a particular parent.
/// </summary>
public static class Layouts
{
	/// <summary>
	/// Only the length of pnlOpening's Animation component, which Show reports as playing or
	/// stopped.
	/// </summary>
	public const float OPENING_SECONDS = 6f;
	public const float ENDING_SECONDS = 6f;

	/// <summary>
	/// The clips that play once, listed on every animator (the logo first: it plays by itself).
	/// </summary>
	public static tk2dSpriteAnimationClip[] OnceClips()
	{
		// A new array on each call, so every animator built by Make holds its own clip objects
		// rather than sharing them.
		return new[] {
			new tk2dSpriteAnimationClip("logo", 30, true), new tk2dSpriteAnimationClip("appear_zombie", 10, true),
			new tk2dSpriteAnimationClip("die_zombie", 10, true), new tk2dSpriteAnimationClip("die_man", 10, true),
			new tk2dSpriteAnimationClip("eat", 8, true), new tk2dSpriteAnimationClip("damage", 8, true),
			new tk2dSpriteAnimationClip("die", 15, true) };
	}

	/// <summary>
	/// Program calls this before Engine.Load("Logo"), so each scene name is bound to its builder
	/// before the first load.
	/// </summary>
	public static void RegisterAll()
	{
		Engine.RegisterScene("Logo", Logo);
		Engine.RegisterScene("Init", Init);
		Engine.RegisterScene("Title", Title);
		Engine.RegisterScene("Play", Play);
	}

	private static void Logo()
	{
		// Make fills Logo's empty logo field with an animator child, which receives OnceClips with
		// "logo" first; playAutomatically lets it start without a script call.
		Logo logo = Make<Logo>("Logo", null);
		logo.logo.playAutomatically = true;
	}

	private static void Init()
	{
		// Five root objects, each carrying one script whose empty public fields Make fills.
		Make<Init>("Init", null);
		Make<PlayerInfo>("PlayerInfo", null);
		Make<TextData>("TextData", null);
		Make<AdManager>("AdManager", null);
		Make<MathDatas>("MathDatas", null);
	}

	private static void Title()
	{
		Make<ResourceManager>("ResourceManager", null);
		// Fill only creates fields, so the Camera component is added here by hand.
		Make<UICamera>("UICamera", null).gameObject.AddComponent<Camera>();
		// Added bare, not through Make, so uis, the buttons and the popups are placed under their
		// own parents first; the Fill call at the end then skips them because they are no longer
		// null.
		Title title = Obj("Title", null).AddComponent<Title>();
		Transform root = title.transform;

		title.uis = Obj("uis", root);
		title.btnCollections = Make<UIButton>("btnCollections", title.uis.transform);
		title.btnShop = Make<UIButton>("btnShop", title.uis.transform);
		// The coin's lblCoin label was made by Make's Fill, so its text can be set at once.
		Make<UICoin>("coin", title.uis.transform).lblCoin.text = "x0";

		title.btnStart = Make<UIButton>("btnStart", root);
		// The flipper gets its own sprite plus the two names and the interval; Fill would not have
		// linked it to this sprite.
		UISprite sprite = Make<UISprite>("sprite", title.btnStart.transform);
		UISpriteFlipper flipper = sprite.gameObject.AddComponent<UISpriteFlipper>();
		flipper.sprite = sprite;
		flipper.spriteNames = new[] { "btn_start0", "btn_start1" };
		flipper.intervalSec = 0.5f;

		title.pnlOpening = Obj("pnlOpening", root);
		title.pnlOpening.AddComponent<Animation>().length = OPENING_SECONDS;
		title.btnOpening = Make<UIButton>("btnOpening", title.pnlOpening.transform);
		// A single ending panel, with the same Animation length setup as the opening panel.
		title.pnlEndings = new[] { Obj("pnlEndings0", root) };
		title.pnlEndings[0].AddComponent<Animation>().length = ENDING_SECONDS;

		title.popupCollections = Make<UIPopupCollections>("popupCollections", root);
		// Lists are not UnityEngine objects, so Fill leaves them alone and they are created here.
		title.popupCollections.equipSlots = new System.Collections.Generic.List<UICollectionSlot>();
		title.popupCollections.friendSlots = new System.Collections.Generic.List<UICollectionSlot>();
		// Children are named equipSlots0, equipSlots1 and so on, with the matching category index
		// as categoryNumber, so Find can reach them by path.
		for (int i = 0; i < PlayerInfo.EQUIP_CATE_MAX; i++) title.popupCollections.equipSlots.Add(Slot("equipSlots" + i, PlayerInfo.COLLECTION_EQUIP, i, title.popupCollections.transform));
		for (int i = 0; i < PlayerInfo.FRIEND_CATE_MAX; i++) title.popupCollections.friendSlots.Add(Slot("friendSlots" + i, PlayerInfo.COLLECTION_FRIEND, i, title.popupCollections.transform));

		title.popupShop = Make<UIPopupShop>("popupShop", root);
		// One shop slot per ability in this order: slots0 sells ABILITY_DEFENSE and slots3 sells
		// ABILITY_LASTRAGE.
		string[] abilities = { PlayerInfo.ABILITY_DEFENSE, PlayerInfo.ABILITY_MOBILITY, PlayerInfo.ABILITY_STARTRAGE, PlayerInfo.ABILITY_LASTRAGE };
		title.popupShop.slots = new UIShopSlot[abilities.Length];
		for (int i = 0; i < abilities.Length; i++)
		{
			title.popupShop.slots[i] = Make<UIShopSlot>("slots" + i, title.popupShop.transform);
			title.popupShop.slots[i].itemId = abilities[i];
		}

		title.zombieBase = Make<tk2dSpriteAnimator>("zombieBase", root);
		title.zombieBase.transform.localPosition = new Vector3(-3f, -1f, 0f);
		// Fills the remaining Title fields last, leaving zombie and zombieEquip unset.
		Fill(title, "zombie", "zombieEquip");
	}

	private static UICollectionSlot Slot(string name_p, string type_p, int category_p, Transform parent_p)
	{
		UICollectionSlot slot = Make<UICollectionSlot>(name_p, parent_p);
		slot.typeString = type_p;
		slot.categoryNumber = category_p;
		// Six sprites per slot, named sprites0 to sprites5 under the slot.
		slot.sprites = new UISprite[6];
		for (int i = 0; i < slot.sprites.Length; i++) slot.sprites[i] = Make<UISprite>("sprites" + i, slot.transform);
		return slot;
	}

	private static void Play()
	{
		GameCameraManager cameras = Make<GameCameraManager>("GameCameraManager", null);
		cameras.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
		// mainGameCamera exists because Make's Fill created it as a child of the manager.
		cameras.mainGameCamera.orthographicSize = 3.6f;
		Make<UICamera>("UICamera", null).gameObject.AddComponent<Camera>();
		Make<SecurityNumber>("SecurityNumber", null);
		Make<AudioManager>("AudioManager", null);

		// Added bare, so player, enemy, items, bullets, friends and backgrounds are built first;
		// Fill(play) further down only creates what is still empty.
		GamePlay play = Obj("GamePlay", null).AddComponent<GamePlay>();
		Transform root = play.transform;
		play.mainGameCamera = cameras.mainGameCamera;
		play.player = Body(Make<GamePlayer>("player", root), 0f);

		Enemy enemy = Obj("enemy", Obj("enemies", root).transform).AddComponent<Enemy>();
		// Skipping ani leaves the enemy's own ani null, so Body below does no reparenting for it.
		Fill(enemy, "ani");
		enemy.baseAnimations = new tk2dSpriteAnimator[10];
		// Ten animators under aniBody, each with its own Renderer.
		for (int i = 0; i < enemy.baseAnimations.Length; i++)
		{
			enemy.baseAnimations[i] = Make<tk2dSpriteAnimator>("baseAnimations" + i, enemy.aniBody.transform);
			enemy.baseAnimations[i].gameObject.AddComponent<Renderer>();
		}
		// The same move Body makes for walkers, done by hand for the emoticon's animator.
		enemy.emoticon.ani.transform.parent = enemy.emoticon.aniBody.transform;
		enemy.gameObject.AddComponent<RendererSortingLayerFixer>().layerNum = 5;
		Body(enemy, 0f);
		play.enemiesResource.Add(enemy);

		Item item = Make<Item>("item", Obj("items", root).transform);
		item.spriteItems = new[] { "coin0", "coin1", "coin2" };
		// Gravity starts at 0; Item.AI raises it to 1 for a jump and sets it back to 0 on landing.
		item.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0f;
		play.itemsResource.Add(item);
		// Walkers stand 0.4 above the bullets' ground: CheckBullet's hit band (local y 0.17 to 0.62)
		// then lies about their height, where Bullet.AI's 0.3 reach can meet them.
		Transform bullets = Obj("bullets", root).transform;
		bullets.localPosition = new Vector3(0f, -0.4f, 0f);
		play.bulletsResource.Add(Body(Make<Bullet>("bullet", bullets), 1f));

		// Enemy treats friends[0] as the tanker.
		Friend.TYPE[] types = { Friend.TYPE.TANKER, Friend.TYPE.WEAKER, Friend.TYPE.GLASSER, Friend.TYPE.BOXER };
		play.friends = new Friend[types.Length];
		// friends0 to friends3 get the types in array order, each with eff moved under effBody.
		for (int i = 0; i < types.Length; i++)
		{
			play.friends[i] = Body(Make<Friend>("friends" + i, root), 0f);
			play.friends[i].type = types[i];
			play.friends[i].eff.transform.parent = play.friends[i].effBody.transform;
		}

		Background tile = Make<Background>("backgrounds0", root);
		// z 1 for the tile, against z 2 for the cloud set below.
		tile.transform.localPosition = new Vector3(0f, 0f, 1f);
		tile.houses = new House[3];
		for (int i = 0; i < tile.houses.Length; i++)
		{
			tile.houses[i] = Make<House>("houses" + i, tile.houseGroup.transform);
			// Four windows per house, named windows0 to windows3; House.Init lights each one on a
			// half chance.
			tile.houses[i].windows = Objs("windows", 4, tile.houses[i].transform);
		}
		tile.elements = Objs("elements", 4, tile.treeGroup.transform);
		tile.holes = Objs("holes", 2, tile.road.transform);
		// The second background slot stays null.
		play.backgrounds = new Background[] { tile, null };

		// Creates cloud, sky_red, fire and any other GamePlay field still empty, so the three
		// lines below can use them.
		Fill(play);
		play.cloud.transform.localPosition = new Vector3(0f, 2f, 2f);
		// Hidden at start, so Show and single-name Find skip them until the game turns them on.
		play.sky_red.SetActive(false);
		play.fire.SetActive(false);

		Make<UIPlay>("UIPlay", null);
	}

	/// <summary>
	/// A null parent leaves the object at the scene root, where Find's paths and Show's walk begin.
	/// </summary>
	private static GameObject Obj(string name_p, Transform parent_p)
	{
		GameObject go = new GameObject(name_p);
		if (parent_p != null) go.transform.parent = parent_p;
		return go;
	}

	private static GameObject[] Objs(string name_p, int count_p, Transform parent_p)
	{
		GameObject[] objects = new GameObject[count_p];
		// For example, Objs("holes", 2, road) gives holes0 and holes1 under road.
		for (int i = 0; i < count_p; i++) objects[i] = Obj(name_p + i, parent_p);
		return objects;
	}

	private static T Make<T>(string name_p, Transform parent_p) where T : Component
	{
		return (T)Make(typeof(T), name_p, parent_p);
	}

	/// <summary>
	/// Any component made here is filled at once, so building continues down through field types
	/// until every created object's fields are set.
	/// </summary>
	private static Component Make(Type type_p, string name_p, Transform parent_p)
	{
		GameObject go = Obj(name_p, parent_p);
		Component c = go.AddComponent(type_p);
		tk2dSpriteAnimator animator = c as tk2dSpriteAnimator;
		if (animator != null)
		{
			// Every animator also gets a tk2dSprite and the once-played clips.
			go.AddComponent<tk2dSprite>();
			animator.clips = OnceClips();
		}
		return Fill(c);
	}

	/// <summary>
	/// Makes a child named after each empty GameObject or component field, and fills it in turn.
	/// </summary>
	private static T Fill<T>(T c_p, params string[] skip_p) where T : Component
	{
		// Only public instance fields are considered; private fields are never touched.
		foreach (FieldInfo f in c_p.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			// Values that are not UnityEngine objects, such as arrays and lists, pass this test
			// but match neither branch below, so they stay as they are.
			if (Array.IndexOf(skip_p, f.Name) >= 0 || (f.GetValue(c_p) as Object) != null) continue;
			if (f.FieldType == typeof(GameObject)) f.SetValue(c_p, Obj(f.Name, c_p.transform));
			else if (typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(c_p, Make(f.FieldType, f.Name, c_p.transform));
		}
		return c_p;
	}

	/// <summary>
	/// A walker: its animator inside its body, on a rigid body with the given gravity.
	/// </summary>
	private static T Body<T>(T f_p, float gravity_p) where T : FieldObject
	{
		// Fields skipped by Fill, such as the enemy's ani, are null and are left where they are.
		if (f_p.ani != null) f_p.ani.transform.parent = f_p.aniBody.transform;
		// Gravity 0 for the player, enemies and friends, and 1 for the bullet.
		f_p.gameObject.AddComponent<Rigidbody2D>().gravityScale = gravity_p;
		return f_p;
	}
}
