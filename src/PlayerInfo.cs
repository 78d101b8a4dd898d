/*
 * Holds the player's persistent stats, coins, equipped item, play count, collection flags and
 * ability levels in a single scene-surviving instance, kept in anti-cheat obscured types and
 * persisted through ObscuredPrefs. LoadAllLocalDatas must run before the collection and ability
 * accessors, because it creates every dictionary key they read, and the dictionary indexer throws
 * on a missing key. SaveAllLocalDatas writes the same keys back, and the static helpers scale
 * damage and speed by ability levels.
 */
using UnityEngine;
using System.Collections.Generic;

using CodeStage.AntiCheat;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerInfo : MonoBehaviour {

	public static PlayerInfo instance;

	private ObscuredFloat _health = 0f;
	private ObscuredFloat _speed = 0f;
	private ObscuredFloat _rageSec = 0f;
	private ObscuredInt _coin = 0;
	private ObscuredInt _equip = -1;
	private ObscuredInt _gamePlayNum = 0;

	public const int EQUIP_CATE_MAX = 3;
	public const int FRIEND_CATE_MAX = 4;

	public const string COLLECTION_EQUIP = "equip";
	public const string COLLECTION_FRIEND = "friend";

	public const string ABILITY_DEFENSE = "defense";
	public const string ABILITY_MOBILITY = "mobility";
	public const string ABILITY_STARTRAGE = "startrage";
	public const string ABILITY_LASTRAGE = "lastrage";

	/// <summary>
	/// Keys look like "equip1_3", a category followed by an item index from 0 to 5. Index 0 holds
	/// the category's completed flag, which SetCollectionData derives.
	/// </summary>
	public Dictionary<string, ObscuredBool> collectionsHad; // equip_cate_index , friend_cate_index
	public Dictionary<string, ObscuredInt> abilities; // ability_type , ability_value

	/// <summary>
	/// Scratch values used by SetCollectionData; being static, they are shared by all callers.
	/// </summary>
	private static string _tmpStaticString;
	private static bool _tmpStaticBool;

	void Awake () {
		// The first instance wins and survives scene loads, and any later copy destroys its own
		// GameObject, leaving the existing data in place.
		if (instance == null) {
			instance = this;

			DontDestroyOnLoad(gameObject);

			collectionsHad = new Dictionary<string, ObscuredBool>();
			abilities = new Dictionary<string, ObscuredInt>();
		} else {
			Destroy(gameObject);
		}
	}
	
	void Start () {
	}

	public static void LoadAllLocalDatas(){
		if (instance != null) {
			instance.collectionsHad.Clear ();
			string itemKey;

			// Builds 3 equip and 4 friend categories with indices 0 to 5 each, 42 keys in all; the
			// Clear above keeps Add from throwing on a reload.
			for(int i=0; i<EQUIP_CATE_MAX; i++){
				for(int j=0; j<=5; j++){
					itemKey = COLLECTION_EQUIP+i.ToString()+"_"+j.ToString();
					instance.collectionsHad.Add(itemKey, ObscuredPrefs.GetBool(itemKey));
				}
			}

			for(int i=0; i<FRIEND_CATE_MAX; i++){
				for(int j=0; j<=5; j++){
					itemKey = COLLECTION_FRIEND+i.ToString()+"_"+j.ToString();
					instance.collectionsHad.Add(itemKey, ObscuredPrefs.GetBool(itemKey));
				}
			}

			instance.abilities.Clear();
			instance.abilities.Add(ABILITY_DEFENSE, ObscuredPrefs.GetInt(ABILITY_DEFENSE));
			instance.abilities.Add(ABILITY_MOBILITY, ObscuredPrefs.GetInt(ABILITY_MOBILITY));
			instance.abilities.Add(ABILITY_STARTRAGE, ObscuredPrefs.GetInt(ABILITY_STARTRAGE));
			instance.abilities.Add(ABILITY_LASTRAGE, ObscuredPrefs.GetInt(ABILITY_LASTRAGE));

			instance.health = ObscuredPrefs.GetFloat ("HEALTH");
			instance.speed = ObscuredPrefs.GetFloat ("SPEED");
			instance.rageSec = ObscuredPrefs.GetFloat ("RAGE_SEC");
			instance.coin = ObscuredPrefs.GetInt ("COIN");
			// A missing EQUIP key keeps -1, the field's initial value, rather than whatever GetInt
			// would return for an absent key.
			if (ObscuredPrefs.HasKey("EQUIP")) {
				instance.equip = ObscuredPrefs.GetInt("EQUIP");
			} else {
				instance.equip = -1;
			}
			instance.gamePlayNum = ObscuredPrefs.GetInt ("PLAYNUM");
		}
	}

	public static void SaveAllLocalDatasAndPlayNumPlus(){
		// Increments the play count before saving so the new count is the one written.
		instance.gamePlayNum++;
		SaveAllLocalDatas ();
	}

	public static void SaveAllLocalDatas(){
		if (instance != null) {
			foreach(string itemKey in instance.collectionsHad.Keys){
				ObscuredPrefs.SetBool(itemKey, instance.collectionsHad[itemKey]);
			}

			foreach(string abilityKey in instance.abilities.Keys){
				ObscuredPrefs.SetInt(abilityKey, instance.abilities[abilityKey]);
			}

			ObscuredPrefs.SetFloat ("HEALTH",  instance.health);
			ObscuredPrefs.SetFloat ("SPEED", instance.speed);
			ObscuredPrefs.SetFloat ("RAGE_SEC", instance.rageSec);
			ObscuredPrefs.SetInt ("COIN", instance.coin);
			ObscuredPrefs.SetInt ("EQUIP", instance.equip);
			ObscuredPrefs.SetInt ("PLAYNUM", instance.gamePlayNum);
		}
	}
	
	public static void SetCollectionData(string collectionType_p, int cate_p, int index_p, bool value_p){
		if (instance != null) {
			_tmpStaticString = collectionType_p +cate_p.ToString()+"_";
			instance.collectionsHad[_tmpStaticString+index_p.ToString()] = value_p;

			// Example: after equip1_3 is set true, equip1_0 becomes true only if equip1_1 through
			// equip1_5 are all true. The first false one ends the scan and stores false.
			_tmpStaticBool = true;
			for(int i=1; i<=5; i++){
				if(instance.collectionsHad[_tmpStaticString+i.ToString()] == false){
					_tmpStaticBool = false;
					break;
				}
			}
			instance.collectionsHad[_tmpStaticString+"0"] = _tmpStaticBool;
		}
	}
	
	public static bool GetCollectionData(string collectionType_p, int cate_p, int index_p){
		if (instance != null) {
			return instance.collectionsHad[collectionType_p+cate_p.ToString()+"_"+index_p.ToString()];
		}
		return false;
	}
	
	public static bool IsCollectionComplete(string collectionType_p, int cate_p){
		if (instance != null) {
			return instance.collectionsHad[collectionType_p+cate_p.ToString()+"_0"];
		}
		return false;
	}

	public static void AddCoin(int coin_p){
		if (instance != null) {
			instance.coin += coin_p;
		}
	}

	public float health{
		get{ return _health; }
		set{ _health = value; }
	}
	
	public float speed{
		get{ return _speed; }
		set{ _speed = value; }
	}
	
	public float rageSec {
		get{ return _rageSec; }
		set{ _rageSec = value; }
	}
	
	public int coin {
		get{ return _coin; }
		// Clamps only from above at 10000, so AddCoin totals past it are dropped, while negative
		// values pass through.
		set{ _coin = value; if(_coin > 10000){ _coin = 10000; }}
	}
	
	public int equip {
		get{ return _equip; }
		set{ _equip = value; }
	}

	public int gamePlayNum{
		get{ return _gamePlayNum; }
		set{ _gamePlayNum = value; }
	}

	public static int GetAbility(string ability_p){
		if (instance != null) {
			return instance.abilities[ability_p];
		}
		return 0;
	}

	public static void SetAbility(string ability_p, int value_p){
		if (instance != null) {
			instance.abilities[ability_p] = value_p;
		}
	}

	public static void SetAbilityPlusOne(string ability_p){
		if (instance != null) {
			// The ++ reads the key before writing, so, like GetAbility, it throws if
			// LoadAllLocalDatas has not added that ability.
			instance.abilities[ability_p]++;
		}
	}
	
	public static void SetAbilityMinusOne(string ability_p){
		if (instance != null) {
			instance.abilities[ability_p]--;
		}
	}

	/// <summary>
	/// Subtracts 0.1 per defense level with a floor of 1. For example, damage 3 at level 5 gives
	/// 2.5, and at level 25 it gives 0.5, which is raised to 1. With no instance, the damage is
	/// returned unchanged.
	/// </summary>
	public static float GetDamageByDefenseLevel(float originalDamage_p){
		if (instance != null) {
			originalDamage_p -= GetAbility(ABILITY_DEFENSE) * 0.1f;
			if(originalDamage_p < 1f){
				originalDamage_p = 1f;
			}
		}
		return originalDamage_p;
	}
	
	/// <summary>
	/// Adds 0.02 per mobility level but caps the result at -0.1. For example, -0.5 at level 10
	/// gives -0.3, while at level 25 it reaches 0 and is pulled back to -0.1.
	/// </summary>
	public static float GetMoveSpeedByMobilityLevel(float originalSpeed_p){
		if (instance != null) {
			originalSpeed_p += GetAbility(ABILITY_MOBILITY) * 0.02f;
			if(originalSpeed_p > -0.1f){
				originalSpeed_p = -0.1f;
			}
		}
		return originalSpeed_p;
	}

	/// <summary>
	/// Returns 0.005 per mobility level, for example 0.05 at level 10.
	/// </summary>
	public static float GetSpeedBonusByMobilityLevel(){
		if (instance != null) {
			return GetAbility(ABILITY_MOBILITY) * 0.005f;
		}
		return 0f;
	}

}
