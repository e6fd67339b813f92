/*
 * Caches the selected game type's controller object at start, then destroys its own object once
 * that reference compares as null, as happens after the controller is destroyed.
 */
using UnityEngine;

public class DestroyIfNotGameModeActive : MonoBehaviour {
	
	public enum GameType {
		RunningGame,
		KickingGame,
		PassingGame
	}
	
	public GameType gameType;
	private GameObject myGame;
	
	// Use this for initialization
	void Start () {
		
		if(gameType == GameType.RunningGame) {
			myGame = RunningGameController.instance.gameObject;
		}
		
		if (gameType == GameType.PassingGame) {
			myGame = PassingGameController.instance.gameObject;
		}
				
	}
	
	// Update is called once per frame
	void Update () {
		if(myGame == null) {
			Destroy(this.gameObject);
		}
	}
}
