/*
 * Runs a football running minigame for one or two players. A finger down starts a round or a down,
 * a touch on a Left or Right pad steers, and a touch elsewhere jumps. Update drains yardsLeft
 * while the runner runs, spawns obstacles on a timer, counts the shown score up and places a sign
 * at each 10-yard mark. Obstacle hits come through PlayerHit. A lost down goes through LoseDown,
 * and running out of downs moves ChangeStates from player 1 through the switch to player 2 and
 * then to the results. Near the goal, TouchdownAnimation spawns the boss and end zone and waits
 * for touchdownMade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RunningGameController : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start. Other scripts reach the controller through this field, for example to
	/// award checkpoint points.
	/// </summary>
	public static RunningGameController instance;

	/// <summary>
	/// Turn order: player 1 runs, Switch is the pause between players, then player 2 runs. The
	/// default value is Player1Running.
	/// </summary>
	public enum RunningState
	{
	    Player1Running,
	    Switch,
	    Player2Running}
	;

	public float gameSpeed = 1;//1 is normal, 2 is super fast
	/// <summary>
	/// Seconds between obstacle spawns, counted in game time. At gameSpeed 2, a cooldown of 2
	/// passes in one real second.
	/// </summary>
	public float obstacleCooldown = 2;
	private float timeTillNextObstacle = 2;
	/// <summary>
	/// Steering state set by the left and right touch pads. It is centered when neither pad is
	/// held.
	/// </summary>
	public enum RunningDirection
	{
	    runningLeft,
		runningRight,
		centered}
	;
	[HideInInspector]
	public List<GameObject> obstacleList = new List<GameObject>();//All active obstacles in the scene
	/// <summary>
	/// Yards still to run in the current drive. Update lowers it by one per second at gameSpeed 1,
	/// so 100 yards takes 100 seconds, or 40 seconds at the capped speed of 2.5.
	/// </summary>
	public float yardsLeft = 100;
	/// <summary>
	/// Downs remaining. LoseDown ends the player's turn when this reaches zero.
	/// </summary>
	public int downsLeft = 4;
	public RunningDirection runDirection =  RunningDirection.centered;
	public RunningState cState;
	/// <summary>
	/// 100 marks that no finger is held on that pad. OnFingerUp resets the index to it after a
	/// release.
	/// </summary>
	int leftFingerIndex = 100;
	int rightFingerIndex = 100;
	Camera uiCam;
	public int score;
	/// <summary>
	/// The score value currently shown on the label. It trails score and climbs toward it in
	/// Update.
	/// </summary>
	int catchupScore;
	public int player1Score;
	public int player2Score;
	/// <summary>
	/// Set once yardsLeft falls below 5, so the touchdown sequence starts only once per drive.
	/// IntroAnimation clears it.
	/// </summary>
	bool homeStretch;
	/// <summary>
	/// Per-player totals for the results screen and the records. Which set grows depends on cState,
	/// and every state other than Player1Running counts for player 2.
	/// </summary>
	float totalYardsGained;
	int downsUsed;
	int powerupsAcquired;
	float totalYardsGainedPlayer2;
	int downsUsedPlayer2;
	int powerupsAcquiredPlayer2;
	public GameObject scoreNotificationPrefab;
	GameObject resetButton;
	UILabel touchdownsLabel;
	UISprite down1Icon;
	UISprite down2Icon;
	UISprite down3Icon;
	GameObject touchdownAnimation;
	public GameObject[] obstacles;
	public GameObject yardsSign;
	public GameObject runnerCharacter;
	public GameObject football;
	GameObject footballRef;
	public GameObject treadmill;
	/// <summary>
	/// Yards covered up to the last passed 10-yard mark (0, 10, ... 100). A lost down resumes from
	/// here.
	/// </summary>
	public float checkpointYards = 0;
	/// <summary>
	/// The value of checkpointYards when a mark was last handled. Any change triggers
	/// CheckpointReached.
	/// </summary>
	float lastCheckpointYards;
	[HideInInspector]
	public bool touchdownMade = false;
	public GameObject endzoneObject;
	bool leftFingerDown;
	bool rightFingerDown;
	/// <summary>
	/// Set after a lost down. The next finger down restarts the down from the checkpoint instead of
	/// steering.
	/// </summary>
	bool waitingToStart;
	/// <summary>
	/// Set before each new round: at game start, at the turn switch and after a touchdown. The next
	/// finger down resets the downs and the field.
	/// </summary>
	bool waitingToStartNewRound;
	public bool characterIsRunning = false;
	public GameObject fieldGoalBoss;
	/// <summary>
	/// While true, SpawnObstacle only resets its timer. TouchdownAnimation holds it during the
	/// goal-line sequence.
	/// </summary>
	public bool dontSpawnObjects;
	[HideInInspector]
	public bool hasShield = false;
	[HideInInspector]
	public bool hasGravBoots = false;
	public GameObject shieldAnimation;
	public GameObject gravityAnimation;
	public AudioClip useShieldSound;
	public AudioClip useGravBootsSound;
	public AudioClip wallCrumblesSound;
	public AudioClip touchdownWhistle;
	public AudioSource pointsAudio;

	/// <summary>
	/// Finds the HUD objects by name, so those scene objects must exist. Down_2, Down_3 and Down_4
	/// map to down1Icon, down2Icon and down3Icon. Start then leaves the game waiting for the first
	/// finger down, which StartNewRound handles.
	/// </summary>
	void Start ()
	{
		instance = this;
		Physics.gravity = new Vector3(0,-9.81f,0);
		//Pickups Ignore Player
		Physics.IgnoreLayerCollision(9,9,true);
		gravityAnimation = GameObject.Find("GravityAnimation");
		shieldAnimation = GameObject.Find("ShieldAnimation");
		resetButton = GameObject.Find("BTN_StartRun");
		touchdownsLabel = GameObject.Find("LBL_ScoreValue").GetComponent<UILabel>();
		down1Icon = GameObject.Find("Down_2").GetComponent<UISprite>();
		down2Icon = GameObject.Find("Down_3").GetComponent<UISprite>();
		down3Icon = GameObject.Find("Down_4").GetComponent<UISprite>();
		touchdownAnimation = GameObject.Find("TouchdownAnimation");
		resetButton.SetActiveRecursively(true);
		waitingToStartNewRound = true;
		runnerCharacter.SendMessage("Reset");
		treadmill.SendMessage("StopScrolling");
	}

	void OnEnable ()
	{
		// OnEnable runs before Start, so uiCam is found here before the touch handlers need it.
		// OnDisable removes the same three handlers.
		uiCam = GameObject.Find("Camera").GetComponent<Camera>();
		FingerGestures.OnTap += OnTap;
		FingerGestures.OnFingerDown += OnFingerDown;
		FingerGestures.OnFingerUp += OnFingerUp;
	}

	//Cleanup. Highly important for Mono GC.
	void OnDisable ()
	{
		FingerGestures.OnTap -= OnTap;
		FingerGestures.OnFingerDown -= OnFingerDown;
		FingerGestures.OnFingerUp -= OnFingerUp;
	}

	/// <summary>
	/// Shows the results screen, clears the field and saves records. With one player it first
	/// copies score into player1Score. With two players it uses the scores ChangeStates already
	/// stored. The last SetValues argument is 0 when player 1 leads, 1 when player 2 leads and 2 on
	/// a tie. It is always 0 for a single player.
	/// </summary>
	public void QuitToMenu(){
		if(MainController.instance.numPlayers < 2){
			player1Score = score;
			MainController.instance.RunningResultsSingle.SetActiveRecursively(true);
			MainController.instance.RunningResultsSingle.GetComponent<ResultsScreen>().SetValues(
				player1Score.ToString("n0") + " points", 
				totalYardsGained.ToString("n1"), 
				powerupsAcquired.ToString(), 
				(totalYardsGained / downsUsed).ToString("n1"), 
				"Great job, " + MainController.instance.player1Name + "!", 
				string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
				0);
		} else {
			MainController.instance.RunningResultsMulti.SetActiveRecursively(true);
			if(player1Score != player2Score){
				MainController.instance.RunningResultsMulti.GetComponent<ResultsScreen>().SetValues(
					MainController.instance.player1Name, 
					player1Score.ToString("n0"), 
					totalYardsGained.ToString("n1"), 
					powerupsAcquired.ToString(), 
					(totalYardsGained / downsUsed).ToString("n1"),
					MainController.instance.player2Name,
					player2Score.ToString("n0"),
					totalYardsGainedPlayer2.ToString("n1"),
					powerupsAcquiredPlayer2.ToString(),
					(totalYardsGainedPlayer2 / downsUsedPlayer2).ToString("n1"),
					player1Score > player2Score ? 0 : 1
					);
			} else {
				MainController.instance.RunningResultsMulti.GetComponent<ResultsScreen>().SetValues(
					MainController.instance.player1Name, 
					player1Score.ToString("n0"), 
					totalYardsGained.ToString("n1"), 
					powerupsAcquired.ToString(), 
					(totalYardsGained / downsUsed).ToString("n1"),
					MainController.instance.player2Name,
					player2Score.ToString("n0"),
					totalYardsGainedPlayer2.ToString("n1"),
					powerupsAcquiredPlayer2.ToString(),
					(totalYardsGainedPlayer2 / downsUsedPlayer2).ToString("n1"),
					2
					);
			}
		}
		
		// Each obstacle is destroyed and the list is replaced, so no destroyed object stays in
		// obstacleList.
		foreach(GameObject obs in obstacleList){
			Destroy(obs);
		}
		obstacleList = new List<GameObject>();
		MainController.instance.RunningEndGame();
		
		HighScore();
	}

	/// <summary>
	/// Advances the turn, and LoseDown calls it when downs run out. From Player1Running it saves
	/// player 1's score and resets gameSpeed to 1, then ends the game for one player or shows the
	/// swap screen for two. From Switch it readies player 2's field and waits for a finger down.
	/// From Player2Running it stores player 2's score and shows the results.
	/// </summary>
	void ChangeStates(){
		if(cState ==  RunningState.Player1Running){
			HighScore();
			cState = RunningState.Switch;
			player1Score = score;
			gameSpeed = 1;
			if(MainController.instance.numPlayers < 2){//Only one player
				//Show Results and return to menu
				QuitToMenu();
			} else {
				//Show player 2 results and count down
				MainController.instance.SwapScreen.SetActiveRecursively(true);
			}
			// Clears the score and the shown score after QuitToMenu has read it, so player 2 starts
			// from zero.
			score = 0;
			catchupScore = 0;
			touchdownsLabel.text = catchupScore.ToString("0000000");
		} else if(cState == RunningState.Switch){
			// Restores all three down icons for player 2's first down.
			down1Icon.enabled = true;
			down2Icon.enabled = true;
			down3Icon.enabled = true;
			foreach(GameObject obs in obstacleList){
				Destroy(obs);
			}
			obstacleList = new List<GameObject>();
			// Player 1's power-ups stay with player 1.
			hasShield = false;
			hasGravBoots = false;
			//Start Player 2
			//Wait for first tap
			cState = RunningState.Player2Running;
			waitingToStartNewRound = true;
		} else if(cState == RunningState.Player2Running){
			//End Game
			//Set score for player 2
			player2Score = score;
			//Go to results
			QuitToMenu();
			
		}
	}

	void OnTap (Vector2 _fingerPos)
	{
	}

	/// <summary>
	/// A finger down does one thing, in priority order: start a new round, restart a lost down, or
	/// steer or jump during play.
	/// </summary>
	void OnFingerDown (int _fingerIndex, Vector2 _fingerPos)
	{
		if(waitingToStartNewRound){//Start new game
			StartNewRound();
		} else if(waitingToStart){//Restart down
			NewDownRound();
		} else {
			RaycastHit raycast;
			// Casts a ray from the UI camera. A collider whose name contains Left or Right counts
			// as a pad, and the finger is remembered so its release can be matched. A hit on any
			// other collider does nothing, and no hit at all makes the runner jump.
			if (Physics.Raycast (uiCam.ScreenPointToRay(new Vector3(_fingerPos.x, _fingerPos.y, 0)), out raycast)) {//over a touchpad
				if(raycast.collider.gameObject.name.Contains("Left")){
					leftFingerIndex = _fingerIndex;
					leftFingerDown = true;
					runDirection =  RunningDirection.runningLeft;
				}
				if(raycast.collider.gameObject.name.Contains("Right")){
					rightFingerIndex = _fingerIndex;
					rightFingerDown = true;
					runDirection = RunningDirection.runningRight;
				}
			} else {//not over touchpad
				runnerCharacter.SendMessage("Jump");
			}
		}
	}

	/// <summary>
	/// Releasing one pad hands steering to the other pad if it is still held, and otherwise
	/// centers. Example: hold Left, then Right (running right); lift Right and the runner goes left
	/// again.
	/// </summary>
	void OnFingerUp (int _fingerIndex, Vector2 _fingerPos, float _timeHeldDown)
	{
		if(rightFingerIndex == _fingerIndex){
			rightFingerDown = false;
			rightFingerIndex = 100;
			if(leftFingerDown){
				runDirection = RunningDirection.runningLeft;
			} else {
				runDirection = RunningDirection.centered;
				
			}
		}
		if(leftFingerIndex == _fingerIndex){
			leftFingerDown = false;
			leftFingerIndex = 100;
			if(rightFingerDown){
				runDirection = RunningDirection.runningRight;
			} else {
				runDirection = RunningDirection.centered;
			}
		}
	}

	void Update ()
	{
		// Nothing advances while MainController is paused.
		if(MainController.instance.cState != MainController.GameState.Pause){
			// Yards below 5 start the goal-line sequence once. Stopping it by name first keeps a
			// second copy from running.
			if(yardsLeft < 5 && !homeStretch){
				homeStretch = true;
				StopCoroutine("TouchdownAnimation");
				StartCoroutine("TouchdownAnimation");
			}
			if(characterIsRunning){
				// Distance, the player's yard total and the obstacle timer all move in game time,
				// deltaTime times gameSpeed.
				yardsLeft -= (Time.deltaTime * gameSpeed);
				if(cState == RunningState.Player1Running){
					totalYardsGained += (Time.deltaTime * gameSpeed);
				} else {
					totalYardsGainedPlayer2 += (Time.deltaTime * gameSpeed);
				}
				timeTillNextObstacle -= (Time.deltaTime * gameSpeed);
			}
			// This check sits outside the running block, but the timer only drops while the runner
			// runs.
			if(timeTillNextObstacle <= 0){
				SpawnObstacle();
			}
			//points catchup effect
			if(catchupScore < score){
				if(!pointsAudio.isPlaying) pointsAudio.Play();
				catchupScore += 9;
				if(catchupScore >= score){
					catchupScore = score;
					if(pointsAudio.isPlaying) pointsAudio.Stop();
				}
				touchdownsLabel.text = catchupScore.ToString("0000000");
			}
			// Rounds yardsLeft up to a multiple of 10 and turns it into yards covered. yardsLeft
			// 87.3 gives ceil(8.73) = 9, so 100 - 90 = 10. yardsLeft 100 gives 0, and yardsLeft 0
			// gives 100.
			checkpointYards = 100 - Mathf.Ceil(yardsLeft/10)*10;
			if(checkpointYards != lastCheckpointYards){
				CheckpointReached();
			}
		}
	}//end Update

	/// <summary>
	/// Places a yard sign for each mark strictly between 0 and 100 and passes it the mark through
	/// SetLabels. The mark is recorded either way, so each change is handled once.
	/// </summary>
	void CheckpointReached(){
		if(checkpointYards != 0 && checkpointYards != 100){
			GameObject newSign = Instantiate(yardsSign, new Vector3(-25, -2,0), Quaternion.identity) as GameObject;
			newSign.SendMessage("SetLabels", checkpointYards);
		}
		lastCheckpointYards = checkpointYards;
	}

	/// <summary>
	/// Picks the outcome from the tag, ignoring case. The three checks are separate, so a tag
	/// containing more than one keyword triggers each. A held power-up turns the hit into 500
	/// points and is used up: the shield for SPLAT, the grav boots for FALL or WATER. Without one,
	/// SPLAT and FALL cost a down after a one-second animation, while WATER only makes the runner
	/// slide.
	/// </summary>
	public void PlayerHit(GameObject _hitType){
		if(_hitType.tag.ToUpper().Contains("SPLAT")){
			if(hasShield){
				GetPoints("SMASH!", 500);
				NGUITools.PlaySound(useShieldSound);
				NGUITools.PlaySound(wallCrumblesSound);
				hasShield = false;
			} else {				
				StartCoroutine("PlayerSplat");
			}
		}
		if(_hitType.tag.ToUpper().Contains("FALL")){
			if(hasGravBoots){
				GetPoints("Anti-Gravity!", 500);
				NGUITools.PlaySound(useGravBootsSound);
				hasGravBoots = false;
			} else {
				StartCoroutine(PlayerFall(_hitType));
			}
		}
		if(_hitType.tag.ToUpper().Contains("WATER")){
			if(hasGravBoots){
				GetPoints("Anti-Gravity!", 500);
				NGUITools.PlaySound(useGravBootsSound);
				hasGravBoots = false;
			} else {
				PlayerSlide();
			}
		}
	}



	/// <summary>
	/// Stops the run and the treadmill, plays the splat, and costs a down after one second.
	/// </summary>
	IEnumerator PlayerSplat()
	{
		characterIsRunning = false;
		treadmill.SendMessage("StopScrolling");
		runnerCharacter.SendMessage("Splat");
		yield return new WaitForSeconds(1);
		LoseDown();
		StopCoroutine("PlayerSplat");
	}

	/// <summary>
	/// Works like PlayerSplat but passes the hole to the runner's Fall animation.
	/// </summary>
	IEnumerator PlayerFall(GameObject _hole)
	{
		characterIsRunning = false;
		treadmill.SendMessage("StopScrolling");
		runnerCharacter.SendMessage("Fall", _hole);
		yield return new WaitForSeconds(1);
		LoseDown();
		StopCoroutine("PlayerFall");
	}

	void PlayerSlide(){
		runnerCharacter.SendMessage("Slide");
	}

	/// <summary>
	/// Counts the lost down for the running player and updates the icons, which show one fewer than
	/// downsLeft: 3 left shows two icons, and 1 left shows none. With downs left, it shows the
	/// start button and waits for a finger down to resume from the checkpoint. At zero, the turn
	/// ends through ChangeStates.
	/// </summary>
	void LoseDown(){
		downsLeft -= 1;
		// A down lost near the goal also ends its touchdown run and lifts its spawn block.
		StopCoroutine("TouchdownAnimation");
		dontSpawnObjects = false;
		if(cState == RunningState.Player1Running){
			downsUsed++;
		} else {
			downsUsedPlayer2++;
		}
		if(downsLeft == 1){
			down1Icon.enabled = false;
			down2Icon.enabled = false;
			down3Icon.enabled = false;
		}
		if(downsLeft == 2){
			down1Icon.enabled = true;
			down2Icon.enabled = false;
			down3Icon.enabled = false;			
		}
		if(downsLeft == 3){
			down1Icon.enabled = true;
			down2Icon.enabled = true;
			down3Icon.enabled = false;			
		}
		if(downsLeft <= 0){
			//Run Out of downsLeft
			ChangeStates();
			
		} else {
			resetButton.SetActiveRecursively(true);
			waitingToStart = true;
		}
	}

	/// <summary>
	/// Starts a fresh drive. It clears obstacles, undoes the label's touchdown animation, color and
	/// scale, restores four downs and 100 yards, and runs the intro. Setting yardsLeft to 100 also
	/// brings checkpointYards back to 0 in the next Update.
	/// </summary>
	void StartNewRound(){
		foreach(GameObject obs in obstacleList){
			Destroy(obs);
		}
		touchdownsLabel.animation.Stop();
		touchdownsLabel.color = Color.white;
		touchdownsLabel.gameObject.transform.localScale = new Vector3(40,40,1);
		obstacleList = new List<GameObject>();
		StartCoroutine("IntroAnimation");
		down1Icon.enabled = true;
		down2Icon.enabled = true;
		down3Icon.enabled = true;
		downsLeft = 4;
		waitingToStartNewRound = false;
		yardsLeft = 100;
	}

	/// <summary>
	/// Resumes after a lost down from the last passed 10-yard mark. With yardsLeft at 63 the
	/// checkpoint is 30, so the new down starts with 70 yards to go. Downs are not reset here.
	/// </summary>
	void NewDownRound(){
		//Clean up obstacles
		foreach(GameObject obs in obstacleList){
			Destroy(obs);
		}
		obstacleList = new List<GameObject>();
		StartCoroutine("IntroAnimation");
		waitingToStart = false;
		yardsLeft = 100 - checkpointYards;
	}

	/// <summary>
	/// Waits two seconds, then shows the same results as QuitToMenu, clears the field, saves
	/// records and calls MainController.EndGame rather than RunningEndGame. Unlike QuitToMenu, it
	/// does not copy score into player1Score.
	/// </summary>
	IEnumerator GameOver()
	{
		yield return new WaitForSeconds(2);
		if(MainController.instance.numPlayers < 2){
			Debug.LogWarning(player1Score);
			MainController.instance.RunningResultsSingle.SetActiveRecursively(true);
			MainController.instance.RunningResultsSingle.GetComponent<ResultsScreen>().SetValues(
			player1Score.ToString("n0") + " points", 
			totalYardsGained.ToString("n1"), 
			powerupsAcquired.ToString(), 
			(totalYardsGained / downsUsed).ToString("n1"), 
			"Great job, " + MainController.instance.player1Name + "!", 
			string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
			0);
		} else {
			MainController.instance.RunningResultsMulti.SetActiveRecursively(true);
			if(player1Score != player2Score){
				MainController.instance.RunningResultsMulti.GetComponent<ResultsScreen>().SetValues(
					MainController.instance.player1Name, 
					player1Score.ToString("n0"), 
					totalYardsGained.ToString("n1"), 
					powerupsAcquired.ToString(), 
					(totalYardsGained / downsUsed).ToString("n1"),
					MainController.instance.player2Name,
					player2Score.ToString("n0"),
					totalYardsGainedPlayer2.ToString("n1"),
					powerupsAcquiredPlayer2.ToString(),
					(totalYardsGainedPlayer2 / downsUsedPlayer2).ToString("n1"),
					player1Score > player2Score ? 0 : 1
					);
			} else {
				MainController.instance.RunningResultsMulti.GetComponent<ResultsScreen>().SetValues(
					MainController.instance.player1Name, 
					player1Score.ToString("n0"), 
					totalYardsGained.ToString("n1"), 
					powerupsAcquired.ToString(), 
					(totalYardsGained / downsUsed).ToString("n1"),
					MainController.instance.player2Name,
					player2Score.ToString("n0"),
					totalYardsGainedPlayer2.ToString("n1"),
					powerupsAcquiredPlayer2.ToString(),
					(totalYardsGainedPlayer2 / downsUsedPlayer2).ToString("n1"),
					2
					);
			}
		}
		foreach(GameObject go in obstacleList){
			Destroy(go);
		}
		obstacleList = new List<GameObject>();
		HighScore();
		MainController.instance.EndGame();
		StopCoroutine("GameOver");
	}

	/// <summary>
	/// Runs at every round and down start. It resets the runner, replaces any earlier football with
	/// a new one at the camera, and starts the runner after two seconds, then the treadmill and the
	/// yard count. The second wait shrinks with speed: 1 second at gameSpeed 1 and 0.5 seconds at
	/// the cap of 2.5.
	/// </summary>
	IEnumerator IntroAnimation()
	{
		homeStretch = false;
		characterIsRunning = false;
		runnerCharacter.SendMessage("Reset");
		treadmill.SendMessage("StopScrolling");
		if(footballRef != null){
			Destroy(footballRef);
		}
		footballRef = Instantiate(football,Camera.main.transform.position,Quaternion.identity) as GameObject;
		yield return new WaitForSeconds(2);
		runnerCharacter.SendMessage("StartRunning");
		yield return new WaitForSeconds(1 - ((gameSpeed-1)/1.5f)*.5f);
		treadmill.SendMessage("StartScrolling");
		characterIsRunning = true;
		StopCoroutine("IntroAnimation");
	}
	
	/// <summary>
	/// Goal-line sequence. It stops normal spawns and sends the boss, then after a delay the end
	/// zone, both at the spawn point. The delay is 5 seconds at gameSpeed 1 and 2 seconds at 2.5,
	/// and it stays positive because the speed is capped.
	/// </summary>
	IEnumerator TouchdownAnimation()
	{
		dontSpawnObjects = true;
		//field goal boss
		GameObject toSpawn = fieldGoalBoss;
		Vector3 spawnLocation = new Vector3(-25,-2,0);
		GameObject spawnedObstacle = Instantiate(toSpawn, spawnLocation, Quaternion.Euler(0,270,0)) as GameObject;
		obstacleList.Add(spawnedObstacle);
		
		yield return new WaitForSeconds(5 - ((gameSpeed-1)/1.5f)*3);
		//endzone
		toSpawn = endzoneObject;
		spawnedObstacle = Instantiate(toSpawn, spawnLocation, Quaternion.identity) as GameObject;
		obstacleList.Add(spawnedObstacle);
		//Wait till touchdownMade
		while(!touchdownMade){
			yield return new WaitForEndOfFrame();
		}
		touchdownMade = false;
		// A touchdown adds 1 to score on top of the 1000 from GetPoints, and raises gameSpeed by
		// 0.25 up to 2.5. Starting from 1, the cap is reached after six touchdowns.
		score++;
		gameSpeed += 0.25f;
		if(gameSpeed >= 2.5f){
			gameSpeed = 2.5f;
		}
		runnerCharacter.SendMessage("Touchdown");
		NGUITools.PlaySound(touchdownWhistle);
		characterIsRunning = false;
		treadmill.SendMessage("StopScrolling");
		touchdownAnimation.animation.Play();
		touchdownsLabel.animation.Play();
		GetPoints("TOUCHDOWN!", 1000);
		// After four seconds the field is cleared, and the game waits for a finger down to start a
		// new round at the new speed.
		yield return new WaitForSeconds(4);
		foreach(GameObject go in obstacleList){
			Destroy(go);
		}
		obstacleList = new List<GameObject>();
		resetButton.SetActiveRecursively(true);
		waitingToStartNewRound = true;
		dontSpawnObjects = false;
		StopCoroutine("TouchdownAnimation");
	}

	/// <summary>
	/// Resets the timer first, so spawns keep the cooldown beat even while dontSpawnObjects blocks
	/// them.
	/// </summary>
	void SpawnObstacle(){
		timeTillNextObstacle = obstacleCooldown;
		if(dontSpawnObjects){
			return;
		}
		// Random.Range with ints excludes its upper bound, so any prefab in obstacles can be
		// picked.
		GameObject toSpawn = obstacles[Random.Range(0,obstacles.Length)];
		Vector3 spawnLocation = new Vector3(-25,-2,0);
		// The lane comes from the name: LEFT spawns at z -16.5 and RIGHT at 16.5. PLAYER or HOLE
		// picks left, right or center at random for 0, 1 or 2, and anything else spawns in the
		// center.
		if(toSpawn.name.ToUpper().Contains("LEFT")){
			spawnLocation.z = -16.5f;
		} else if(toSpawn.name.ToUpper().Contains("RIGHT")){
			spawnLocation.z = 16.5f;
		} else if(toSpawn.name.ToUpper().Contains("PLAYER") || toSpawn.name.ToUpper().Contains("HOLE")){
			int randomPos = Random.Range(0,3);
			if(randomPos == 0){
				spawnLocation.z = -16.5f;
			} else if (randomPos == 1){
				spawnLocation.z = 16.5f;
			}
		}
		
		GameObject spawnedObstacle = Instantiate(toSpawn, spawnLocation, Quaternion.Euler(0,270,0)) as GameObject;
		obstacleList.Add(spawnedObstacle);
	}

	/// <summary>
	/// Every pickup counts toward the running player's power-up total. Type 0 gives the shield and
	/// type 1 the grav boots, each worth 400 points if not already held. A duplicate or any other
	/// type gives 100 points instead.
	/// </summary>
	public void Powerup(int _type){
		if(cState == RunningState.Player1Running){
			powerupsAcquired++;
		} else {
			powerupsAcquiredPlayer2++;
		}
		if(_type == 0 && !hasShield){
			GetPoints("Powerup!", 400);
			hasShield = true;//Shield
			shieldAnimation.animation.Play();
			runnerCharacter.SendMessage("GainPowerup");
		} else if(_type == 1 && !hasGravBoots){
			GetPoints("Powerup!", 400);
			hasGravBoots = true;//Gravity
			gravityAnimation.animation.Play();
			runnerCharacter.SendMessage("GainPowerup");
		} else {
			GetPoints("Smackdown!", 100);
		}
	}

	/// <summary>
	/// Spawns a floating text 10 units above the runner with the text and points on two lines, then
	/// adds the points to score. The label catches up in Update.
	/// </summary>
	public void GetPoints(string _text, int _points){
		GameObject scoreNotification = Instantiate(scoreNotificationPrefab, runnerCharacter.transform.position + Vector3.up * 10, Quaternion.identity)as GameObject;
		scoreNotification.SendMessage("SetText", _text + "\n" + _points);
		score += _points;
	}
	
	/// <summary>
	/// Compares against the stored bests under the RunningGame keys and saves any beaten value with
	/// the holder's name. With one player, each stat is checked on its own. With two, a stat is
	/// saved only for the player who strictly leads the other, so a tie between them saves nothing
	/// for that stat.
	/// </summary>
	void HighScore(){
		int prevHighscore = PlayerPrefs.GetInt("RunningGameScore",0);
		float prevHighscoreYards = PlayerPrefs.GetFloat("RunningGameYards", 0.0f);
		int prevHighscorePowerups = PlayerPrefs.GetInt("RunningGamePowerups",0);
		if(MainController.instance.numPlayers < 2){
			if(score > prevHighscore){
				PlayerPrefs.SetInt("RunningGameScore",score);
				PlayerPrefs.SetString("RunningGameScorePlayer",MainController.instance.player1Name);
			}
			if(totalYardsGained > prevHighscoreYards){
				PlayerPrefs.SetFloat("RunningGameYards",totalYardsGained);
				PlayerPrefs.SetString("RunningGameYardsPlayer",MainController.instance.player1Name);
			}
			if(powerupsAcquired > prevHighscorePowerups){
				PlayerPrefs.SetInt("RunningGamePowerups",powerupsAcquired);
				PlayerPrefs.SetString("RunningGamePowerupsPlayer",MainController.instance.player1Name);
			}
			PlayerPrefs.Save();
		} else {
			//score
			if(player1Score > prevHighscore && player1Score > player2Score){
				PlayerPrefs.SetInt("RunningGameScore",player1Score);
				PlayerPrefs.SetString("RunningGameScorePlayer",MainController.instance.player1Name);
			} else if (player2Score > prevHighscore && player2Score > player1Score){
				PlayerPrefs.SetInt("RunningGameScore",player2Score);
				PlayerPrefs.SetString("RunningGameScorePlayer",MainController.instance.player2Name);
			}
			//yards
			if(totalYardsGained > prevHighscoreYards && totalYardsGained > totalYardsGainedPlayer2){
				PlayerPrefs.SetFloat("RunningGameYards",totalYardsGained);
				PlayerPrefs.SetString("RunningGameYardsPlayer",MainController.instance.player1Name);
			} else if (totalYardsGainedPlayer2 > prevHighscoreYards && totalYardsGainedPlayer2 > totalYardsGained){
				PlayerPrefs.SetFloat("RunningGameYards",totalYardsGainedPlayer2);
				PlayerPrefs.SetString("RunningGameYardsPlayer",MainController.instance.player2Name);
			}
			//powerups
			if(powerupsAcquired > prevHighscorePowerups && powerupsAcquired > powerupsAcquiredPlayer2){
				PlayerPrefs.SetInt("RunningGamePowerups",powerupsAcquired);
				PlayerPrefs.SetString("RunningGamePowerupsPlayer",MainController.instance.player1Name);
			} else if (powerupsAcquiredPlayer2 > prevHighscorePowerups && powerupsAcquiredPlayer2 > powerupsAcquired){
				PlayerPrefs.SetInt("RunningGamePowerups",powerupsAcquiredPlayer2);
				PlayerPrefs.SetString("RunningGamePowerupsPlayer",MainController.instance.player2Name);
			}
			PlayerPrefs.Save();
		}
		
	}
}
