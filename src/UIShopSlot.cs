/*
 * Shows one upgradeable ability selected by itemId and handles buying it. Init must be called from
 * outside before use: it reads the current level, computes the price into cost, and enables the
 * buy button only when the player's coins cover it. Holding the info button shows an explanation
 * popup, and releasing it closes the popup. Buying deducts the cost computed by the last Init,
 * raises the ability, saves, and opens the shop popup.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class UIShopSlot : MonoBehaviour {

    //PUBLIC CLASSES
    public string itemId;
    public UIButton btnInfo;
    public UIButton btnBuy;
    public UILabel lblCost;
    public UILabel lblNowValue;

    private ObscuredInt cost = 0;
    private ObscuredInt nowValue = 0;
    private string nowValueString;

    //STATIC VARIABLES
    private static Dictionary<string, int> _teamMaxPopulationDic;
    private static Dictionary<string, int> _enemiesPopulationDic;
    private static Dictionary<string, int> _buildingCoreLifeDic;

	// Use this for initialization
	void Start () {
        UIEventListener.Get(btnInfo.gameObject).onPress += OnPressInfo;
        UIEventListener.Get(btnBuy.gameObject).onClick += OnClickBuy;
	}

    void OnPressInfo(GameObject go_p, bool status_p)
    {
        // status_p is true while pressed. On release the popup closes whatever the itemId.
        if (status_p)
        {
            switch (itemId)
            {
                case "defense":
                    Title.instance.popupInformation.Open(TextData.GetText("DEFENSE_INFO"));
                    break;
                case "mobility":
                    Title.instance.popupInformation.Open(TextData.GetText("MOBILITY_INFO"));
                    break;
                case "startrage":
                    Title.instance.popupInformation.Open(TextData.GetText("STARTRAGE_INFO"));
                    break;
                case "lastrage":
                    Title.instance.popupInformation.Open(TextData.GetText("LASTRAGE_INFO"));
                    break;
            }
        }
        else
        {
            Title.instance.popupInformation.Close();
        }
    }

    void OnClickBuy(GameObject go_p)
    {
        // An unknown itemId changes nothing here, but the data is still saved and the shop still
        // reopens.
        switch (itemId)
        {
            case "defense":
                PlayerInfo.SetAbilityPlusOne("defense");
                PlayerInfo.instance.coin -= cost;
                break;
            case "mobility":
                PlayerInfo.SetAbilityPlusOne("mobility");
                PlayerInfo.instance.coin -= cost;
                break;
            case "startrage":
                PlayerInfo.SetAbilityPlusOne("startrage");
                PlayerInfo.instance.coin -= cost;
                break;
            case "lastrage":
                PlayerInfo.SetAbilityPlusOne("lastrage");
                PlayerInfo.instance.coin -= cost;
                break;
            
        }

        PlayerInfo.SaveAllLocalDatas();
        Title.instance.popupShop.Open();
    }

    //OUTER CALL
    public void Init()
    {
        switch (itemId)
        {
            case "defense":
                // Level-based price. Level 5 defense costs 25+2*5 = 35, while level 5 mobility
                // would cost 25+3*5 = 40.
                nowValue = PlayerInfo.GetAbility(itemId);
                nowValueString = "lv." + nowValue;
                cost = 25 + 2 * nowValue;
                break;
            case "mobility":
                nowValue = PlayerInfo.GetAbility(itemId);
                nowValueString = "lv." + nowValue;
                cost = 25 + 3 * nowValue;
                break;
            case "startrage":
                nowValue = PlayerInfo.GetAbility(itemId);
                nowValueString = "x" + nowValue;
                // The two rage items have flat prices and show a multiplier text instead of a
                // level.
                cost = 50;
                break;
            case "lastrage":
                nowValue = PlayerInfo.GetAbility(itemId);
                nowValueString = "x" + nowValue;
                cost = 1000;
                break;
        }

        if (PlayerInfo.instance.coin < cost)
        {
            // The color tag is prepended so that the number added below is drawn in red when it is
            // unaffordable.
            lblCost.text = "[FF0000]";
            btnBuy.isEnabled = false;
        }
        else
        {
            lblCost.text = string.Empty;
            btnBuy.isEnabled = true;
        }
        lblCost.text += Util.GetCommaNumber(cost);

        lblNowValue.text = nowValueString;
    }

    // Update is called once per frame
    void Update () {	}
}
