/*
 * Cycles a UISprite through spriteNames, switching once every intervalSec and wrapping back to the
 * first name. It can optionally resize the sprite to its pixel size after each switch.
 */
using UnityEngine;

public class UISpriteFlipper : MonoBehaviour {

    //PUBLIC CLASSES
    public UISprite sprite;
    public float intervalSec;
    public string[] spriteNames;
    public bool isResizing = false;

    //PRIVATE
    private float _timeNextSec = 0;
    private int _intervalIndex = 0;

    // Use this for initialization
    void Start () {
        _timeNextSec = Time.time + intervalSec;
        // Starting at -1 makes the first switch, one interval after Start, show element 0.
        _intervalIndex = -1;
    }
	
	// Update is called once per frame
	void Update () {

        if (Time.time > _timeNextSec)
        {
            _intervalIndex++;
            // Wraps to the start; an empty spriteNames array would still fail at the index below.
            if(spriteNames.Length <= _intervalIndex)
            {
                _intervalIndex = 0;
            }

            _timeNextSec = Time.time + intervalSec;
            sprite.spriteName = spriteNames[_intervalIndex];

            if (isResizing)
            {
                sprite.MakePixelPerfect();
            }
        }
    }
}
