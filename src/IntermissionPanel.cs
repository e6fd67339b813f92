/*
 * Shows the second player's name in the turn prompt whenever enabled.
 */
using UnityEngine;

public class IntermissionPanel : MonoBehaviour {
	
	public UILabel myLabel;
	
	void OnEnable() {
		myLabel.text = MainController.instance.player2Name + ", it's your turn!\nPress Start to begin!";
	}
	
	
}
