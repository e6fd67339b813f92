/*
 * Runs a timed passing game for one or two players: taps fire footballs from a cannon at raycast
 * points, while runners, powerups and row targets spawn over time and all collect in targetList.
 * Update waits until firstTargetHit flips, then calls GameKeeping each frame during
 * MainController's Play state. GameKeeping decays the rockstar meter, spawns runners every 10
 * seconds and powerups every 5, counts down the clock and, at zero, calls ChangeStates.
 * ChangeStates steps PassingState from Player1Running through Switch to Player2Running, storing
 * each player's score and accuracy for GameOver and HighScore. Hits and penalties reported through
 * ChangeTargets build a three-hit streak that sets an 8x score multiplier.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PassingGameController : MonoBehaviour {

	public enum PassingState
	{
		Player1Running,
		Switch,
		Player2Running
	}
	
	/// <summary>
	/// Assigned in Start, so other scripts can reach the controller only after this component has
	/// started.
	/// </summary>
	public static PassingGameController instance;
	/// <summary>
	/// Drives ChangeStates and decides which player's accuracy, time played and powerup count get
	/// updated.
	/// </summary>
	public PassingState cState;
	
	/// <summary>
	/// Seconds left for the current player; powerups can push it above 60, which the timer display
	/// handles with its second meter.
	/// </summary>
	public float timeLeft = 30f;
	public float score;
	
	/// <summary>
	/// Multiplies every GetPoints award; ChangeTargets sets it to 8 on the third straight target
	/// hit and back to 1 on a penalty.
	/// </summary>
	public float scoreMultiplier = 1f;
	
	/// <summary>
	/// Set when a player's clock runs out so GameKeeping stops calling ChangeStates while timeLeft
	/// stays at or below zero.
	/// </summary>
	private bool gameIsOver = false;
	
	public int explodingBallsLeft = 0;
	public int lasersLeft = 0;
	
	/// <summary>
	/// Drained by GameKeeping at 5 per second and kept roughly within 1 to 100 by stepping 5 back
	/// inside the range.
	/// </summary>
	public float rockstarPercentage = 0f;
	/// <summary>
	/// The value the fill meter actually shows, moved toward rockstarPercentage by 0.5 per frame.
	/// </summary>
	private float rockstarCatchupPercentage = 0f;
	private bool rockstarModeActive = false;
	public GameObject rockstarParticles;
	public GameObject rockstarFireParticles;
	
	[HideInInspector]
	public GameObject passingCannon;
	public GameObject footballPrefab;
	public Transform[] targetSpawnPoints;
	public GameObject[] targetPrefabs;
	public GameObject[] penaltyPrefabs;
	/// <summary>
	/// Starts outside the 0 to 3 row range so the first SpawnTarget may pick any row.
	/// </summary>
	private int lastRowSpawned = 5;
	
	public GameObject[] playerSpawnPoints;
	/// <summary>
	/// Starts outside the index range so the first runner spawn is never shifted.
	/// </summary>
	private int lastPlayerSpawnPoint = 5;
	public GameObject playerPrefab;
	public GameObject powerupPrefab;
	public Transform powerupSpawnBox;
	
	
	[HideInInspector]
	public Renderer timerObjectCutoff;
	public Renderer extraTimerObjectCutoff;
	
	[HideInInspector]
	public UILabel scoreLabel;
	/// <summary>
	/// The value shown in the score label, counting up toward score over several frames.
	/// </summary>
	private float scoreCatchup;
	
	/// <summary>
	/// Every spawned target, runner and powerup, kept so the Switch branch and GameOver can destroy
	/// them all.
	/// </summary>
	[HideInInspector]
	public List<GameObject> targetList = new List<GameObject>();
	
	/// <summary>
	/// Countdown in seconds to the next runner spawn.
	/// </summary>
	private float nextPlayer = 10f;
	/// <summary>
	/// Countdown in seconds to the next powerup spawn.
	/// </summary>
	private float nextPowerup = 5f;
	
	[HideInInspector]
	public GameObject ammoChanger;
	public Texture regAmmo, bombAmmo, laserAmmo;
	/// <summary>
	/// Starts at a value none of the ammo names match, so the first UpdateAmmoGUI call always
	/// starts ChangeAmmo.
	/// </summary>
	private string lastAmmo = "blah";
	
	private Renderer rockstarFillMeter;
	private UISprite rockstarColor;
	private GameObject targetAnimation1, targetAnimation2, targetAnimation3;
	public GameObject[] targetAnimationBam;
	/// <summary>
	/// Target hits since the last penalty; the first three each light one HUD target.
	/// </summary>
	private int targetsHit = 0;
	
	public AudioClip[] notificationSounds;
	
	/// <summary>
	/// Snapshots taken when each player's turn ends, read by GameOver and HighScore.
	/// </summary>
	private float player1Score, player2Score;
	private float player1Accuracy, player2Accuracy, shotsFired;
	[HideInInspector]
	public float shotsLanded;
	/// <summary>
	/// Starts equal to timeLeft and grows with ChangeTime, so it holds the player's full turn
	/// length including bonus time.
	/// </summary>
	private float player1TimePlayed, player2TimePlayed;
	private int player1PowerupsAcquired, player2PowerupsAcquired;
	
	// Use this for initialization
	void Start () {
		instance = this;
		
		// Strong downward gravity for every rigidbody in the scene, footballs included.
		Physics.gravity = new Vector3(0,-110f,0);
		
		rockstarParticles.SetActiveRecursively(false);
		
		ammoChanger = GameObject.Find("AmmoChanger");
		scoreLabel = GameObject.Find("LBL_ScoreValue").GetComponent<UILabel>();
		
		rockstarFillMeter = GameObject.Find("FillMeter").renderer;
		rockstarColor = GameObject.Find("RockstarColorBackground").GetComponent<UISprite>();
		rockstarFireParticles = GameObject.Find("FireHolder");
		
		targetAnimation1 = GameObject.Find("Target1");
		targetAnimation2 = GameObject.Find("Target2");
		targetAnimation3 = GameObject.Find("Target3");
		targetAnimation1.animation.Play("HUD_TargetBackDown");
		targetAnimation2.animation.Play("HUD_TargetBackDown");
		targetAnimation3.animation.Play("HUD_TargetBackDown");
		
		// lastAmmo does not yet match any ammo type, so this call starts ChangeAmmo and sets the
		// regular ammo texture.
		UpdateAmmoGUI();
		
		// Both players begin with the starting clock value as their time played.
		player1TimePlayed = player2TimePlayed = timeLeft;
		rockstarFireParticles.SetActiveRecursively(false);
	}
	
	void OnEnable()
	{
		// Paired with the unsubscribe in OnDisable so a disabled controller never handles taps.
		FingerGestures.OnTap += OnTap;		
		
		passingCannon = GameObject.Find("PassingCannon");
		timerObjectCutoff = GameObject.Find("Timer_Cutoff").renderer;
		extraTimerObjectCutoff = GameObject.Find("Timer_CutoffExtra").renderer;
		
		// Both timer meters start at cutoff 1 until GameKeeping's first pass.
		timerObjectCutoff.material.SetFloat("_Cutoff",1);
		extraTimerObjectCutoff.material.SetFloat("_Cutoff",1);
	}
	
	void OnDisable()
	{
		FingerGestures.OnTap -= OnTap;
	}
	
	void OnDestroy()
	{
		timerObjectCutoff.material.SetFloat("_Cutoff",0f);
		extraTimerObjectCutoff.material.SetFloat("_Cutoff",1f);
	}
	
	
	
	#region Input
	private void OnTap(Vector2 _fingerPos)
	{
		// Taps outside the Play state are ignored.
		if(MainController.instance.cState == MainController.GameState.Play)
		{
			RaycastHit rayHit;
			bool rayHitSomething;
			// Normal mode aims along the ray under the finger; reticle mode fires straight out
			// from the camera's center, whatever the tap position.
			if(!Options.instance.reticleFireMode)
			{
				rayHitSomething = Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(_fingerPos.x,_fingerPos.y,0)), out rayHit);
			}
			else
			{
				rayHitSomething = Physics.Raycast(new Ray(Camera.main.transform.position,Camera.main.transform.forward), out rayHit);
			}
			// A shot is fired only when the ray hits a collider, so taps at empty space fire
			// nothing and do not count as shots.
			if(rayHitSomething)
			{
				FireProjectile(rayHit);
			}
		}
	}
	#endregion
	
	// Update is called once per frame
	void Update () {
	
		// Calls StartGame each time firstTargetHit changes; the cache keeps it from running on
		// later frames.
		if(firstTargetHit != firstTargetHitCache)
		{
			firstTargetHitCache = firstTargetHit;
			StartGame();
		}
		
		// No game logic or score display runs until firstTargetHit is set.
		if(!firstTargetHit)
		{
			return;
		}
		
		if(MainController.instance.cState == MainController.GameState.Play)
		{
			GameKeeping();
		}
		
		// Steps the displayed score toward the real one by a size set by the gap; for example,
		// with score 2500 and scoreCatchup 0 it adds 1001 per frame, then 101 once the gap falls
		// to 1000 or less.
		if(scoreCatchup < score)
		{
			if(score - scoreCatchup > 1000)
			{
				scoreCatchup+=1001;
			}
			else if(score - scoreCatchup > 100)
			{
				scoreCatchup+=101;
			}
			else if(score - scoreCatchup > 10)
			{
				scoreCatchup+=11;
			}
			else
			{
				scoreCatchup++;
			}
			// The points sound plays while the display is counting and stops once it matches.
			if(!pointsAudio.isPlaying)
			{
				pointsAudio.Play();
			}
		}
		else
		{
			// Snaps the display to score, which also covers score dropping below it after the
			// Switch reset.
			scoreCatchup = score;
			if(pointsAudio.isPlaying)
			{
				pointsAudio.Stop();
			}
		}
		
		scoreLabel.text = "Score: " + scoreCatchup.ToString("n0");
	}
	
	private void StartGame()
	{
		// Opens each turn with two row targets.
		SpawnTarget();
		SpawnTarget();
		
	}
	
	private void GameKeeping()
	{
		// Decay of 5 points per second; the bounce checks below step the value 5 back inside the
		// range instead of clamping.
		rockstarPercentage -= Time.deltaTime * 5f;
		if(rockstarPercentage < 1)
		{
			rockstarPercentage += (5);
		}
		if(rockstarPercentage > 100)
		{
			rockstarPercentage -= (5);
		}
		
		// Moves the shown value 0.5 per frame toward the real one and snaps it when within 0.5, so
		// the meter fills smoothly.
		if(rockstarCatchupPercentage != rockstarPercentage)
		{
			if(rockstarPercentage < rockstarCatchupPercentage)
			{
				rockstarCatchupPercentage -= 0.5f;
			}
			else
			{
				rockstarCatchupPercentage += 0.5f;
			}
		}
		if(Mathf.Abs(rockstarPercentage - rockstarCatchupPercentage) < 0.5)
		{
			rockstarCatchupPercentage = rockstarPercentage;
		}
		// Fill meter cutoff is the empty fraction; for example, a shown 40 percent gives a cutoff
		// of 0.6.
		rockstarFillMeter.material.SetFloat("_Cutoff", 1 - (rockstarCatchupPercentage / 100f));
		
		nextPlayer -= Time.deltaTime;
		if(nextPlayer <= 0)
		{
			nextPlayer = 10f;
			// Picks a runner spawn point; a repeat of the previous point moves to the next index,
			// wrapping to 0.
			int spawnPoint = Random.Range(0,playerSpawnPoints.Length - 1);
			if(spawnPoint == lastPlayerSpawnPoint)
			{
				spawnPoint++;
				if(spawnPoint > playerSpawnPoints.Length-1)
				{
					spawnPoint = 0;
				}
			}
			
			lastPlayerSpawnPoint = spawnPoint;
			
			GameObject newPlayer = (GameObject)Instantiate(playerPrefab,playerSpawnPoints[spawnPoint].transform.position,Quaternion.identity);
			// Runners starting at a point whose name contains RIGHT are turned to run the other
			// way.
			if(playerSpawnPoints[spawnPoint].name.ToUpper().Contains("RIGHT"))
			{
				newPlayer.GetComponent<PassingPlayer>().ChangeDirections();
			}
			targetList.Add(newPlayer);
		}
		
		// Plays a countdown voice once per whole second from 10 down to 1, indexing
		// countdownVoiceNumbers by that second; index 0 is the end-of-turn sound.
		if(Mathf.CeilToInt(timeLeft) != lastSecond)
		{
			lastSecond = Mathf.CeilToInt(timeLeft);
			if(lastSecond <= 10 && lastSecond > 0)
			{
				NGUITools.PlaySound(countdownVoiceNumbers[lastSecond]);
			}
		}
		
		nextPowerup -= Time.deltaTime;
		if(nextPowerup <= 0)
		{
			SpawnPowerup();
			nextPowerup = 5f;
		}
		
		timeLeft -= Time.deltaTime;
		
		// When gameIsOver is already set, the early return also skips the timer display updates
		// below.
		if(timeLeft <= 0)
		{
			if(gameIsOver)
			{
				return;
			}
			
			ChangeStates();
		}
		
		// Above 60 seconds the main meter stays full and the extra meter shows the leftover; for
		// example, 75 seconds gives MakePercentage(1.25) = 0.25 and an extra cutoff of 0.75.
		if(timeLeft > 60f)
		{
			timerObjectCutoff.material.SetFloat("_Cutoff",0.99f);
			extraTimerObjectCutoff.material.SetFloat("_Cutoff",1f - (MakePercentage(timeLeft / 60f)));
		}
		else
		{
			// At 60 seconds or less the main meter shows the fraction used; for example, 30
			// seconds gives a cutoff of 0.5.
			timerObjectCutoff.material.SetFloat("_Cutoff",1 - (timeLeft / 60f));
			extraTimerObjectCutoff.material.SetFloat("_Cutoff",1f);
		}
		
		
		// Colors by fraction of 60 seconds elapsed: green up to 0.33, yellow up to 0.66, red
		// after; above 60 seconds the fraction is negative and stays green.
		if(1 - (timeLeft/60f) <= 0.33f)
		{
			timerObjectCutoff.material.SetColor("_Color",Color.green);
		}
		else if(1 - (timeLeft/60f) <= 0.66f)
		{
			timerObjectCutoff.material.SetColor("_Color",Color.yellow);
		}
		else
		{
			timerObjectCutoff.material.SetColor("_Color",Color.red);
		}
		
	}
	
	
	/// <summary>
	/// Returns only the fractional part of values above 1 by repeated subtraction, so 2.4 gives
	/// about 0.4; values of 1 or less come back unchanged.
	/// </summary>
	private float MakePercentage(float _num)
	{
		while(_num > 1)
		{
			_num--;
		}
		return _num;
	}
	
	private void ChangeStates()
	{
		// End of player 1's turn: accuracy is stored before the shot counters are reset for player
		// 2.
		if(cState == PassingState.Player1Running)
		{
			player1Accuracy = shotsLanded / shotsFired;
			shotsFired = 0;
			shotsLanded = 0;
			gameIsOver = true;
			cState = PassingState.Switch;
			player1Score = score;
			// A single-player game saves high scores and quits here; with two players the swap
			// screen is shown instead.
			if(MainController.instance.numPlayers < 2)
			{
				NGUITools.PlaySound(countdownVoiceNumbers[0]);
				HighScore();
				MainController.instance.QuitGame();
			}
			else
			{
				MainController.instance.SwapScreen.SetActiveRecursively(true);
			}
		}
		else if(cState == PassingState.Switch)
		{
			// Player 2 starts on a full 60 seconds regardless of the starting timeLeft used for
			// player 1, and his time played counts from there.
			timeLeft = 60f;
			player2TimePlayed = timeLeft;
			score = 0;
			gameIsOver = false;
			
			// Clears all of player 1's targets, runners and powerups before player 2's opening
			// targets spawn.
			foreach(GameObject _target in targetList)
			{
				Destroy(_target);
			}
			targetList = new List<GameObject>();
			cState = PassingState.Player2Running;
			StartGame();
		}
		else if(cState == PassingState.Player2Running)
		{
			// End of player 2's turn; player 2's score and accuracy are taken from the live
			// counters.
			player2Accuracy = shotsLanded / shotsFired;
			gameIsOver = true;
			player2Score = score;
			NGUITools.PlaySound(countdownVoiceNumbers[0]);
			MainController.instance.QuitGame();
		}
	}
	
	public void QuitToMenu()
	{
		GameOver();
	}
	
	/// <summary>
	/// Adds to the clock and to the active player's time played, so bonus time also lengthens the
	/// recorded turn; during Switch only the clock changes.
	/// </summary>
	public void ChangeTime(int _changeTime)
	{
		timeLeft += _changeTime;
		if(cState == PassingState.Player1Running)
		{
			player1TimePlayed += _changeTime;
		}
		if(cState == PassingState.Player2Running)
		{
			player2TimePlayed += _changeTime;
		}
	}
	
	private void TimeOut()
	{
		MainController.instance.EndGame();
	}
	
	private void FireProjectile (RaycastHit _targetPoint)
	{
		// The shot is counted before the football spawns, so accuracy here always divides by at
		// least 1.
		shotsFired++;
		
		if(cState == PassingState.Player1Running)
		{
			player1Accuracy = shotsLanded / shotsFired;
		}
		else
		{
			player2Accuracy = shotsLanded / shotsFired;
		}
		GameObject _newFootball = (GameObject)Instantiate(footballPrefab,passingCannon.transform.position,passingCannon.transform.rotation);
		// The football receives its target point by message, so a prefab without a SetTarget
		// handler raises no error.
		_newFootball.SendMessage("SetTarget",_targetPoint.point,SendMessageOptions.DontRequireReceiver);
		// Lasers take priority over exploding balls, and each shot uses at most one special round.
		if(lasersLeft > 0)
		{
			_newFootball.GetComponent<PassingGameProjectile>().LaserAmmo(_targetPoint);
			lasersLeft--;
			UpdateAmmoGUI();
		}
		else if(explodingBallsLeft > 0)
		{
			_newFootball.SendMessage("ExplodingAmmo",SendMessageOptions.DontRequireReceiver);
			explodingBallsLeft--;
			UpdateAmmoGUI();
		}
		
		
		
	}
	
	/// <summary>
	/// Picks one of four rows, never the same as the previous one, and spawns a penalty prefab one
	/// time in four, otherwise a target prefab.
	/// </summary>
	public void SpawnTarget()
	{
		Vector3 rowSpawn = Vector3.zero;
		GameObject rowTarget = null;
		
		bool rowSpawned = false;
		
		int _rand = Random.Range(0,4);
		// Rerolls until the row differs from lastRowSpawned; the roll before the loop is always
		// replaced.
		while(rowSpawned == false)
		{
			_rand = Random.Range(0,4);
			if(_rand == lastRowSpawned)
			{
			}
			else
			{
				rowSpawned = true;
				lastRowSpawned = _rand;
				if(Random.Range(0,4) == 0)
				{
					rowTarget = penaltyPrefabs[_rand];
				}
				else
				{
					rowTarget = targetPrefabs[_rand];
				}
				if(_rand == 0)
				{
					// Each row r uses spawn points 2r and 2r+1: x from the first, a random z
					// between the two, and y always from point 0; needs at least eight spawn
					// points and four prefabs in each array.
					rowSpawn = new Vector3(targetSpawnPoints[0].position.x,targetSpawnPoints[0].position.y,Random.Range(targetSpawnPoints[0].position.z,targetSpawnPoints[1].position.z));
				}
				else if (_rand == 1)
				{
					rowSpawn = new Vector3(targetSpawnPoints[2].position.x,targetSpawnPoints[0].position.y,Random.Range(targetSpawnPoints[2].position.z,targetSpawnPoints[3].position.z));
				}
				else if (_rand == 2)
				{
					rowSpawn = new Vector3(targetSpawnPoints[4].position.x,targetSpawnPoints[0].position.y,Random.Range(targetSpawnPoints[4].position.z,targetSpawnPoints[5].position.z));
				}
				else if (_rand == 3)
				{
					rowSpawn = new Vector3(targetSpawnPoints[6].position.x,targetSpawnPoints[0].position.y,Random.Range(targetSpawnPoints[6].position.z,targetSpawnPoints[7].position.z));
				}
				
				
			}
			
		}
		// A spawn position of exactly zero is treated as no row chosen and spawns nothing.
		if(rowSpawn != Vector3.zero)
		{
			GameObject _newTarget = (GameObject)Instantiate(rowTarget,rowSpawn,Quaternion.identity);
			targetList.Add(_newTarget);
		}
	}
	
	public void SpawnPowerup()
	{
		Vector3 spawnPos = Vector3.zero;
		bool powerupSpawned = false;
		// Makes up to 15 attempts at a random point inside the box given by powerupSpawnBox's
		// position and localScale.
		for(int i = 15;!powerupSpawned && i > 0;i--)
		{
			spawnPos = new Vector3(Random.Range(powerupSpawnBox.localScale.x/2,-powerupSpawnBox.localScale.x/2),Random.Range(powerupSpawnBox.localScale.y/2,-powerupSpawnBox.localScale.y/2),Random.Range(powerupSpawnBox.localScale.z/2,-powerupSpawnBox.localScale.z/2)) + powerupSpawnBox.position;
			RaycastHit hit;
			// A sphere of radius 5 is cast down from 20 units above the point; the point is
			// accepted only if the cast hits something not tagged Target, and a cast that hits
			// nothing counts as a failed attempt.
			if(Physics.SphereCast(new Ray(spawnPos+Vector3.up*20,Vector3.down),5,out hit))
			{
				if(hit.collider.gameObject.tag != "Target")
				{
					powerupSpawned = true;	
				}
			}			
		}
		// After the loop spawnPos holds the last sampled point whether or not any attempt
		// succeeded; only a point of exactly zero skips the spawn.
		if(spawnPos == Vector3.zero)
		{
			return;
		}
		GameObject _newTarget = (GameObject)Instantiate(powerupPrefab,spawnPos,Quaternion.identity);
		targetList.Add(_newTarget);
	}
	
	private void GameOver()
	{
		// Single player shows the live score; two players show the stored per-player scores, with
		// winner index 0 or 1 or 2 for a tie.
		if(MainController.instance.numPlayers < 2)
		{
			MainController.instance.PassingResultsSingle.SetActiveRecursively(true);
			
			// Time played is shown as minutes and zero-padded seconds; for example, 75 seconds
			// becomes 1:15.
			MainController.instance.PassingResultsSingle.GetComponent<ResultsScreen>().SetValues(MainController.instance.player1Name,score.ToString("n0") + " points",(player1Accuracy * 100).ToString("n2") + "%",Mathf.Floor(player1TimePlayed/60f).ToString()+":"+(player1TimePlayed%60).ToString("00"),player1PowerupsAcquired.ToString(),string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,0);
		}
		else
		{
			MainController.instance.PassingResultsMulti.SetActiveRecursively(true);
			if(player1Score != player2Score)
			{
				MainController.instance.PassingResultsMulti.GetComponent<ResultsScreen>().SetValues(MainController.instance.player1Name,player1Score.ToString("n0"),(player1Accuracy * 100).ToString("n2") + "%",Mathf.Floor(player1TimePlayed/60f).ToString()+":"+(player1TimePlayed%60).ToString("00"),player1PowerupsAcquired.ToString(),MainController.instance.player2Name,player2Score.ToString("n0"),(player2Accuracy * 100).ToString("n2") + "%",Mathf.Floor(player2TimePlayed/60f).ToString()+":"+(player2TimePlayed%60).ToString("00"),player2PowerupsAcquired.ToString(),(player1Score > player2Score)?0:1);
			}
			else
			{
				MainController.instance.PassingResultsMulti.GetComponent<ResultsScreen>().SetValues(MainController.instance.player1Name,player1Score.ToString("n0"),(player1Accuracy * 100).ToString("n2") + "%",Mathf.Floor(player1TimePlayed/60f).ToString()+":"+(player1TimePlayed%60).ToString("00"),player1PowerupsAcquired.ToString(),MainController.instance.player2Name,player2Score.ToString("n0"),(player2Accuracy * 100).ToString("n2") + "%",Mathf.Floor(player2TimePlayed/60f).ToString()+":"+(player2TimePlayed%60).ToString("00"),player2PowerupsAcquired.ToString(),2);
			}
		}
		
		// Removes every spawned object before the high scores are saved.
		foreach(GameObject _target in targetList)
		{
			Destroy(_target);
		}
		targetList = new List<GameObject>();
		
		HighScore();
	}
	
	public void GetPoints(int _score)
	{
		// Points are scaled by the current multiplier; for example, 100 points during rockstar
		// mode add 800.
		score += (_score*scoreMultiplier);
		
		if(cState == PassingState.Player1Running)
		{
			player1Accuracy = shotsLanded / shotsFired;
		}
		else
		{
			player2Accuracy = shotsLanded / shotsFired;
		}
	}
	
	/// <summary>
	/// Counts the pickup for the active player, then applies it: ExtraTime adds 10 seconds,
	/// ExplodingAmmo 5 balls, LaserAmmo 10 lasers.
	/// </summary>
	public void GetPowerup(Powerup.PowerupType _powerupType)
	{
		if(cState == PassingState.Player1Running)
		{
			player1PowerupsAcquired++;
		}
		if(cState == PassingState.Player2Running)
		{
			player2PowerupsAcquired++;
		}
		if(_powerupType == Powerup.PowerupType.ExtraTime)
		{
			ChangeTime(10);
		}
		else if(_powerupType == Powerup.PowerupType.ExplodingAmmo)
		{
			explodingBallsLeft += 5;
			UpdateAmmoGUI();			
		}
		else if(_powerupType == Powerup.PowerupType.LaserAmmo)
		{
			lasersLeft += 10;
			UpdateAmmoGUI();
		}
	}
	
	/// <summary>
	/// Restarts the ChangeAmmo coroutine only when the top-priority ammo type changes, checking
	/// lasers first, then bombs, then regular.
	/// </summary>
	private void UpdateAmmoGUI()
	{
		if(lasersLeft > 0)
		{
			if(lastAmmo != "Laser")
			{
				lastAmmo = "Laser";
				StopCoroutine("ChangeAmmo");
				StartCoroutine("ChangeAmmo");
			}
		}
		else if(explodingBallsLeft > 0)
		{
			if(lastAmmo != "Bomb")
			{
				lastAmmo = "Bomb";
				StopCoroutine("ChangeAmmo");
				StartCoroutine("ChangeAmmo");
			}
		}
		else
		{
			if(lastAmmo != "Regular")
			{
				lastAmmo = "Regular";
				StopCoroutine("ChangeAmmo");
				StartCoroutine("ChangeAmmo");
			}
		}
	}
	
	/// <summary>
	/// Plays the ammo changer animation and swaps the texture after 0.25 seconds, reading lastAmmo
	/// after the wait so the latest type is shown.
	/// </summary>
	private IEnumerator ChangeAmmo()
	{
		ammoChanger.animation.Play();
		yield return new WaitForSeconds(0.25f);
		if(lastAmmo == "Laser")
		{
			ammoChanger.renderer.material.SetTexture("_MainTex",laserAmmo);
		}
		if(lastAmmo == "Bomb")
		{
			ammoChanger.renderer.material.SetTexture("_MainTex",bombAmmo);
		}
		if(lastAmmo == "Regular")
		{
			ammoChanger.renderer.material.SetTexture("_MainTex",regAmmo);
		}
		StopCoroutine("ChangeAmmo");
	}
	
	#region Highscore
	
	/// <summary>
	/// Records stored in PlayerPrefs, each with the name of the player who set it; scores are
	/// stored rounded up.
	/// </summary>
	private void HighScore()
	{
		int lastPassingScore = PlayerPrefs.GetInt("PassingGameScore",0);
		float lastPassingTimePlayed = PlayerPrefs.GetFloat("PassingGameTime",0);
		int lastPassingPowerupCount = PlayerPrefs.GetInt("PassingGamePowerups",0);
		
		if(MainController.instance.numPlayers < 2)
		{
			if(score > lastPassingScore)
			{
				PlayerPrefs.SetInt("PassingGameScore",Mathf.CeilToInt(score));
				PlayerPrefs.SetString("PassingGameScorePlayer",MainController.instance.player1Name);
			}
			if(player1TimePlayed > lastPassingTimePlayed)
			{
				PlayerPrefs.SetFloat("PassingGameTime",player1TimePlayed);
				PlayerPrefs.SetString("PassingGameTimePlayer",MainController.instance.player1Name);
			}
			if(player1PowerupsAcquired > lastPassingPowerupCount)
			{
				PlayerPrefs.SetInt("PassingGamePowerups",player1PowerupsAcquired);
				PlayerPrefs.SetString("PassingGamePowerupsPlayer",MainController.instance.player1Name);
			}
			
			PlayerPrefs.Save();
		}
		else
		{
			// With two players, only the strictly higher of the two values can become a record, so
			// ties between players save nothing.
			if(player1Score > lastPassingScore && player1Score > player2Score)
			{
				PlayerPrefs.SetInt("PassingGameScore",Mathf.CeilToInt(player1Score));
				PlayerPrefs.SetString("PassingGameScorePlayer",MainController.instance.player1Name);
			}
			else if(player2Score > lastPassingScore && player2Score > player1Score)
			{
				PlayerPrefs.SetInt("PassingGameScore",Mathf.CeilToInt(player2Score));
				PlayerPrefs.SetString("PassingGameScorePlayer",MainController.instance.player2Name);
			}
			
			if(player1TimePlayed > lastPassingTimePlayed && player1TimePlayed > player2TimePlayed)
			{
				PlayerPrefs.SetFloat("PassingGameTime",player1TimePlayed);
				PlayerPrefs.SetString("PassingGameTimePlayer",MainController.instance.player1Name);
			}
			else if(player2TimePlayed > lastPassingTimePlayed && player2TimePlayed > player1TimePlayed)
			{
				PlayerPrefs.SetFloat("PassingGameTime",player2TimePlayed);
				PlayerPrefs.SetString("PassingGameTimePlayer",MainController.instance.player2Name);
			}
			
			if(player1PowerupsAcquired > lastPassingPowerupCount && player1PowerupsAcquired > player2PowerupsAcquired)
			{
				PlayerPrefs.SetInt("PassingGamePowerups",player1PowerupsAcquired);
				PlayerPrefs.SetString("PassingGamePowerupsPlayer",MainController.instance.player1Name);
			}
			else if(player2PowerupsAcquired > lastPassingPowerupCount && player2PowerupsAcquired > player1PowerupsAcquired)
			{
				PlayerPrefs.SetInt("PassingGamePowerups",player2PowerupsAcquired);
				PlayerPrefs.SetString("PassingGamePowerupsPlayer",MainController.instance.player2Name);
			}
			
			PlayerPrefs.Save();
		}
	}
	
	#endregion
	
	#region RockstarMode
	
	public AudioSource pointsAudio;
	public AudioSource rockstarMusicAudio;
	
	public AudioClip[] countdownVoiceNumbers;
	
	/// <summary>
	/// The last whole second announced, so each countdown voice plays once.
	/// </summary>
	private int lastSecond = 0;
	
	
	/// <summary>
	/// Target hits raise the streak and light the HUD targets one by one; hits after the third
	/// change nothing until a penalty arrives, and a penalty with no streak is ignored.
	/// </summary>
	public void ChangeTargets(string _hitType)
	{
		if(_hitType == "Target")
		{
			targetsHit++;
			if(targetsHit == 1)
			{
				targetAnimation1.animation.Play("HUD_TargetGetsHit");
				NGUITools.PlaySound(notificationSounds[1]);
				Destroy(Instantiate(targetAnimationBam[0],targetAnimation1.transform.FindChild("ParticleSpawn").position,Quaternion.identity),2f);
			}
			if(targetsHit == 2)
			{
				NGUITools.PlaySound(notificationSounds[2]);
				targetAnimation2.animation.Play("HUD_TargetGetsHit");
				Destroy(Instantiate(targetAnimationBam[1],targetAnimation2.transform.FindChild("ParticleSpawn").position,Quaternion.identity),2f);
			}
			if(targetsHit == 3)
			{
				NGUITools.PlaySound(notificationSounds[3]);
				targetAnimation3.animation.Play("HUD_TargetGetsHit");
				Destroy(Instantiate(targetAnimationBam[2],targetAnimation3.transform.FindChild("ParticleSpawn").position,Quaternion.identity),2f);
				
				// Third hit starts rockstar mode: 8x points, particles on, and the main music
				// swapped for the rockstar track unless music is disabled.
				scoreMultiplier = 8f;
				rockstarModeActive = true;
				rockstarParticles.SetActiveRecursively(true);
				MainController.instance.gameObject.audio.Stop();
				if(!Options.instance.disableMusic)
				{					
					rockstarMusicAudio.Play();
				}
				rockstarFireParticles.SetActiveRecursively(true);
			}
		}
		else if(_hitType == "Penalty")
		{
			// A penalty resets all three HUD targets, the multiplier and the music.
			if(targetsHit > 0)
			{
				
				NGUITools.PlaySound(notificationSounds[0]);
				targetAnimation1.animation.Play("HUD_TargetBackDown");
				targetAnimation2.animation.Play("HUD_TargetBackDown");
				targetAnimation3.animation.Play("HUD_TargetBackDown");
				targetsHit = 0;
				scoreMultiplier = 1;
				rockstarModeActive = false;
				rockstarParticles.SetActiveRecursively(false);
				if(!Options.instance.disableMusic)
				{
					MainController.instance.gameObject.audio.Play();
				}
				rockstarFireParticles.SetActiveRecursively(false);
				rockstarMusicAudio.Stop();
			}
		}
	}
	
	/// <summary>
	/// Starts the game logic in Update once set; a change to this value also calls StartGame.
	/// </summary>
	[HideInInspector]
	public bool firstTargetHit = false;
	private bool firstTargetHitCache;
	
	#endregion
}
