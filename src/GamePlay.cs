/*
 * Runs one play session. Each frame, while the game is on and the player lives, it measures
 * distance from the player's start x, derives a street number for every 20 units, and keeps
 * friends beside the player. It then spawns, updates and culls bullets, enemies and items, wraps
 * the backgrounds, places the stage guide and updates the score. Enemies, items and bullets come
 * from pools grown by cloning element 0. The session ends through a game-over popup or a return to
 * the Title scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class GamePlay : MonoBehaviour
{

    #region variables

    /// <summary>
    /// This is assigned in Start, not Awake, so the static input methods do nothing until Start has
    /// run.
    /// </summary>
    public static GamePlay instance;

    public Camera mainGameCamera;

    /// <summary>
    /// Once true, Update and direction input stop, and both game-over methods return at once. Init
    /// sets it back to false.
    /// </summary>
    public bool isGameOver;

    public GamePlayer player;

    /// <summary>
    /// This is the enemy pool, and element 0 is one of its members. An enemy is active exactly
    /// while it is used. enemiesUsing holds the active ones in spawn order until they are culled or
    /// removed.
    /// </summary>
    public List<Enemy> enemiesResource = new List<Enemy>();
    public List<Enemy> enemiesUsing = new List<Enemy>();

    public List<Item> itemsResource = new List<Item>();
    private List<Item> itemsUsing = new List<Item>();

    public List<Bullet> bulletsResource = new List<Bullet>();
    private List<Bullet> bulletsUsing = new List<Bullet>();

    /// <summary>
    /// Start writes offsets for indices 0 to 3, so this array needs at least four friends.
    /// </summary>
    public Friend[] friends;
    /// <summary>
    /// The cloud drifts 0.07 units per second toward negative x.
    /// </summary>
    private Vector3 vecCloudSpeed = new Vector3(-0.07f, 0f, 0f);
    private Vector3 vecCloudPos = new Vector3(0f, 0f, 0f);

    public Background[] backgrounds;
    public GameObject cloud, moon, sky_normal, sky_red, fire;
    public GameObject stageGuide;

    private int _backgroundHeadIndex;


    private float timeGameStart;
    /// <summary>
    /// The first timed spawn comes 3 seconds after Init, and each later spawn pushes this value to
    /// 2 seconds ahead.
    /// </summary>
    private float timeNextEnemyGen;


    /// <summary>
    /// These lists are rebuilt from PlayerInfo in Init and stay fixed for the rest of the run.
    /// </summary>
    private List<int> _collectionFriendReady = new List<int>();
    private List<int> _collectionFriendDontReady = new List<int>();
    private List<int> _collectionEquipDontReady = new List<int>();


    /// <summary>
    /// There is one row per street, with row street−1 used for that street. Each of the 7 entries
    /// is the percent chance of that enemy type index.
    /// </summary>
    private List<int[]> characterPercents = new List<int[]>();

    /// <summary>
    /// The street is 1 for distances from −19.9 to 19.9, because the int cast truncates toward
    /// zero. A distance of 45 gives street 3, and −25 gives street 0.
    /// </summary>
    private ObscuredInt _street;
    private ObscuredInt _lastStreet;
    private bool _isReservationStageGuidePositionSetting;
    /// <summary>
    /// _score collects AddScore amounts. _scoreTotal is rebuilt every live frame from distance and
    /// _score.
    /// </summary>
    private ObscuredFloat _score, _scoreTotal;


    /// <summary>
    /// The schedule must be sorted by startDistance, because only the entry at
    /// _specialEnemyDataIndex is ever tested.
    /// </summary>
    private List<SpecialEnemyInfo> _specialEnemyDatas = new List<SpecialEnemyInfo>();

    private float[] _friendPositions;

    /// <summary>
    /// distance_max and distance_min record the farthest forward and backward distances reached.
    /// </summary>
    public ObscuredFloat distance = 0, distance_max = 0, distance_min = 0;

    public ObscuredFloat playerStartXforDistance = 0;

    public Vector3 lastTouchedPos_forHouse;

    /// <summary>
    /// TouchScreen sets this flag; nothing in this class clears it.
    /// </summary>
    public bool isUseful_lastTouchedPos_forHouse;

    /// <summary>
    /// Spawned enemies move 2 units further in the direction the player faces.
    /// </summary>
    private Vector3 _translateLeft = new Vector3(-2f, 0f, 0f);
    private Vector3 _translateRight = new Vector3(2f, 0f, 0f);

    private int _specialEnemyDataIndex;
    private Vector3 _tmpPos=new Vector3();
    private Enemy _tmpEnemy;
    private Item _tmpItem;
    private Bullet _tmpBullet;
    private int totalPercent;
    private int randomValue;
    private int randomIndex;
    /// <summary>
    /// Only x and z are rewritten per friend, so y stays 0 for every friend placed.
    /// </summary>
    private Vector3 _friendsPos = new Vector3(0f, 0f, 0.2f);

    private float _bgWide = 12.6f;

    private float _tmpFloat;

    /// <summary>
    /// This is the player x at the last regular spawn. A new spawn fires once the player moves more
    /// than _enemyGenDistance from it in either direction.
    /// </summary>
    private float _lastEnemyGenPlayerXpos;
    private float _distanceFrom_lastEnemyGenPlayerXpos;

    private Vector3 _translate = new Vector3(0f, 0f, 0f);

    /// <summary>
    /// The threshold is 0.7 normally, and a fresh random value from 0.3 to 0.6 after each spawn
    /// during special rage.
    /// </summary>
    private float _enemyGenDistance=0.7f;

    private float _tmpY;

    private string _progressString;

    #endregion


    #region main methods

    public static void GoLeft()
    {
        if (instance != null)
        {
            instance.SetLeftDir();
        }
    }

    public static void GoRight()
    {
        if (instance != null)
        {
            instance.SetRightDir();
        }
    }

    public static void SetRage(bool isOn_p)
    {
        if (instance != null)
        {
            instance.player.SetRageMode(isOn_p);
        }
    }

    public static void TouchScreen(Vector2 pos_p)
    {

        if (instance != null)
        {
            // The Vector2 widens to a Vector3 with z 0 before it is converted to world space.
            instance.lastTouchedPos_forHouse = instance.mainGameCamera.ScreenToWorldPoint(pos_p);
            instance.isUseful_lastTouchedPos_forHouse = true;
        }
    }

    #endregion


    #region Unity Method

    // Use this for initialization
    void Start()
    {
        // There are four scheduled spawns, at distances 50, 110, 170 and 190.
        _specialEnemyDatas.Clear();

        _specialEnemyDatas.Add(new SpecialEnemyInfo());
        _specialEnemyDatas[_specialEnemyDatas.Count - 1].startDistance = 50f;
        _specialEnemyDatas[_specialEnemyDatas.Count - 1].enemyType = Enemy.OLDMAN;

        _specialEnemyDatas.Add(new SpecialEnemyInfo());
        _specialEnemyDatas[_specialEnemyDatas.Count - 1].startDistance = 110f;
        _specialEnemyDatas[_specialEnemyDatas.Count - 1].enemyType = Enemy.OLDMAN;

        _specialEnemyDatas.Add(new SpecialEnemyInfo());
        _specialEnemyDatas[_specialEnemyDatas.Count - 1].startDistance = 170f;
        _specialEnemyDatas[_specialEnemyDatas.Count - 1].enemyType = Enemy.OLDMAN;

        _specialEnemyDatas.Add(new SpecialEnemyInfo());
        _specialEnemyDatas[_specialEnemyDatas.Count - 1].startDistance = 190f;
        _specialEnemyDatas[_specialEnemyDatas.Count - 1].enemyType = Enemy.JASON;


        _street = 1;



        //0을 넣으면 해당 타입의 캐릭이 deactive 된다. 설정값은 100% 기준으로.

        //역전재판
        characterPercents.Add(new int[] { 0, 50, 0, 0, 45, 5, 0});

        //반대재판
        characterPercents.Add(new int[] { 0, 50, 0, 0, 30, 20, 0 });

        //무능한재판장
        characterPercents.Add(new int[] { 0, 40, 20, 0, 40, 0, 0 });

        //변호사 늪
        characterPercents.Add(new int[] {0, 20, 0, 10, 50, 0, 10 });

        // Rows from street 5 onward follow; the last of the 13 rows also serves every street past
        // 13.
        characterPercents.Add(new int[] { 15, 30, 10, 0, 30, 5, 10 });
        characterPercents.Add(new int[] { 15, 30, 0, 10, 30, 5, 10 });
        characterPercents.Add(new int[] { 10, 20, 20, 10, 20, 0, 20 });
        characterPercents.Add(new int[] { 10, 20, 30, 10, 20, 0, 10 });
        characterPercents.Add(new int[] { 0, 10, 30, 10, 10, 20, 20 });
        characterPercents.Add(new int[] { 20, 10, 30, 0, 20, 10, 10 });
        characterPercents.Add(new int[] { 20, 10, 30, 0, 20, 10, 10 });
        characterPercents.Add(new int[] { 15, 3, 30, 25, 4, 10, 13 });
        characterPercents.Add(new int[] { 10, 5, 30, 30, 5, 10, 10 });


        //friends positions
        vecCloudPos = cloud.transform.localPosition;

        // Friends from index 4 onward keep an offset of 0 and stand at the player's x.
        _friendPositions = new float[friends.Length];

        //스타트 기준으로 양수(-) 면 플레이어 기준으로 뒤로 음수(+) 면 플레이어 기준으로 앞
        _friendPositions[0] = 0.19f;
		_friendPositions[1] = -0.68f;
		_friendPositions[2] = -1.14f;
		_friendPositions[3] = 0.49f;

        // Every friend starts stopped; NewFriend and the related methods activate them later.
        for (int a = 0; a < friends.Length; a++)
        {
            //init friend
            friends[a].StopActive();
        }
        instance = this;


        //for backgroud translations
        if (backgrounds[1] == null)
        {
            // When no second panel is assigned, element 0 is cloned under the same parent, 12.1
            // units to its negative side. CheckBackGround leapfrogs panels by twice that spacing,
            // 24.2.
            backgrounds[1] = Instantiate(backgrounds[0]) as Background;
            backgrounds[1].gameObject.transform.parent = backgrounds[0].gameObject.transform.parent;
            backgrounds[1].gameObject.transform.localPosition = new Vector3(-12.1f, backgrounds[0].gameObject.transform.localPosition.y, backgrounds[0].gameObject.transform.localPosition.z);
        }



        Init();

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }


    /// <summary>
    /// Resets the per-run state. Time scale goes back to 1 in case ClearProcess left it at 0.5.
    /// </summary>
    public void Init()
    {

        Time.timeScale = 1f;

        isGameOver = false;

        _score = 0f;
        _scoreTotal = 0f;

        _specialEnemyDataIndex = 0;

        timeGameStart = Time.time;

        timeNextEnemyGen = timeGameStart + 3f;

        _lastEnemyGenPlayerXpos = 0f;

        _isReservationStageGuidePositionSetting = true;

        playerStartXforDistance = player.gameObject.transform.localPosition.x;


        // Element 0 of each pool is hidden and the active list is emptied.
        enemiesResource[0].gameObject.SetActive(false);
        enemiesUsing.Clear();


        itemsResource[0].gameObject.SetActive(false);
        itemsUsing.Clear();


        bulletsResource[0].gameObject.SetActive(false);
        bulletsUsing.Clear();


        _collectionEquipDontReady.Clear();
        // Records every equip category whose collection is not yet complete.
        for (int a = 0; a < PlayerInfo.EQUIP_CATE_MAX; a++)
        {
            if (PlayerInfo.IsCollectionComplete("equip", a))
            {
            }
            else
            {
                _collectionEquipDontReady.Add(a);
            }
        }


        _collectionFriendReady.Clear();
        _collectionFriendDontReady.Clear();
        // Splits friend categories into complete and incomplete ones. FRIENDBALL items draw only
        // from complete ones, and TYPE_FRIEND items favour incomplete ones.
        for (int a = 0; a < PlayerInfo.FRIEND_CATE_MAX; a++)
        {
            if (PlayerInfo.IsCollectionComplete("friend", a))
            {
                _collectionFriendReady.Add(a);
            }
            else
            {
                _collectionFriendDontReady.Add(a);
            }
        }


        // Both coroutines wait one frame before doing anything.
        StartCoroutine(CreateResourcesProcess());
		StartCoroutine(InitPlayerProcess());

		AudioManager.PlayBGM (AudioManager.BGM.BGM0);
	}

	IEnumerator InitPlayerProcess(){
		yield return null;
		player.Init();
		// The jingle plays only for equip value 1.
		if (PlayerInfo.instance.equip == 1) {
			AudioManager.PlaySound (AudioManager.SOUND.JINGLE);
		}
	}



    /// <summary>
    /// Grows the pools in separate frames by cloning element 0 until there are 30 items, 10 bullets
    /// and 30 enemies. Each clone shares element 0's parent. A start-rage ability is shown at once
    /// but applied only after the pools are built. When Init runs again, the counts are already
    /// reached and nothing is cloned.
    /// </summary>
    IEnumerator CreateResourcesProcess()
    {
        yield return null;
        
        if (PlayerInfo.GetAbility("startrage") > 0)
        {
            UIPlay.instance.pnlGetItem.Open("icon_startdash");
        }

        for (int i = 1; i <= 30; i++)
        {
            // The test adds one clone per missing slot. Starting from a count of 1, this adds 29
            // items.
            if (itemsResource.Count < i)
            {
                _tmpItem = Instantiate(itemsResource[0]) as Item;
                itemsResource.Add(_tmpItem);
                _tmpItem.transform.parent = itemsResource[0].transform.parent;
            }
        }

        yield return null;

        for (int i = 1; i <= 10; i++)
        {
            if (bulletsResource.Count < i)
            {
                _tmpBullet = Instantiate(bulletsResource[0]) as Bullet;
                bulletsResource.Add(_tmpBullet);
                _tmpBullet.transform.parent = bulletsResource[0].transform.parent;
            }
        }

        yield return null;

        for (int i = 1; i <= 30; i++)
        {
            if (enemiesResource.Count < i)
            {
                _tmpEnemy = Instantiate(enemiesResource[0]) as Enemy;
                enemiesResource.Add(_tmpEnemy);
                _tmpEnemy.transform.parent = enemiesResource[0].transform.parent;
            }
        }

        yield return null;

		// One use of the ability is spent, rage is filled to 100, and rage mode is switched on.
		if (PlayerInfo.GetAbility ("startrage") > 0) {
			//apply start rage
			PlayerInfo.SetAbilityMinusOne ("startrage");
			player.SetRage (100f);
			player.SetRageMode (true, isFirstGen: true);
		}
    }




    /// <summary>
    /// Turning is ignored after game over or while the player is not controllable. Friends always
    /// turn with the player.
    /// </summary>
    void SetLeftDir()
    {
        if (isGameOver)
            return;

        if (player.IsControllable())
        {
            player.SetDir(-1);
            SetFriendsDir(-1);
        }
    }

    void SetRightDir()
    {
        if (isGameOver)
            return;

        if (player.IsControllable())
        {
            player.SetDir(1);
            SetFriendsDir(1);
        }
    }

    /// <summary>
    /// Rolls 0–99 against the running sums of the street's row. Example row {0,50,0,0,45,5,0}: a
    /// roll of 0–49 gives 1, 50–94 gives 4, 95–99 gives 5. If the row adds up to less than 100, a
    /// roll past the total falls back to type 1. Streets behind the start (0 and below) use the
    /// first row.
    /// </summary>
    int GetRandomCharIndex()
    {
        if (_street <= characterPercents.Count)
        {
            randomIndex = Mathf.Max(_street, 1) - 1;
        }
        else
        {
            // Streets 14 and beyond keep using the last row.
            randomIndex = characterPercents.Count - 1;
        }

        randomValue = Random.Range(0, 100);
        totalPercent = 0;

        for (int a = 0; a < characterPercents[randomIndex].Length; a++)
        {
            totalPercent += characterPercents[randomIndex][a];
            if (randomValue < totalPercent)
            {
                return a;
            }
        }
        return 1;
    }

    void StartNewEnemy()
    {
        StartNewEnemy(-1);
    }
    /// <summary>
    /// Takes the first inactive pooled enemy, activates it and initialises it. A negative type
    /// picks a random type by street; any other type is used as given. If every enemy is active,
    /// nothing spawns.
    /// </summary>
    void StartNewEnemy(int type_p)
    {
        for (int a = 0; a < enemiesResource.Count; a++)
        {
            if (!enemiesResource[a].gameObject.activeSelf)
            {
                enemiesUsing.Add(enemiesResource[a]);
                enemiesResource[a].gameObject.SetActive(true);

                if (type_p < 0)
                {
                    //일반 몬스터라면
                    enemiesResource[a].Init(GetRandomCharIndex());
                }
                else
                {
                    //특수 몬스터라면
                    enemiesResource[a].Init(type_p);
                }
                // The enemy starts one unit forward in z from the player. Translate then moves it
                // 2 units along its own x axis, toward the side the player faces.
                enemiesResource[a].gameObject.transform.localPosition = player.gameObject.transform.localPosition + Vector3.forward;

                // Only a negative direction counts as left; 0 goes right.
                if (player.GetDir() < 0)
                {
                    enemiesResource[a].gameObject.transform.Translate(_translateLeft);
                }
                else
                {
                    enemiesResource[a].gameObject.transform.Translate(_translateRight);
                }
                break;
            }
        }
    }

    public int GetStreet()
    {
        return _street;
    }

    /// <summary>
    /// Returns a random incomplete equip category. Once all are complete, it returns any category
    /// from 0 to EQUIP_CATE_MAX−1, because the integer Random.Range excludes its maximum.
    /// </summary>
    public int GetEquipDontReadyRandom()
    {
        if (_collectionEquipDontReady.Count > 0)
        {
            return _collectionEquipDontReady[Random.Range(0, _collectionEquipDontReady.Count)];
        }
        else
        {
            return Random.Range(0, PlayerInfo.EQUIP_CATE_MAX);
        }
    }

    public int GetFriendDontReadyRandom()
    {
        if (_collectionFriendDontReady.Count > 0)
        {
            return _collectionFriendDontReady[Random.Range(0, _collectionFriendDontReady.Count)];
        }
        else
        {
            return Random.Range(0, PlayerInfo.FRIEND_CATE_MAX);
        }
    }

    /// <summary>
    /// Distance and street are computed first, so every check later in the same frame uses this
    /// frame's values. While the player is dead but the game is not over, nothing updates,
    /// including the score.
    /// </summary>
    void Update()
    {
        if (isGameOver)
            return;

        if (!player.IsDie())
        {

            distance = (player.transform.localPosition.x - playerStartXforDistance);
            _street = (int)(distance / 20) + 1;

            //distanceMax and distance Min
            if (distance_max < distance)
            {
                distance_max = distance;
            }
            if (distance_min > distance)
            {
                distance_min = distance;
            }

            player.RevisionSpeed();
            player.DamageUseDPS();
            player.CheckStatus();



            CheckFriends();
            CheckBullet();
            CheckEnemyGen();
            EnemiesAI();
            CheckItem();
            ItemAI();
            CheckBackGround();


            CheckStageGuide();




            // A distance of −8 with 100 from AddScore gives 8×25+100 = 300, so moving backward
            // also earns distance score.
            _scoreTotal=Mathf.Abs(distance * 25f)+_score;
        }
    }



#endregion    

    /// <summary>
    /// On each street change, this reserves one move of the guide. The move happens once the
    /// distance is past the middle of the 20-unit street. At street 3, it fires when the distance
    /// passes 50 and sets the guide's x to 60. A negative distance gives a negative remainder, so
    /// the guide never moves while the player is behind the start.
    /// </summary>
    void CheckStageGuide()
    {
        //아이디 어 : 플레이어 스테지아이디 값에 따라 특정 시점에서 새로운 도로안내판 설치한다.


        if (_lastStreet != _street)
        {
            _isReservationStageGuidePositionSetting = true;
        }
        _lastStreet = _street;

        if (_isReservationStageGuidePositionSetting && distance%20 > 10)
        {
            _isReservationStageGuidePositionSetting = false;
            _tmpPos = stageGuide.transform.localPosition;
            _tmpPos.x = 20 * _street;
            stageGuide.transform.localPosition = _tmpPos;
        }


    }





    #region Method :: friend???

    /// <summary>
    /// Any friend may be picked, whether it is active or not. Each activation passes 15 to
    /// StartActive.
    /// </summary>
    public void NewRandomFriend()
    {
        NewFriend(Random.Range(0, friends.Length));
    }

    public void NewFriend(int index_p)
    {
        friends[index_p].StartActive(15f);
    }

    public void NewAllFriends()
    {
        for (int a = 0; a < friends.Length; a++)
        {
            friends[a].StartActive(15f);
        }
    }

    /// <summary>
    /// Each living friend's x is pinned to the player's x plus its offset; its own z is kept.
    /// </summary>
    void CheckFriends()
    {
        for (int a = 0; a < friends.Length; a++)
        {
            if (!friends[a].IsDie())
            {
                _friendsPos.x = player.gameObject.transform.localPosition.x + _friendPositions[a];
                _friendsPos.z = friends[a].gameObject.transform.localPosition.z;
                friends[a].gameObject.transform.localPosition = _friendsPos;
            }
        }
    }


    /// <summary>
    /// This turns every friend, dead or alive.
    /// </summary>
    public void SetFriendsDir(int dir_p)
    {
        for (int a = 0; a < friends.Length; a++)
        {
            friends[a].SetDir(dir_p);
        }
    }
    #endregion



    #region Method :: cloud

    /// <summary>
    /// Rage swaps the moon and cloud for fire and a red sky; ending rage swaps them back.
    /// </summary>
    public void SetRageEffect(bool b_p)
    {
        if (b_p)
        {
            fire.SetActive(true);
            sky_red.SetActive(true);
            moon.SetActive(false);
            cloud.SetActive(false);
        }
        else
        {
            fire.SetActive(false);
            sky_red.SetActive(false);
            moon.SetActive(true);
            cloud.SetActive(true);
        }
    }

    #endregion



    #region Method :: friends?
    /// <summary>
    /// Sets the walk speed to 25 fps times the scale, clamped to 12–50, for active friends only. A
    /// scale of 1.5 gives 37.5, 0.2 gives 12, and 3 gives 50.
    /// </summary>
    public void SetFriendsWalkAnimation(float timeScale_p)
    {
        for (int a = 0; a < friends.Length; a++)
        {
            if (friends[a].gameObject.activeSelf)
            {
                friends[a].ani.Play("walk");

                _tmpFloat = 25f * timeScale_p;
                if (_tmpFloat < 12f)
                {
                    _tmpFloat = 12f;
                }
                if (_tmpFloat>50f)
                {
                    _tmpFloat = 50f;
                }
                friends[a].ani.ClipFps = _tmpFloat;
            }
        }
    }
    #endregion



    #region Method :: BackGround

    /// <summary>
    /// Any panel whose world position is more than 14 units from the player is moved 24.2 units
    /// along its own x axis toward the player's side, then re-initialised.
    /// </summary>
    void CheckBackGround()
    {
        for (int a = 0; a < backgrounds.Length; a++)
        {
            if (Vector2.Distance(player.transform.position, backgrounds[a].gameObject.transform.position) > 14f)
            {
                if (player.transform.position.x < backgrounds[a].gameObject.transform.position.x)
                {
                    _translate.x = -24.2f;
                }
                else
                {
                    _translate.x = 24.2f;
                }
                backgrounds[a].gameObject.transform.Translate(_translate);
                backgrounds[a].Init();
            }
        }


        //저 구름 x 는 -3.94 ~ -4.24 까지의 거리만 움직이도록 처리.
        cloud.transform.Translate(vecCloudSpeed * Time.deltaTime);
        // Past −3.94, the cloud jumps forward by 3.94, so −3.945 becomes −0.005. Its y and z come
        // from its position at Start.
        if (cloud.transform.localPosition.x < -3.94f)
        {
            vecCloudPos.x = cloud.transform.localPosition.x + 3.94f;
            cloud.transform.localPosition = vecCloudPos;
        }
    }

    #endregion



    #region Method :: Enemy

    void EnemiesAI()
    {
        for (int a = 0; a < enemiesUsing.Count; a++)
        {
            enemiesUsing[a].AI();
        }
    }

    /// <summary>
    /// A regular spawn fires when the 2-second timer runs out, or when the player moves past the
    /// threshold from the last spawn x. Starting from 3.0 with a threshold of 0.7, a player at 3.75
    /// triggers one. At most one regular spawn happens per frame.
    /// </summary>
    void CheckEnemyGen()
    {
        _distanceFrom_lastEnemyGenPlayerXpos = (_lastEnemyGenPlayerXpos - player.transform.localPosition.x);



        if (timeNextEnemyGen < Time.time || Mathf.Abs(_distanceFrom_lastEnemyGenPlayerXpos) > _enemyGenDistance)
        {
            timeNextEnemyGen = Time.time + 2f;
            StartNewEnemy();
            _lastEnemyGenPlayerXpos = player.transform.localPosition.x;

            if (player.GetIsSpecialRage())
            {
                _enemyGenDistance = Random.Range(0.3f, 0.6f);
            }
            else
            {
                _enemyGenDistance = 0.7f;
            }
        }


        //특수한 몬스터를 생성때나 일반 몬스터 생성...

        if ((_specialEnemyDataIndex < _specialEnemyDatas.Count) && (_specialEnemyDatas[_specialEnemyDataIndex].startDistance < distance))
        {
            //적 특수몬스터 등장함
            StartNewEnemy(_specialEnemyDatas[_specialEnemyDataIndex].enemyType);
            _specialEnemyDataIndex++;
        }


        //Disable

        for (int a = enemiesUsing.Count - 1; a >= 0; a--)
        {
            if (Mathf.Abs(enemiesUsing[a].transform.localPosition.x - player.transform.localPosition.x) > 7f)
            {
                enemiesUsing[a].gameObject.SetActive(false);
                enemiesUsing.RemoveAt(a);
            }
        }







    }

    /// <summary>
    /// The enemy is hidden even if it is not in the active list, and the first matching entry is
    /// removed.
    /// </summary>
    public void RemoveEnemy(Enemy e_p)
    {
        e_p.gameObject.SetActive(false);
        for (int a = 0; a < enemiesUsing.Count; a++)
        {
            if (e_p == enemiesUsing[a])
            {
                enemiesUsing.RemoveAt(a);
                break;
            }
        }
    }
    #endregion



    #region Method :: Item

    void ItemAI()
    {
        for (int a = 0; a < itemsUsing.Count; a++)
        {
            itemsUsing[a].AI();
        }
    }

    /// <summary>
    /// Uses the first inactive pooled item; if none is free, nothing appears. Most types get a
    /// random value from 1 to 5 as the third argument.
    /// </summary>
    public void NewItem(int type_p, Vector3 position_p)
    {
        for (int a = 0; a < itemsResource.Count; a++)
        {
            if (!itemsResource[a].gameObject.activeSelf)
            {
                itemsUsing.Add(itemsResource[a]);
                itemsResource[a].gameObject.SetActive(true);


                switch (type_p)
                {
                    case Item.TYPE_FRIEND:
                        //나이스 프런즈면 입수되지 아니한 캐릭터만 나오도록.
                        itemsResource[a].Init(type_p, GetFriendDontReadyRandom(), Random.Range(0, 5) + 1, true);

                        break;
                    case Item.TYPE_EQUIP:
                        //의장관련된 것도 입수되지 아니한 캐릭터만...
                        itemsResource[a].Init(type_p, GetEquipDontReadyRandom(), Random.Range(0, 5) + 1, true);
                        break;
                    case Item.TYPE_COIN:
                        //코인은 스테이지 진행에 맞게 주어짐  spriteItems 인덱스 값 사용 (streets 0 and below give the first coin)
                        itemsResource[a].Init(type_p, (Mathf.Max(_street, 1) - 1) % 3, Random.Range(0, 5) + 1, true);
                        break;
                    case Item.TYPE_FRIENDBALL:

                        //10% 확률로 만능카드!! 이건 만능 프런즈의 신 :D particle

                        if (_collectionFriendReady.Count > 0)
                        {
                            if (Random.Range(0, 10) == 0)
                            {
                                // A value of −1 goes in place of a friend index.
                                itemsResource[a].Init(type_p, 0, -1, true);
                            }
                            else
                            {
                                itemsResource[a].Init(type_p, 0, _collectionFriendReady[Random.Range(0, _collectionFriendReady.Count)], true);
                            }
                        }
                        else
                        {
                            // No friend collected when the run began: the slot goes back unused.
                            RemoveItem(itemsResource[a]);
                        }

                        break;
                }


                // The position is set even when the item was just sent back to the pool.
                itemsResource[a].gameObject.transform.localPosition = position_p;
                break;
            }
        }
    }

    /// <summary>
    /// The loop runs backward so that RemoveAt skips nothing. Items more than 7 units from the
    /// player in x return to the pool.
    /// </summary>
    void CheckItem()
    {
        for (int a = itemsUsing.Count - 1; a >= 0; a--)
        {
            if (Mathf.Abs(itemsUsing[a].transform.localPosition.x - player.transform.localPosition.x) > 7f)
            {
                itemsUsing[a].gameObject.SetActive(false);
                itemsUsing.RemoveAt(a);
            }
        }
    }

    public void RemoveItem(Item i_p)
    {
        i_p.gameObject.SetActive(false);
        for (int a = 0; a < itemsUsing.Count; a++)
        {
            if (i_p == itemsUsing[a])
            {
                itemsUsing.RemoveAt(a);
                break;
            }
        }
    }
    #endregion


    #region Method :: Bullet

    /// <summary>
    /// Uses the first inactive pooled bullet, with up to 10 in play. Extra requests are dropped.
    /// </summary>
    public void NewBullet(string type_p, int dir_p, Vector3 position_p, Friend owner_p)
    {
        for (int a = 0; a < bulletsResource.Count; a++)
        {
            if (!bulletsResource[a].gameObject.activeSelf)
            {
                bulletsUsing.Add(bulletsResource[a]);
                bulletsResource[a].gameObject.SetActive(true);

                bulletsResource[a].Init(type_p,dir_p);
                bulletsResource[a].SetOwner(owner_p);
                bulletsResource[a].gameObject.transform.localPosition = position_p;
                break;
            }
        }
    }

    /// <summary>
    /// Bullets run their AI only while y is strictly between 0.17 and 0.62. They return to the pool
    /// once y falls below −0.5. Between those bands, a bullet stays active without AI. Distance in
    /// x does not cull bullets.
    /// </summary>
    void CheckBullet()
    {
        for (int a = bulletsUsing.Count - 1; a >= 0; a--)
        {
            _tmpY = bulletsUsing[a].transform.localPosition.y;

            if (0.17f < _tmpY && _tmpY < 0.62f)
            {
                bulletsUsing[a].AI();
            }
            if (_tmpY < -0.5f)
            {
                bulletsUsing[a].gameObject.SetActive(false);
                bulletsUsing.RemoveAt(a);
            }
        }
    }

    public void RemoveBullet(Bullet b_p)
    {
        b_p.gameObject.SetActive(false);
        for (int a = 0; a < bulletsUsing.Count; a++)
        {
            if (b_p == bulletsUsing[a])
            {
                bulletsUsing.RemoveAt(a);
                break;
            }
        }
    }
    #endregion







    #region Method :: score

    public float GetTotalScore()
    {
        return _scoreTotal; 
    }

    public void AddScore(float s_p)
    {
        _score += s_p;
    }
    #endregion

    #region Method :: GameOver



    /// <summary>
    /// The index is stored in a static field on Title before the slow-motion clear sequence starts.
    /// </summary>
    public void EpisodeClear(int episodeIndex_p)
    {
        Title.endingEpisodeIndex = episodeIndex_p;

        StartCoroutine(ClearProcess());
    }


    /// <summary>
    /// Only the first call acts: it restores normal time, ends the game and opens the game-over
    /// popup.
    /// </summary>
    public void GameOver()
    {
        if (!isGameOver)
        {
            Time.timeScale = 1f;

            isGameOver = true;

            OnCompleteScoreSend_GameOver(true);
        }
    }


    public void GameOver_NoUI()
    {
        // If the game is already over, this does nothing and the Title scene is not loaded.
        if (!isGameOver)
        {
            Time.timeScale = 1f;

            isGameOver = true;

            OnCompleteScoreSend_Clear(true);
        }
    }


    void OnCompleteScoreSend_GameOver(bool isSuccess_p)
    {
        UIPlay.instance.popupGameOver.Open();
    }
    void OnCompleteScoreSend_Clear(bool isSuccess_p)
    {
        Application.LoadLevel("Title");
    }

    IEnumerator ClearProcess()
    {
        // WaitForSeconds counts scaled time, so at half speed the two waits take about 0.2 and 2
        // real seconds.
        Time.timeScale = 0.5f;
       
        yield return new WaitForSeconds(0.1f);

        AudioManager.PlaySound(AudioManager.SOUND.DIE_JASON);

        yield return new WaitForSeconds(1f);
        

        GameOver_NoUI();
    }
    #endregion
}

/// <summary>
/// Holds one scheduled spawn: the enemy type and the distance that must be passed first.
/// </summary>
public class SpecialEnemyInfo
{

    public float startDistance;
    public int enemyType;


}
