/*
 * Deactivates every object in hideThese each time this object is enabled.
 */
using UnityEngine;

public class DisableOthersOnEnable : MonoBehaviour {
	public GameObject[] hideThese;

	void OnEnable(){
		foreach(GameObject go in hideThese){
			go.SetActiveRecursively(false);
		}
	}
	
}
