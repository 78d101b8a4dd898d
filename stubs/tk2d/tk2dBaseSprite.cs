// Stand-in for 2D Toolkit's tk2dBaseSprite: a tinted sprite that shows one sprite by id or name.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour {
	public Color color = new Color(1f, 1f, 1f, 1f);

	// What it shows: set by id (spriteName null) or by name (spriteId -1); there is no collection to map one to the other.
	public int spriteId;
	public string spriteName;

	public void SetSprite(int spriteId_p) {
		spriteId = spriteId_p;
		spriteName = null;
	}

	public void SetSprite(string spriteName_p) {
		spriteId = -1;
		spriteName = spriteName_p;
	}
}
