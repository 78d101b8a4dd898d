/*
 * Title shop popup. Open activates it and calls Init on every shop slot, so the slots refresh each
 * time it is shown; the close button hides it.
 */
using UnityEngine;

public class UIPopupShop : MonoBehaviour
{
    public UIButton btnClose;

    public UIShopSlot[] slots;

    

    void Start ()
	{
		UIEventListener.Get (btnClose.gameObject).onClick += OnClickClose;
    }

    void Init()
    {
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i].Init();
        }
    }

	void OnClickClose(GameObject go_p)
    {
        Close();
    }
    
    public void Open()
	{
        gameObject.SetActive (true);
        Init();
	}

	public void Close()
	{
        gameObject.SetActive (false);
    }
}
