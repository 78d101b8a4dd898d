using UnityEngine;

/// <summary>
/// Target of the logo scene's "Init" load; Start loads "Title", the only way out of the Init scene.
/// </summary>
public class Init : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Application.LoadLevel("Title");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
