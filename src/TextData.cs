/*
 * Supplies localized description strings by key from a single scene-surviving instance. Awake
 * fills a dictionary once, choosing the Korean set when the device's system language is Korean and
 * the English set for every other language; both sets use the same keys. GetText looks a key up
 * and returns string.Empty when there is no instance or no entry, so callers get an empty label
 * rather than an exception.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextData : MonoBehaviour {

	public static TextData instance;

	public const string COLLECTION_INFO = "COLLECTION_INFO";

	public const string DEFENSE_INFO = "DEFENSE_INFO";
	public const string MOBILITY_INFO = "MOBILITY_INFO";
	public const string STARTRAGE_INFO = "STARTRAGE_INFO";
	public const string LASTRAGE_INFO = "LASTRAGE_INFO";

	/// <summary>
	/// The D2 format pads an integer to two digits, so string.Format(EQUIP_INFO_FORMAT, 2) gives
	/// "EQUIP_INFO_02", the same key as the constant below.
	/// </summary>
	public const string EQUIP_INFO_FORMAT = "EQUIP_INFO_{0:D2}";
	public const string EQUIP_INFO_00 = "EQUIP_INFO_00";
	public const string EQUIP_INFO_01 = "EQUIP_INFO_01";
	public const string EQUIP_INFO_02 = "EQUIP_INFO_02";
	public const string EQUIP_INFO_03 = "EQUIP_INFO_03";

	public const string FRIEND_INFO_FORMAT = "FRIEND_INFO_{0:D2}";
	public const string FRIEND_INFO_00 = "FRIEND_INFO_00";
	public const string FRIEND_INFO_01 = "FRIEND_INFO_01";
	public const string FRIEND_INFO_02 = "FRIEND_INFO_02";
	public const string FRIEND_INFO_03 = "FRIEND_INFO_03";

	private Dictionary<string, string> texts;

	// Use this for initialization
	void Awake () {
		if (instance == null) {
			instance = this;
			
			DontDestroyOnLoad(gameObject);

			Init();
		} else {
			Destroy(gameObject);
		}
	}

	private void Init(){
		// Clearing an existing dictionary lets Init run again without Add throwing on duplicate
		// keys.
		if (texts == null) {
			texts =  new Dictionary<string, string>();
		} else {
			texts.Clear();
		}


		// The language is read only here, so a language change while the game runs keeps the texts
		// loaded at startup.
		if(Application.systemLanguage == SystemLanguage.Korean){
			texts.Add(COLLECTION_INFO, "컬렉션 아이템 5개를 모으면\n추가능력치나 좀비 친구를 얻을 수 있습니다." );

			texts.Add(DEFENSE_INFO, "레벨이 오를수록 방어력이 증가합니다." );
			texts.Add(MOBILITY_INFO, "레벨이 오를수록\n\n이동속도가 빨라집니다." );
			texts.Add(STARTRAGE_INFO, "게임시작시 분노 모드로 출발합니다." );
			texts.Add(LASTRAGE_INFO, "죽은후 10초동안 분노모드로 달릴수 있습니다." );

			texts.Add(EQUIP_INFO_00, "박쥐인간 코스튬.\n체력이 아주 조금 증가합니다." );
			texts.Add(EQUIP_INFO_01, "루돌프 코스튬.\n체력이 아주 조금 증가합니다." );
			texts.Add(EQUIP_INFO_02, "미이라 코스튬.\n체력이 아주 조금 증가합니다." );
			
			texts.Add (FRIEND_INFO_00, "좀비친구 : 근육이.\n좀비볼을 먹으면,\n일정시간 동안 적의 데미지를 흡수합니다." );
			texts.Add (FRIEND_INFO_01, "좀비친구 : 비실이.\n좀비볼을 먹으면,\n일정시간 동안 떨어진 아이템을 줍습니다." );
			texts.Add (FRIEND_INFO_02, "좀비친구 : 안경이.\n좀비볼을 먹으면,\n일정 시간동안 해골을 던지며 적을 공격합니다." );
			texts.Add (FRIEND_INFO_03, "좀비친구 : 주먹이.\n좀비볼을 먹으면,\n일정 시간동안 앞장서서 싸워줍니다." );
		}else{
			texts.Add(COLLECTION_INFO, "Collect the five collection items\nYou can get additional stats or zombie friends." );
			
			texts.Add(DEFENSE_INFO, "The higher the level\n\ndefense increases." );
			texts.Add(MOBILITY_INFO, "The higher the level\n\nthe faster movement speed." );
			texts.Add(STARTRAGE_INFO, "You start the game\n\nat the start of rage mode." );
			texts.Add(LASTRAGE_INFO, "You can go any dead after a rage mode\n\nfor 10 seconds." );

			texts.Add(EQUIP_INFO_00, "Human Bat Costume.\nFull health has slightly increased." );
			texts.Add(EQUIP_INFO_01, "Rudolph Costume.\nFull health has slightly increased." );
			texts.Add(EQUIP_INFO_02, "Mummy Costume.\nFull health has slightly increased." );
			
			texts.Add (FRIEND_INFO_00, "Zombie Friend : Tanker\nGet a zombie ball,\nAbsorbs damage for a certain period of time." );
			texts.Add (FRIEND_INFO_01, "Zombie Friend : Collector\nGet a zombie ball,\nFor a period of time to acquire the items away." );
			texts.Add (FRIEND_INFO_02, "Zombie Friend : Skull Thrower\nGet a zombie ball,\nFor a period of time throwing skeletons to attack." );
			texts.Add (FRIEND_INFO_03, "Zombie Friend : Boxer\nGet a zombie ball,\nLeader in the fight for a certain period of time." );
		}
	}

	public static string GetText(string key_p){
		// ContainsKey guards the indexer, which would otherwise throw on an absent key such as
		// EQUIP_INFO_03, which neither language set adds.
		if(instance != null && instance.texts.ContainsKey(key_p) ){
			return instance.texts[key_p];
		}

		return string.Empty;
	}
}
