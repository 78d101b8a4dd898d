/*
 * Play-scene HUD. Start registers the singleton, wires the touch, revert, rage and option buttons
 * to GamePlay, and closes the popups. Holding the screen sends GoLeft and the touch position,
 * shows the revert icon at the touch and disables the revert button; releasing sends GoRight and
 * fades the icon. Every input handler ignores input after game over or the player's death. Update
 * copies energy, rage, street, coins and score into the widgets each frame.
 */
using UnityEngine;


public class UIPlay : MonoBehaviour
{
    public static UIPlay instance;

    public UIButton btnTouchScreen;
    public UIButton btnRevert;
    public UIButton btnRage;
    public UIButton btnOption;
    public UIProgressBar pgbEnergy;
    public UIProgressBar pgbRage;
    public UILabel lblStreet;
    public UILabel lblCoin;
    public UILabel lblScore;

    public UISprite pnlVignetting0;
    public UISprite pnlVignetting1;

    public UIScreenIcon screenIcon_revert;

    public UIPopupOption popupOption;
    public UIGameOver popupGameOver;

    public UIGetItemInGame pnlGetItem;


    private Color vignettingColor = new Color(1.0f, 0, 0, 1.0f);

    /// <summary>
    /// True while the screen or the revert button is held down.
    /// </summary>
    public bool isPushScreen;

    void Start()
    {
        instance = this;

        UIEventListener.Get (btnTouchScreen.gameObject).onPress += OnPressScreen;
		UIEventListener.Get (btnRevert.gameObject).onPress += OnPressRevert;
        UIEventListener.Get (btnRage.gameObject).onPress += OnPressRage;
        UIEventListener.Get (btnOption.gameObject).onClick += OnClickOption;

        popupOption.Close ();
        // With an empty queue this just hides the item popup.
        pnlGetItem.Close ();
        popupGameOver.Close ();
    }

    void OnClickOption(GameObject go_p)
    {
        if (GamePlay.instance.isGameOver)
        {
            return;
        }

        popupOption.Open ();
    }

    void OnPressScreen(GameObject go_p, bool isPress_p)
    {
        if (GamePlay.instance.isGameOver)
        {
            return;
        }

        if (GamePlay.instance.player.IsDie ())
        {
            return;
        }

        isPushScreen = isPress_p;

        if (isPress_p)
        {
            GamePlay.GoLeft();
            screenIcon_revert.Show();
            screenIcon_revert.SetPos(UICamera.lastTouchPosition);
            btnRevert.isEnabled = false;

            GamePlay.TouchScreen(UICamera.lastTouchPosition);
        }
        else
        {
            GamePlay.GoRight();
            screenIcon_revert.SetFadeOut();
            btnRevert.isEnabled = true;
        }
    }

    void OnPressRevert(GameObject go_p, bool isPress_p)
    {
        if (GamePlay.instance.isGameOver)
        {
            return;
        }

        if (GamePlay.instance.player.IsDie ())
        {
            return;
        }

        isPushScreen = isPress_p;

        if (isPress_p)
        { GamePlay.GoLeft(); }
        else
        { GamePlay.GoRight(); }
    }

    void OnPressRage(GameObject go_p, bool isPress_p)
    {
        if (GamePlay.instance.isGameOver)
        {
            return;
        }

        if (GamePlay.instance.player.IsDie ())
        {
            return;
        }

        if (isPress_p)
        { GamePlay.SetRage(true); }
        else
        { }

    }

    void Update()
    {
        pgbEnergy.value = GamePlay.instance.player.GetEnergyValue();
        pgbRage.value = GamePlay.instance.player.GetRageValue();
        lblStreet.text = GamePlay.instance.GetStreet() + "st";
        lblCoin.text = "x" + PlayerInfo.instance.coin;
        lblScore.text = Util.GetCommaNumber (Mathf.RoundToInt (GamePlay.instance.GetTotalScore ()));

        // The rage button is visible only when the rage gauge is exactly full (1).
        if (GamePlay.instance.player.GetRageValue() == 1)
        {
            btnRage.gameObject.SetActive(true);
        }
        else
        {
            btnRage.gameObject.SetActive(false);
        }

        // The red vignette ramps from 0 at energy 0.3 up to about 1 at energy 0. For example,
        // energy 0.15 gives 0.15 × 3.333 ≈ 0.5. Green, blue and alpha stay fixed.
        if (pgbEnergy.value <= 0.3f)
        {
            vignettingColor.r = (0.3f - pgbEnergy.value) * 3.333f;
        }
        else
        { vignettingColor.r = 0; }
        pnlVignetting0.color = vignettingColor;
        pnlVignetting1.color = vignettingColor;

    }
}
