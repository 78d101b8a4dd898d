/*
 * One slot of the collections popup for an equip or friend category. In Init, sprites[0] is the
 * reward and sprites[1..5] are pieces, each lit or darkened by PlayerInfo.GetCollectionData. The
 * reward is lit only when all five pieces are unlocked. Pressing shows info text in the title's
 * information popup and, for a complete equip set, toggles it as the equipped item and flags the
 * popup as changed so that closing saves; releasing closes the info popup.
 */
using UnityEngine;

using System.Collections.Generic;

public class UICollectionSlot : MonoBehaviour
{
    public GameObject pnlBackEquip;
    public GameObject pnlBackFriend;
    public GameObject pnlSelect;
    public UIButton btnResult;

    /// <summary>
    /// Must be "equip" or "friend"; it selects the text keys, sprite names and back panel.
    /// </summary>
    public string typeString = "equip";

    /// <summary>
    /// Formatted with D2 in text keys, so 3 gives "EQUIP_INFO_03".
    /// </summary>
    public int categoryNumber;

    public UISprite[] sprites;

    private bool _isUnlockResult;
    private int _tmpUnlockCount;

    private Color unlockColor = new Color(1, 1, 1, 1);
    private Color lockColor = new Color(0.15f, 0.15f, 0.15f, 1);

    private static Dictionary<string, int> hq;


    void Start()
    {
        UIEventListener.Get(btnResult.gameObject).onPress += OnPressResult;
    }

    /// <summary>
    /// NGUI calls onPress with true on press and false on release, so the info popup stays open
    /// only while the slot is held.
    /// </summary>
    void OnPressResult(GameObject go_p, bool state_p)
    {
        if (state_p)
        {
            if(typeString == "equip")
            {
                Title.instance.popupInformation.Open(TextData.GetText("COLLECTION_INFO")+"\n\n"+TextData.GetText(string.Format("EQUIP_INFO_{0:D2}",categoryNumber)));
            }
            else if(typeString == "friend")
            {
                Title.instance.popupInformation.Open(TextData.GetText("COLLECTION_INFO") + "\n\n" + TextData.GetText(string.Format("FRIEND_INFO_{0:D2}", categoryNumber)));
            }

            if (typeString == "equip")
            {
                // Only complete equip sets can be selected. Pressing the equipped one unequips it
                // by setting -1. Any other selection first clears every equip slot's highlight, so
                // at most one is shown.
                if (PlayerInfo.IsCollectionComplete("equip", categoryNumber))
                {
                    if (PlayerInfo.instance.equip == categoryNumber)
                    {
                        if (typeString == "equip")
                        {
                            PlayerInfo.instance.equip = -1;
                            Title.instance.popupCollections.isChanged = true;

                            pnlSelect.SetActive(false);
                        }
                    }
                    else
                    {
                        for (int k = 0; k < Title.instance.popupCollections.equipSlots.Count; k++)
                        {
                            Title.instance.popupCollections.equipSlots[k].pnlSelect.SetActive(false);
                        }
                        
                        PlayerInfo.instance.equip = categoryNumber;
                        Title.instance.popupCollections.isChanged = true;
                        pnlSelect.SetActive(true);
                        
                    }
                }
            }
      }
        else
        {
            Title.instance.popupInformation.Close();
        }
    }

    public void Init()
    {
        if (typeString == "equip" && PlayerInfo.instance.equip == categoryNumber)
        { pnlSelect.SetActive(true); }
        else
        { pnlSelect.SetActive(false); }

        pnlBackEquip.SetActive(false);
        pnlBackFriend.SetActive(false);

        switch (typeString)
        {
            case "friend": pnlBackFriend.SetActive(true); break;
            case "equip": pnlBackEquip.SetActive(true); break;
        }

        _tmpUnlockCount = 0;

        // Requires sprites to hold at least 6 entries.
        for (int i = 0; i <= 5; i++)
		{
			if (i == 0)
			{
				// For example, "equip" with category 2 gives "equip_reward_02".
				sprites[i].spriteName = string.Format(typeString + "_reward_{0:D2}", categoryNumber);
			}
			else
			{
				if (PlayerInfo.GetCollectionData (typeString, categoryNumber, i))
				{
					sprites [i].color = unlockColor;
					_tmpUnlockCount++;
				}
				else
				{
					sprites [i].color = lockColor;
				}

				// The piece names are not zero-padded: category 2, piece 3 gives "equip2_3".
				sprites[i].spriteName = string.Format(typeString + "{0}_{1}", categoryNumber, i);
			}

            sprites[i].MakePixelPerfect();
        }

        // The reward is lit only when all five pieces (indexes 1 to 5) are unlocked.
        if(_tmpUnlockCount == 5)
        {
            sprites[0].color = unlockColor;
            _isUnlockResult = true;
        }
        else
        {
            sprites[0].color = lockColor;
            _isUnlockResult = false;
        }

    }
}
