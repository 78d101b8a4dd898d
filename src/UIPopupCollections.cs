/*
 * Collections popup on the title. Open activates it, clears isChanged and refreshes every equip
 * and friend slot. The slots set isChanged when the equipped item changes. Close hides the popup
 * and, only when something changed, saves local data and rebuilds the title zombie.
 */
using UnityEngine;

using System.Collections.Generic;

public class UIPopupCollections : MonoBehaviour
{
    public UIButton btnClose;

    public List<UICollectionSlot> equipSlots;
	public List<UICollectionSlot> friendSlots;


    public bool isChanged;

    void Start ()
	{
		UIEventListener.Get (btnClose.gameObject).onClick += OnClickClose;

        this.Init();
    }

    void Init()
    {
        isChanged = false;
    }

	void OnClickClose(GameObject go_p)
    {
        Close();
    }
    
    public void Open()
	{
		gameObject.SetActive (true);

        isChanged = false;

        for (int i = 0; i < equipSlots.Count; i++)
        {
            equipSlots[i].Init();
        }

        for (int i = 0; i < friendSlots.Count; i++)
        {
            friendSlots[i].Init();
        }
	}

	public void Close()
	{
		gameObject.SetActive (false);

        if(isChanged)
        {
            PlayerInfo.SaveAllLocalDatas();
            
            Title.instance.RefreshZombieEquipInTitle();
        }
    }
}
