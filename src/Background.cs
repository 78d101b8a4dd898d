/*
 * Randomizes which roadside objects appear. On the first Init call each element and house is
 * hidden with a 30-in-100 chance, and each hole is shown with only a 10-in-100 chance; houses that
 * stay shown are also initialized. Later Init calls redo the same draws in a coroutine, one object
 * per frame, after reactivating the house and tree groups.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Background : MonoBehaviour {

	public GameObject road;
	public GameObject treeGroup;
	public GameObject houseGroup;
	public House[] houses;
	public GameObject[] elements;
	public GameObject[] holes;

	/// <summary>
	/// Set false by the first Init, so every later call takes the coroutine path.
	/// </summary>
	private bool isFirstInit = true;

	// Use this for initialization
	void Start () {
		Init ();
	}
	
	public void Init(){
		if (isFirstInit) {
			isFirstInit = false;

			for(int i=0; i<elements.Length; i++){
				if(Random.Range(0, 100) < 30){
					elements[i].SetActive(false);
				}else{
					elements[i].SetActive(true);
				}
			}

			for(int i=0; i<houses.Length; i++){
				if(Random.Range(0, 100) < 30){
					houses[i].gameObject.SetActive(false);
				}else{
					houses[i].gameObject.SetActive(true);
					houses[i].Init();
				}
			}

			for(int i=0; i<holes.Length; i++){
				if(Random.Range(0, 100) < 90){
					holes[i].gameObject.SetActive(false);
				}else{
					holes[i].gameObject.SetActive(true);
				}
			}

		} else {
			StartCoroutine(VisibleProcess());
		}
	}

	private IEnumerator VisibleProcess(){
		houseGroup.SetActive(true);
		treeGroup.SetActive(true);
		
		// Waits one frame after reactivating the groups, and each later yield puts the remaining
		// SetActive and Init calls on separate frames.
		yield return null;
		
		for(int i=0; i<elements.Length; i++){
			if(Random.Range(0, 100) < 30){
				elements[i].SetActive(false);
			}else{
				elements[i].SetActive(true);
			}
			
			yield return null;
		}
		
		for(int i=0; i<houses.Length; i++){
			if(Random.Range(0, 100) < 30){
				houses[i].gameObject.SetActive(false);
			}else{
				houses[i].gameObject.SetActive(true);
				houses[i].Init();
			}
			
			yield return null;
		}
		
		for(int i=0; i<holes.Length; i++){
			if(Random.Range(0, 100) < 90){
				holes[i].gameObject.SetActive(false);
			}else{
				holes[i].gameObject.SetActive(true);
			}
			
			yield return null;
		}

	}
	
	void Update () {
	}

}
