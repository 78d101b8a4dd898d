using UnityEngine;

/// <summary>
/// Start and Update are empty; this is only the target of the logo scene's "Init" load.
/// </summary>
public class Init : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
