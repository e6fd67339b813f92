/*
 * Shows one object of cycleObjects at a time and switches to the next one every timeBetweenSwitch
 * seconds, wrapping to the first after the last.
 */
using UnityEngine;

public class CycleActive : MonoBehaviour {

	public float timeBetweenSwitch = 1.5f;
	public bool resetCycleOnDisable;
	public GameObject[]	cycleObjects;
	GameObject lastActiveObject;
	float switchTimer = 0;
	int activeIndex = 0;
	void OnEnable () {
		switchTimer = timeBetweenSwitch;
		// Without resetCycleOnDisable, re-enabling resumes from the object that was showing when
		// this was disabled.
		if(resetCycleOnDisable){
			activeIndex = 0;
		}
		foreach(GameObject go in cycleObjects){
			go.SetActiveRecursively(false);
		}
		cycleObjects[activeIndex].SetActiveRecursively(true);
		lastActiveObject = cycleObjects[activeIndex];
	}
	
	void Update () {
		switchTimer -= Time.deltaTime;
		if(switchTimer <=0){
			// The full interval restarts here, so a slow frame does not shorten the next switch.
			switchTimer = timeBetweenSwitch;
			activeIndex += 1;
			if(activeIndex >= cycleObjects.Length ){
				activeIndex =0;
			}
			lastActiveObject.SetActiveRecursively(false);
			cycleObjects[activeIndex].SetActiveRecursively(true);
			lastActiveObject = cycleObjects[activeIndex];
		} 
	}
}
