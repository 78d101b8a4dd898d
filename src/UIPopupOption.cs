/*
 * In-game options popup. Open pauses the game by setting timeScale to 0, and Close restores it to
 * 1. The sound and music buttons come in on/off pairs, and Refresh shows only the button that
 * would switch the setting: while muted, the On button shows. Home saves data with the play count
 * increased and ends the game without the game-over UI.
 */
using UnityEngine;

public class UIPopupOption : MonoBehaviour
{
    public UIButton btnClose;
    public UIButton btnSoundOn;
    public UIButton btnSoundOff;
    public UIButton btnBgmOn;
    public UIButton btnBgmOff;
    public UIButton btnHome;
    
    void Start ()
	{
		UIEventListener.Get (btnClose.gameObject).onClick += OnClickClose;
        UIEventListener.Get(btnBgmOn.gameObject).onClick += OnClickBgmOn;
        UIEventListener.Get(btnBgmOff.gameObject).onClick += OnClickBgmOff;
        UIEventListener.Get(btnSoundOn.gameObject).onClick += OnClickSoundOn;
        UIEventListener.Get(btnSoundOff.gameObject).onClick += OnClickSoundOff;
        UIEventListener.Get(btnHome.gameObject).onClick += OnClickHome;
    }

    /// <summary>
    /// Each toggle writes the setting to AudioManager first, so that Refresh reads the new state.
    /// </summary>
    void OnClickBgmOn(GameObject go_p)
    {
        AudioManager.SetMuteBgm(false);
        Refresh();
    }

    void OnClickBgmOff(GameObject go_p)
    {
        AudioManager.SetMuteBgm(true);
        Refresh();
    }

    void OnClickSoundOn(GameObject go_p)
    {
        AudioManager.SetMuteSound(false);
        Refresh();
    }

    void OnClickSoundOff(GameObject go_p)
    {
        AudioManager.SetMuteSound(true);
        Refresh();
    }

    void OnClickHome(GameObject go_p)
    {
        PlayerInfo.SaveAllLocalDatasAndPlayNumPlus();

        // The popup paused the game, and Close is not called on this path, so the time scale is
        // restored here before the game ends.
        Time.timeScale = 1.0f;
        GamePlay.instance.GameOver_NoUI();
    }

    void Init()
    {
        Refresh();
    }

    public void Refresh()
    {
        if (AudioManager.GetMuteSound())
        {
            btnSoundOn.gameObject.SetActive(true);
            btnSoundOff.gameObject.SetActive(false);
        }
        else
        {
            btnSoundOn.gameObject.SetActive(false);
            btnSoundOff.gameObject.SetActive(true);
        }

        if (AudioManager.GetMuteBgm())
        {
            btnBgmOn.gameObject.SetActive(true);
            btnBgmOff.gameObject.SetActive(false);
        }
        else
        {
            btnBgmOn.gameObject.SetActive(false);
            btnBgmOff.gameObject.SetActive(true);
        }
    }

	void OnClickClose(GameObject go_p)
    {
        Close();
    }
    
    public void Open()
	{
        Time.timeScale = 0;
        gameObject.SetActive (true);
        Init();
	}

	public void Close()
	{
        Time.timeScale = 1.0f;
        gameObject.SetActive (false);
    }
}
