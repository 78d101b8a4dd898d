/*
 * Shows a reaction icon: SetEmoticon activates aniBody and passes NORMAL to SCARY, or any int, to
 * tk2dSprite.SetSprite as the sprite id.
 */
using UnityEngine;

public class Emoticon : MonoBehaviour {

	public GameObject aniBody;
	public tk2dSprite ani;
	
	public const int NORMAL = 0;
	public const int ALERT = 1;
	public const int ANGRY = 2;
	public const int SCARY = 3;
	
	public void SetEmoticon(int emoticon_p){
		aniBody.SetActive(true);
		ani.SetSprite(emoticon_p);
	}

}
