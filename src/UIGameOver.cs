/*
 * Game-over overlay. Open activates it and fades pnlMask in from clear black to opaque at 4 alpha
 * per second, about 0.24 s to reach 0.95, then snaps it to 1. Tapping the screen button reloads
 * the Title scene.
 */
using UnityEngine;
using System.Collections;

public class UIGameOver : MonoBehaviour
{
    public UISprite pnlMask;
    public UISprite pnlZombie;
    public UISprite pnlGameOver;
    public UISprite pnlChain0;
    public UISprite pnlChain1;
    public UIButton btnTouchScreen;

    private Color _color = new Color(0, 0, 0, 0);

    void Awake()
    {
        UIEventListener.Get(btnTouchScreen.gameObject).onClick += OnTouchScreen;
    }

    void OnTouchScreen(GameObject go_p)
    {
        Application.LoadLevel("Title");
    }

    public void Open()
    {
        gameObject.SetActive(true);
        _color.a = 0;
        pnlMask.color = _color;
        StartCoroutine(ShowProcess());
    }

    IEnumerator ShowProcess()
    {
        while (_color.a < 0.95f)
        {
            _color.a += Time.deltaTime * 4;
            pnlMask.color = _color;
            yield return null;
        }
        _color.a = 1.0f;
        pnlMask.color = _color;
       
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }


}
