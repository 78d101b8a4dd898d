using UnityEngine;

/**
 * @brief 배경의 집. 재사용될 때마다 창문 불빛을 다시 정한다.
 */
public class House : MonoBehaviour {
	/* MEMBERS */

	public GameObject[] windows;
	/* METHODS */

	// Each window is lit on a half chance.
	public void Init() {
		for(int i = 0; i < windows.Length; i++) {
			windows[i].SetActive(Random.Range(0, 2) == 0);
		}
	}
}
