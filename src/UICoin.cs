/*
 * Shows the player's coin count as "x" plus the number, rewriting the label only when it changes.
 */
using UnityEngine;

public class UICoin : MonoBehaviour
{
    public UILabel lblCoin;


	private int _coin;

    void Update()
    {
		if (PlayerInfo.instance != null)
		{
			if (_coin != PlayerInfo.instance.coin)
			{
				_coin = PlayerInfo.instance.coin;
				lblCoin.text = "x" + _coin;
			}
		}
    }
}
