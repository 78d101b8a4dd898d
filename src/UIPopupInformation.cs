/*
 * Text popup used by the collection slots. Open sets the label and pads the background by 50 on
 * each axis.
 */
using UnityEngine;


public class UIPopupInformation : MonoBehaviour {

    public UILabel text;
    public UISprite back;

    public void Open(string text_p)
    {
        text.text = text_p;
        gameObject.SetActive(true);
        back.width = text.width + 50;
        back.height = text.height + 50;
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
