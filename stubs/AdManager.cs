// Stand-in for the ad service: counts the ads the game would show; nothing is paid or rewarded.
using UnityEngine;

public class AdManager : MonoBehaviour {
	public static AdManager instance;
	// How many ads were shown in this run.
	public static int shownCount;

	// Nothing to load here.
	public bool isLoadingAd = false;

	// The first one wins and is kept across scenes; later ones remove themselves.
	private void Awake() {
		if(instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else {
			Destroy(gameObject);
		}
	}

	public static void ShowAd() {
		shownCount++;
		Debug.Log("AdManager: ad shown (stand-in), " + shownCount + " so far");
	}
}
