/*
 * Drives a timed turn sequence. Update counts down from 30 seconds except while paused or in a
 * pre-game state. When the timer runs out, SwitchStates moves to the next value of the enum and
 * restarts the timer.
 */
using UnityEngine;

public class MultiplayerController : MonoBehaviour {
	
	public static MultiplayerController instance;
	
	public enum MultiplayerState {
		PreGame1,
		Player1Turn,
		Intermission,
		PreRound2,
		Player2Turn,
		EndGame
	}
	
	public MultiplayerState mState = MultiplayerState.Player1Turn;
	
	public float timeTillNextState = 30.0f;
	
	// Use this for initialization
	void Start () {
		
		instance = this;
		
		StartHUD();
		
	}
	
	void OnEnable() {
	
		FingerGestures.OnDragMove += OnDragMove;
		FingerGestures.OnDragEnd += OnDragEnd;
	
	}
	
	void OnDisable() {
		
		FingerGestures.OnDragMove -= OnDragMove;
		FingerGestures.OnDragEnd -= OnDragEnd;
		
	}
	
	void OnDragMove(Vector2 _fingerPos, Vector2 _delta) {
		
		
	}
	
	void OnDragEnd(Vector2 _fingerPos) {
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
		ManageHUD();

		if(MainController.instance.cState != MainController.GameState.Pause && timeTillNextState > 0.0f && mState != MultiplayerState.PreGame1 && mState != MultiplayerState.PreRound2) {

			timeTillNextState -= Time.deltaTime;				
		}
		
		if(timeTillNextState <= 0.0f && mState != MultiplayerState.PreGame1 && mState != MultiplayerState.PreRound2) {
		
			SwitchStates();
		}
		
	}
	
	void StartHUD() {
		
	}
	
	void ManageHUD() {
		
	}
	
	void SwitchStates() {
		if(mState != MultiplayerState.EndGame) {
			// The ++ step relies on the enum's declaration order, and this increment stops at
			// EndGame, the last state.
			mState++;
		}
		timeTillNextState = 30.0f;
	}
}
