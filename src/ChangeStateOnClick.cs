/*
 * Sets the shared game state to a configured value when clicked.
 */
using UnityEngine;

public class ChangeStateOnClick : MonoBehaviour {
	
	public MainController.GameState newState;
	
	void OnClick() {
		MainController.instance.cState = newState;
	}
}
