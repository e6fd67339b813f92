/*
 * Singleton that holds the game state, the chosen game and its HUD, the player names and the list
 * of trackers currently seen. A game must be selected with StartRunningGame or StartPassingGame
 * before StartGame or StartTutorial, which use that selection. Outside Menu, TrackerFound and
 * TrackerLost update the tracker list, and CheckPaused switches between Pause and Play.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainController : MonoBehaviour {
	
	public static MainController instance;
	
	public enum GameState {
		Menu,
		Pause,
		Play
	}
	
	
	
	public GameState cState = GameState.Menu;
	
	public GameObject currentGameLevel;
	private GameObject currentGameSelection;
	private GameObject currentHUD;
	
	public GameObject passingGamePrefab;
	public GameObject runningGamePrefab;
	
	public GameObject passingHUD;
	public GameObject runningHUD;
	public GameObject runningTutorial;
	public GameObject passingTutorial;
	
	public GameObject PauseScreen;
	public GameObject SwapScreen;
	
	public GameObject RunningResultsSingle;
	public GameObject RunningResultsMulti;
	public GameObject PassingResultsSingle;
	public GameObject PassingResultsMulti;
	
	public int numPlayers = 0;
	
	public UILabel player1NameLabel;
	public UILabel player2NameLabel;
	
	public string player1Name = "Player 1";
	public string player2Name = "Player 2";
	
	public List<GameObject> knownTrackers = new List<GameObject>();
	
	// Use this for initialization
	void Start () {
		
		instance = this;
		
		// If continuous autofocus cannot be set, ManualFocus runs every 2 seconds after a 1 second
		// delay.
		if(CameraDevice.Instance != null && CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO) == false)
		{
			InvokeRepeating("ManualFocus", 1.0f, 2.0f);
		}
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
		
		
	}
	
	void ManualFocus() {
		
		// Triggers autofocus only while no tracker is visible.
		if(knownTrackers.Count <= 0) {
			CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
		}
		
	}
	
	void StartRunningGame() {
		
		currentGameSelection = runningGamePrefab;
		currentHUD = runningHUD;
		
	}
	
	void StartPassingGame() {
		
		currentGameSelection = passingGamePrefab;
		currentHUD = passingHUD;
		
	}
	
	void StartGame() {
		
		currentGameLevel = Instantiate(currentGameSelection, Vector3.zero, Quaternion.identity) as GameObject;
		
		currentHUD.SetActiveRecursively(true);
    	
		
		// Play is set first so CheckPaused does not return early; with no tracker seen, it
		// switches straight to Pause.
		cState = GameState.Play;
		
		
    	CheckPaused();
	}
	
	void StartTutorial() {
		
		if(currentGameSelection == passingGamePrefab) {
			passingTutorial.SetActiveRecursively(true);
		}
    	
		if(currentGameSelection == runningGamePrefab) {
			runningTutorial.SetActiveRecursively(true);
		}
    	
	}
	
	public void RunningEndGame() {
		
		cState = GameState.Menu;
		
		Destroy(currentGameLevel);
		currentHUD.SetActiveRecursively(false);
		
	}
	
	public void EndGame() {
		QuitGame();
	}
	
	public void QuitGame() {
		
		if(PassingGameController.instance != null)
		{
			PassingGameController.instance.QuitToMenu();
		}
		if(RunningGameController.instance != null)
		{
			RunningGameController.instance.QuitToMenu();
		}
		
		cState = GameState.Menu;
		
		// The level and HUD are taken down only after each active game controller has been told to
		// quit.
		Destroy(currentGameLevel);
		currentHUD.SetActiveRecursively(false);
		
		
	}
	
	void NextPlayer() {
		
		currentGameLevel.SendMessage("ChangeStates");
		
	}
	
	void SetPlayer1(string _name) {
		if(_name == string.Empty || _name == "Player 1") {
			ResetPlayer1();
		} else {
			if(_name != player1Name && _name != "Player 1") {
				// numPlayers counts slots holding a custom name, so it grows only when the slot
				// still has its default; for example, 'bob' on a fresh slot gives numPlayers 1 and
				// stores 'BOB'.
				if(player1Name == "Player 1") {
					numPlayers++;
				}
				
				player1Name = _name.ToUpper();
				
			}
		}
	}
	
	void SetPlayer2(string _name) {
		if(_name == string.Empty || _name == "Player 2") {
			ResetPlayer2();
		} else {
			if(_name != player2Name && _name != "Player 2") {
				if(player2Name == "Player 2") {
					numPlayers++;
				}
				player2Name = _name.ToUpper();
			}
		}
	}
	
	void ResetPlayer1() {
		if(player1Name != "Player 1") {
			player1Name = "Player 1";
			player1NameLabel.text = "Player 1";
			numPlayers--;
			// Keeps the count from going below zero.
			if(numPlayers < 1) { numPlayers = 0; }
		}
	}
	
	void ResetPlayer2() {
		if(player2Name != "Player 2") {
			player2Name = "Player 2";
			player2NameLabel.text = "Player 2";
			numPlayers--;
			if(numPlayers < 1) { numPlayers = 0; }
		}
	}
	
	
	
	void CheckPaused() {
		if(cState == GameState.Menu) {
			return;
		}
		
		
		
		// With no tracker visible the pause screen shows; otherwise play resumes.
		if(knownTrackers.Count < 1) {
			PauseScreen.SetActiveRecursively(true);
			cState = GameState.Pause;							
		} else {
			PauseScreen.SetActiveRecursively(false);
			cState = GameState.Play;
		}
	}
	
	public void TrackerFound(GameObject go) {
		
		// The Contains check keeps a tracker from being listed twice.
		if(!knownTrackers.Contains(go)) {
			knownTrackers.Add(go);
		}
		
		CheckPaused();
		
	}
	
	public void TrackerLost(GameObject go) {
		if(knownTrackers.Contains(go)) {
			knownTrackers.Remove(go);
		}
		CheckPaused();
	}
	
}
