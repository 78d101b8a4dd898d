/*
 * Marker shown at a touch point. Show makes it opaque white and active, and SetPos maps a screen
 * position to world space through NGUI's current camera. SetFadeOut makes Update lower the alpha
 * by 1 per second until it drops below 0.1, about 0.9 s, then deactivates the marker.
 */
using UnityEngine;

public class UIScreenIcon : MonoBehaviour
{

    public UISprite uisprite;

    private Color color = new Color();

    private bool isFadeOut;

    void Start ()
    {
        gameObject.SetActive(false);
    }

    public void SetPos(Vector3 screenPos_p)
    {
        gameObject.transform.position = UICamera.currentCamera.ScreenToWorldPoint(screenPos_p);
    }

    public void Show()
    {
        color.r = 1.0f;
        color.g = 1.0f;
        color.b = 1.0f;
        color.a = 1.0f;
        isFadeOut = false;

        uisprite.color = color;

        gameObject.SetActive(true);
        
    } 

    /// <summary>
    /// Alpha restarts at 1 so the fade always lasts the same time, even if an earlier fade was
    /// still running.
    /// </summary>
    public void SetFadeOut()
    {
        color.r = 1.0f;
        color.g = 1.0f;
        color.b = 1.0f;
        color.a = 1.0f;
        isFadeOut = true;

        uisprite.color = color;

    }

    void Update()
    {
        if (isFadeOut)
        {
            color.a -= Time.deltaTime;
            uisprite.color = color;

            if (color.a < 0.1f)
            {
                isFadeOut = false;
                gameObject.SetActive(false);
            }
        }
    }
}
