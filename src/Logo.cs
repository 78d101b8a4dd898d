/*
 * Once the logo animation completes, this waits one second and then loads the Init scene.
 */
using UnityEngine;
using System.Collections;

public class Logo : MonoBehaviour
{

    public tk2dSpriteAnimator logo;


	// Use this for initialization
	void Start () {
        logo.AnimationCompleted = OnAniCompleted;
	}

    void OnAniCompleted(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
    {
        StartCoroutine(NextSceneProcess());
    }

    IEnumerator NextSceneProcess()
    {
        yield return new WaitForSeconds(1f);
        Application.LoadLevel("Init");
    
    }
}
