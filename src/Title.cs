/*
 * Runs the title scene. Start loads saved player data, picks the English or Korean title panel and
 * may show an ad. It then plays an ending or the opening animation, sets the music from the mute
 * setting, builds the walking zombie and starts the fade-in. Two full-screen masks carry the
 * transitions: the white one starts opaque and ShowProcess fades it out before enabling uis, and
 * the black one starts clear and HideProcess fades it in before loading the Play scene. The static
 * isFirstPlay and endingEpisodeIndex persist across scene loads, so later visits to the title
 * behave differently.
 */
using UnityEngine;
using System.Collections;

public class Title : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so that other objects' Start methods and the popups can reach this scene's
    /// Title.
    /// </summary>
    public static Title instance;

    public tk2dSpriteAnimator zombie;
    public tk2dSpriteAnimator zombieEquip;
    public tk2dSpriteAnimator zombieBase;

    public tk2dSprite maskWhite;
    public tk2dSprite maskBlack;

    public UIButton btnStart;
    public UIButton btnCollections;
    public UIButton btnShop;
    public UIButton btnOpening;

    public AudioSource bgm;

    public GameObject uis;
    public GameObject pnlTitle_en;
    public GameObject pnlTitle_kr;

    public UIPopupCollections popupCollections;
    public UIPopupShop popupShop;
    public UIPopupInformation popupInformation;

    public GameObject pnlOpening;
    public GameObject[] pnlEndings;


    /// <summary>
    /// A tap on the start button only starts the game once Time.time has passed this, which is 2
    /// seconds after Start or after OnClickOpening.
    /// </summary>
    private float _timeGameStartable;

    /// <summary>
    /// Static, so it stays false after the first game start and later title loads skip the opening
    /// and become eligible for ads.
    /// </summary>
    static bool isFirstPlay =true;

    /// <summary>
    /// The value -1 means no ending. Otherwise it is an index into pnlEndings, and the clip name is
    /// "ending_ep" plus index+1, so 0 plays "ending_ep1".
    /// </summary>
    public static int endingEpisodeIndex = -1;


    private Color whiteColor = new Color(255.0f, 255.0f, 255.0f, 1.0f);
    private Color blackColor = new Color(0, 0, 0, 1.0f);


    /// <summary>
    /// Done in Awake so the screen is covered by the opaque white mask before the first frame, with
    /// the black mask transparent on top.
    /// </summary>
    void Awake()
    {
        instance = this;
        whiteColor.a = 1.0f;
        maskWhite.color = whiteColor;
        maskWhite.gameObject.SetActive(true);
        blackColor.a = 0.0f;
        maskBlack.color = blackColor;
        maskBlack.gameObject.SetActive(true);
    }

	void Start ()
	{
        // Must run before any read of PlayerInfo.instance below.
        PlayerInfo.LoadAllLocalDatas();

        _timeGameStartable = Time.time + 2;

        if(Application.systemLanguage == SystemLanguage.Korean)
        {
            pnlTitle_en.SetActive(false);
            pnlTitle_kr.SetActive(true);
        }
        else
        {
            pnlTitle_en.SetActive(true);
            pnlTitle_kr.SetActive(false);
        }

        // Shows an ad when the play count is at least 5, leaves remainder 2 when divided by 3, and
        // this is not the first title visit. Counts 5, 8 and 11 qualify; 6 and 7 do not.
        if (PlayerInfo.instance.gamePlayNum >= 5 && PlayerInfo.instance.gamePlayNum%3 == 2 && !isFirstPlay)
        {
            Debug.Log("AD");
            AdManager.ShowAd();
        }

        // Hides every ending panel and the opening, then enables at most one of them; a pending
        // ending takes precedence over the opening.
        for (int i = 0; i < pnlEndings.Length; i++)
        {
            pnlEndings[i].SetActive(false);
        }
        pnlOpening.SetActive(false);
        if (endingEpisodeIndex > -1)
        {
            pnlEndings[endingEpisodeIndex].SetActive(true);
            pnlEndings[endingEpisodeIndex].animation.Play("ending_ep" + (endingEpisodeIndex + 1));
        }
        else
        {
            if (isFirstPlay)
            {
                pnlOpening.SetActive(true);
                pnlOpening.animation.Play("opening");
            }
        }

        if (AudioManager.GetMuteBgm())
        {
            bgm.volume = 0;
            bgm.Stop();
        }
        else
        {
            bgm.volume = 1.0f;
            bgm.Play();
        }

        RefreshZombieEquipInTitle();

        StartCoroutine(ShowProcess());
        UIEventListener.Get(btnStart.gameObject).onClick += OnClickScreen;
        UIEventListener.Get(btnCollections.gameObject).onClick += OnClickCollections;
        UIEventListener.Get(btnShop.gameObject).onClick += OnClickShop;
        UIEventListener.Get(btnOpening.gameObject).onClick += OnClickOpening;
        // The popups and uis stay hidden until ShowProcess has finished the fade-in.
        popupCollections.Close();
        popupInformation.Close();
        popupShop.Close();
        uis.SetActive(false);

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}


    /// <summary>
    /// Rebuilds the title zombie. It hides the base animator, destroys any previously created
    /// equipped copy, and for an equip index above -1 fetches that equip's animator and gives it
    /// the base's position, parent and scale. The zombie field then points at whichever animator is
    /// visible. UIPopupCollections.Close calls this after the equip changes.
    /// </summary>
    public void RefreshZombieEquipInTitle()
    {
        zombieBase.gameObject.SetActive(false);
        if(zombieEquip != null)
        {
            DestroyImmediate(zombieEquip.gameObject);
        }
        zombieEquip = null;

        if(PlayerInfo.instance.equip > -1)
        {
            zombieEquip = ResourceManager.GetResourceEquipAnimation(PlayerInfo.instance.equip);
            zombieEquip.gameObject.transform.position = zombieBase.gameObject.transform.position;
            zombieEquip.gameObject.transform.parent = zombieBase.gameObject.transform.parent;
            zombieEquip.gameObject.transform.localScale = zombieBase.gameObject.transform.localScale;
            zombie = zombieEquip;
        }
        else
        {
            zombie = zombieBase;
        }
        zombie.gameObject.SetActive(true);
        zombie.Play("walk");
        zombie.ClipFps = 8.0f;
    }

	/// <summary>
	/// While an ending is showing, a tap only dismisses it once its animation has stopped, and it
	/// does not start the game on the same tap.
	/// </summary>
	void OnClickScreen(GameObject go_p)
	{
        if(endingEpisodeIndex > -1)
        {
            if(!pnlEndings[endingEpisodeIndex].animation.isPlaying)
            {
                pnlEndings[endingEpisodeIndex].SetActive(false);
                endingEpisodeIndex = -1;
            }
        }
        else
        {
            // Starting the game needs the 2-second delay to have passed and no ad to be loading.
            if(_timeGameStartable < Time.time && !AdManager.instance.isLoadingAd)
            {
                isFirstPlay = false;
                uis.SetActive(false);
                go_p.gameObject.SetActive(false);
                StartCoroutine(HideProcess());
            }
        }
	}

	void OnClickCollections(GameObject go_p)
	{
		popupCollections.Open ();
	}

	void OnClickShop(GameObject go_p)
	{
		popupShop.Open ();
	}


    /// <summary>
    /// During the very first play (gamePlayNum 0) the opening cannot be skipped while it plays.
    /// Otherwise the masks are reset and the fade-in restarts with a new 2-second start delay.
    /// </summary>
    void OnClickOpening(GameObject go_p)
    {
        if(pnlOpening.animation.isPlaying)
        {
            if(PlayerInfo.instance.gamePlayNum == 0)
            {
                return;
            }
        }
        pnlOpening.gameObject.SetActive(false);
        whiteColor.a = 1.0f;
        maskWhite.color = whiteColor;
        maskWhite.gameObject.SetActive(true);
        blackColor.a = 0.0f;
        maskBlack.color = blackColor;
        maskBlack.gameObject.SetActive(true);
        _timeGameStartable = Time.time + 2.0f;
        StartCoroutine(ShowProcess());
    }

	/// <summary>
	/// Waits one frame, then lowers the white alpha by 0.05 per frame, so going from 1 to 0 takes
	/// about 20 frames. The clamp to 0 absorbs float overshoot, and uis is only enabled after that.
	/// </summary>
	IEnumerator ShowProcess()
	{
		yield return null;

		while (whiteColor.a > 0.0f) 
		{
			whiteColor.a -= 0.05f;
			maskWhite.color = whiteColor;
			yield return null;
		}
		whiteColor.a = 0.0f;
		maskWhite.color = whiteColor;
		uis.SetActive (true);
	}
	/// <summary>
	/// Raises the black alpha by 0.05 per frame to 1 and then starts loading Play asynchronously.
	/// While the load runs, the zombie walks at 25 fps, moving right at 8 units per second, and the
	/// music drops by 0.05 per frame until local x reaches 8.
	/// </summary>
	IEnumerator HideProcess()
	{
		yield return null;

		while (blackColor.a < 1.0f) 
		{
			blackColor.a += 0.05f;
			maskBlack.color = blackColor;
			yield return null;
		}
		blackColor.a = 1.0f;
		maskBlack.color = blackColor;

        Application.LoadLevelAsync("Play");


        zombie.ClipFps = 25.0f;
		while (zombie.gameObject.transform.localPosition.x < 8) 
		{
			bgm.volume -= 0.05f;
			zombie.gameObject.transform.Translate (Vector3.right * 8 * Time.deltaTime);
			yield return null;
		}
	}

	void Update ()
	{
	}

}
