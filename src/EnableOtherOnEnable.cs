/*
 * Activates targetToEnable whenever this object is enabled and, unless alsoDisableTargetOnDisable
 * is cleared, deactivates it again when this object is disabled.
 */
using UnityEngine;

public class EnableOtherOnEnable : MonoBehaviour {
	public GameObject targetToEnable;
	public bool alsoDisableTargetOnDisable = true;
	void OnEnable(){
		if(targetToEnable != null){
			targetToEnable.SetActiveRecursively(true);
		}
	}
	void OnDisable(){
		if(alsoDisableTargetOnDisable && targetToEnable != null){
			targetToEnable.SetActiveRecursively(false);
		}
	}
}
