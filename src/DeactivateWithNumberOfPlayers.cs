using UnityEngine;

public class DeactivateWithNumberOfPlayers : MonoBehaviour {
	
	public int deactivateObjectPlayerThreshold = 1;
	
	// Update is called once per frame
	void Update () {
		// Once deactivated, this object's Update no longer runs, so it never reactivates itself.
		if(MainController.instance.numPlayers >= deactivateObjectPlayerThreshold) {
			gameObject.SetActiveRecursively(false);
		}
	}
}
