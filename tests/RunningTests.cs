/*
 * Plays the running game from Play's StartRunning, which starts a round with random spawning off,
 * and checks the throw to the runner, the lane pads and jumps, obstacles and downs, powerups, the
 * goal, the results and two-player turns. Send turns spawning back on with a single chosen
 * obstacle, so each test meets a known obstacle, and Meet holds the pad for that obstacle's lane.
 * Badge asks whether a UI sprite is enabled, which Shown cannot tell, since a disabled sprite's
 * object is still found.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 6 to 11: the running game, and the rules of downs, lanes, power-ups and turns.</summary>
public class RunningTests : Play {
	
	static Transform Runner {
		get { return GameObject.Find("Runner").transform; }
	}
	
	/// <summary>From now on only this obstacle (a prefab of the level's list) comes.</summary>
	static void Send(RunningGameController game, string obstacle) {
		// Reads the level prefab's full list rather than game.obstacles, so a later Send still
		// finds its prefab after an earlier one has narrowed the list.
		game.obstacles = Main.runningGamePrefab.GetComponent<RunningGameController>().obstacles.Where(prefab => prefab.name == obstacle).ToArray();
		game.dontSpawnObjects = false;
	}
	
	/// <summary>Holds the pad of the first obstacle's lane, if it is not the middle one.</summary>
	static void Meet(RunningGameController game) {
		float lane = game.obstacleList[0].transform.position.z;
		// A lane with z below 0 is held with the pad at x 160 and one above 0 with the pad at x
		// 1120, both on pointer 1.
		if(lane != 0) {
			Do(lane < 0 ? "press 1 160 360" : "press 1 1120 360");
		}
	}
	
	static bool Badge(string name) {
		return GameObject.Find(name).GetComponent<UISprite>().enabled;
	}
	
	[Fact]
	public void ARoundFliesTheBallToTheRunnerWhoTurnsAndRunsPastASignThatScoresACheckpoint() {
		Do("click BTN_RunningGame", "click BTN_PlayRunning", "marker found", "wait 0.1");
		RunningGameController game = RunningGameController.instance;
		game.dontSpawnObjects = true;
		// By 2.1 s after the tap the ball sits in the runner's hand and he has not started; by 3.2
		// s he runs, turned to yaw 270.
		Do("tap 640 360", "wait 2.1");
		Assert.Equal("_handPosition", GameObject.Find("Football(Clone)").transform.parent.name);
		Assert.False(game.characterIsRunning);
		Do("wait 1.1");
		Assert.True(game.characterIsRunning);
		Assert.Equal(270, Runner.rotation.eulerAngles.y, 3);
		bool footsteps = false;
		for(int frame = 0; frame < 30; frame++) {
			Do("wait 0.0333");
			footsteps |= LastSound.StartsWith("Step");
		}
		Assert.True(footsteps);
		// About 99 yards remain; from 90.5 the next sign reads 10, and passing it scores 100,
		// shown zero-padded to seven digits.
		Assert.Equal(99, game.yardsLeft, 0);
		game.yardsLeft = 90.5f;
		Do("wait 1");
		Assert.Equal("10", Text("LBL_YardsLeft"));
		Do("wait 6");
		Assert.Equal(100, game.score);
		Assert.Equal("0000100", Text("LBL_ScoreValue"));
	}
	
	[Fact]
	public void HoldingAPadMovesTheRunnerToItsLaneLettingGoFallsBackAndATapOffThePadsJumps() {
		StartRunning();
		Do("press 1 160 360", "wait 0.6");
		Assert.Equal(-16.5f, Runner.position.z, 3);
		// The newer press wins; releasing it falls back to the still-held left pad, and releasing
		// both returns the runner to the middle.
		Do("press 2 1120 360", "wait 0.6");
		Assert.Equal(16.5f, Runner.position.z, 3);
		Do("release 2 1120 360", "wait 0.6");
		Assert.Equal(-16.5f, Runner.position.z, 3);
		Do("release 1 160 360", "wait 0.6");
		Assert.Equal(0, Runner.position.z, 3);
		Do("tap 640 600", "wait 0.5");
		Assert.True(Runner.position.y > 4);
		Do("wait 0.6");
		Assert.Equal(0, Runner.position.y, 3);
	}
	
	[Fact]
	public void AWallInTheRunnersLaneCostsADownAndTheNextTapReplaysFromTheLast10YardMark() {
		RunningGameController game = StartRunning();
		Send(game, "Wall");
		Do("wait 9");
		Assert.Equal(3, game.downsLeft);
		Assert.True(Badge("Down_3"));
		Assert.False(Badge("Down_4"));
		Assert.True(Shown("BTN_StartRun"));
		float yards = game.yardsLeft;
		Do("tap 640 360");
		// The replay rounds the yards left up to the next multiple of 10, so 83.2 becomes 90, and
		// clears all obstacles.
		Assert.Equal(Mathf.Ceil(yards / 10) * 10, game.yardsLeft);
		Assert.True(game.yardsLeft > yards);
		Assert.Empty(game.obstacleList);
	}
	
	[Fact]
	public void AJumpInTimeClearsAWall() {
		RunningGameController game = StartRunning();
		Send(game, "Wall");
		// The jump comes once the wall reaches x -3; two seconds later the wall is past x 1 and no
		// down is lost.
		Until(() => game.obstacleList.Count > 0 && game.obstacleList[0].transform.position.x >= -3);
		Do("tap 640 600", "wait 2");
		Assert.Equal(4, game.downsLeft);
		Assert.True(game.obstacleList[0].transform.position.x > 1);
	}
	
	[Fact]
	public void ObstaclesKeepToTheirLanesAndLeaveAtTheDespawner() {
		RunningGameController game = StartRunning();
		Send(game, "Wall_LEFT");
		Do("wait 2");
		GameObject wall = game.obstacleList[0];
		// A side wall keeps its -16.5 lane, misses the runner in the middle and is destroyed
		// within 9 s.
		Assert.Equal(-16.5f, wall.transform.position.z);
		Do("wait 9");
		Assert.True(wall == null);
		Assert.Equal(4, game.downsLeft);
	}
	
	[Fact]
	public void AHoleDropsTheRunnerForADownAndWaterOnlySlidesIt() {
		RunningGameController game = StartRunning();
		Send(game, "Hole");
		Do("wait 2");
		Transform hole = game.obstacleList[0].transform;
		// Moving the hole to z 0 puts it in the runner's lane wherever it spawned.
		hole.position = new Vector3(hole.position.x, hole.position.y, 0);
		Do("wait 7.5");
		Assert.Equal(3, game.downsLeft);
		Assert.True(Runner.position.y < -10);
		Do("tap 640 360", "wait 3.2");
		Assert.Equal(3, game.downsLeft);
		Assert.Equal(0, Runner.position.y, 3);
		Send(game, "Water");
		Animation runner = GameObject.Find("Runner").animation;
		// Water plays falling_down, then run again after 1.1 s, and costs no down.
		Until(() => runner.IsPlaying("falling_down"));
		Assert.True(runner.IsPlaying("falling_down"));
		Do("wait 1.1");
		Assert.True(runner.IsPlaying("run"));
		Assert.True(game.characterIsRunning);
		Assert.Equal(3, game.downsLeft);
	}
	
	[Fact]
	public void KnockingAPlayerDownGivesAPowerupAndShowsItsVisualWhileHeld() {
		RunningGameController game = StartRunning();
		Send(game, "Player");
		Do("wait 2");
		Meet(game);
		Do("wait 6.5");
		Assert.Equal(400, game.score);
		// Exactly one of shield and boots is held, and only its visual shows.
		Assert.True(game.hasShield ^ game.hasGravBoots);
		Assert.True(Shown(game.hasShield ? "ShieldVisual" : "GravityBootsVisual"));
		Assert.False(Shown(game.hasShield ? "GravityBootsVisual" : "ShieldVisual"));
	}
	
	[Fact]
	public void AHeldPowerupScores100AndShieldOrBootsTurnTheNextHitInto500() {
		RunningGameController game = StartRunning();
		GameObject wall = game.obstacles.First(prefab => prefab.name == "Wall");
		GameObject hole = game.obstacles.First(prefab => prefab.name == "Hole");
		game.Powerup(0);
		game.Powerup(0);
		// Two type-0 grants bring 500; with the shield held, the wall scores 500 and spends it, so
		// the hole then costs a down.
		Assert.Equal(500, game.score);
		game.PlayerHit(wall);
		game.PlayerHit(hole);
		Do("wait 2");
		Assert.Equal(1000, game.score);
		Assert.False(game.hasShield);
		Assert.Equal(3, game.downsLeft);
		game.Powerup(1);
		game.PlayerHit(hole);
		// From 1000, granting boots and then taking the hole reach 1900 and spend the boots.
		Assert.Equal(1900, game.score);
		Assert.False(game.hasGravBoots);
	}
	
	[Fact]
	public void NearTheGoalTheBossThenTheEndzoneComeAndReachingItScoresATouchdown() {
		RunningGameController game = StartRunning();
		game.yardsLeft = 6;
		Do("wait 7.5");
		// From 6 yards the boss comes first for 300; the endzone then adds 1001 and sets the game
		// speed to 1.25.
		Assert.Equal(300, game.score);
		Assert.True(Shown("BossFireworks(Clone)"));
		Do("wait 5");
		Assert.Equal(1301, game.score);
		Assert.Equal(1.25f, game.gameSpeed);
		Assert.True(Shown("TouchdownFireworks(Clone)"));
		Assert.False(Shown("BTN_StartRun"));
		Do("wait 4");
		Assert.True(Shown("BTN_StartRun"));
	}
	
	[Fact]
	public void OutOfDownsOnePlayerSeesTheResultsAndTheRecordsAreSavedWithTheName() {
		Do("name 1 ann");
		RunningGameController game = StartRunning();
		game.downsLeft = 1;
		Send(game, "Wall");
		Do("wait 9");
		Assert.Equal(MainController.GameState.Menu, Main.cState);
		Assert.Equal("0 points", Text("LBL_RunningResultsSingle1"));
		Assert.Equal("Great job, ANN!", Text("LBL_RunningResultsSingle5"));
		Assert.Equal(Text("LBL_RunningResultsSingle2"), Text("LBL_RunningResultsSingle4"));
		Relaunch();
		Do("click BTN_HighScores");
		Assert.Equal("ANN", Text("LBL_RunningGameYardsPlayer"));
		// The yards record is saved with the name, but a 0-point round leaves the score record at
		// Top Dog.
		Assert.Equal("Top Dog", Text("LBL_RunningGameScorePlayer"));
	}
	
	[Fact]
	public void WithTwoPlayersTheSwapScreenGreetsPlayer2AndTheResultsNameTheWinner() {
		Do("name 1 ann", "name 2 bob");
		RunningGameController game = StartRunning();
		game.downsLeft = 1;
		game.yardsLeft = 90.5f;
		Send(game, "Wall");
		Do("wait 9");
		Assert.Equal("BOB, it's your turn!\nPress Start to begin!", Text("LBL_Intermission"));
		Do("click BTN_NextPlayer", "tap 640 360", "wait 0.1");
		Assert.Equal("0000000", Text("LBL_ScoreValue"));
		game.downsLeft = 1;
		game.yardsLeft = 89.5f;
		Do("wait 0.1");
		// Player 2 ends on 200 against player 1's 100, so only player 2's badge shows and the
		// score record goes to BOB.
		game.yardsLeft = 80;
		Do("wait 12.5");
		Assert.True(Shown("RunningResultsMulti"));
		Assert.Equal("ANN", Text("LBL_RunningResultsMulti1"));
		Assert.Equal("100", Text("LBL_RunningResultsMulti2"));
		Assert.Equal("200", Text("LBL_RunningResultsMultiPlayer2_2"));
		Assert.False(Badge("SPR_Player1Wins"));
		Assert.True(Badge("SPR_Player2Wins"));
		Assert.Equal("BOB", PlayerPrefs.GetString("RunningGameScorePlayer"));
	}
	
	[Fact]
	public void Player1sLastDownLostNearTheGoalLeavesPlayer2TheRandomObstacles() {
		Do("name 1 ann", "name 2 bob");
		RunningGameController game = StartRunning();
		game.downsLeft = 1;
		game.yardsLeft = 4.9f;
		Do("wait 0.1");
		game.PlayerHit(game.obstacles.First(prefab => prefab.name == "Wall"));
		// The 1.1 s wait lets the last down finish; the endzone due to player 1 near the goal must
		// not carry over, while random obstacles do come.
		Do("wait 1.1", "click BTN_NextPlayer", "tap 640 360", "wait 10");
		Assert.DoesNotContain(game.obstacleList, obstacle => obstacle.name == "Endzone(Clone)");
		Assert.NotEmpty(game.obstacleList);
	}
	
	[Fact]
	public void TiedPlayersBothGetTheBadgeAndSaveNoScoreRecord() {
		Do("name 1 ann", "name 2 bob");
		RunningGameController game = StartRunning();
		game.downsLeft = 1;
		Send(game, "Wall");
		Do("wait 9", "click BTN_NextPlayer", "tap 640 360", "wait 3.2");
		game.downsLeft = 1;
		Do("wait 9");
		Assert.True(Badge("SPR_Player1Wins"));
		Assert.True(Badge("SPR_Player2Wins"));
		// After a tie no score record is written, so reading it with a Top Dog default returns Top
		// Dog.
		Assert.Equal("Top Dog", PlayerPrefs.GetString("RunningGameScorePlayer", "Top Dog"));
	}
	
	[Fact]
	public void TheDownIconsShowTheDownsLeftAfterThisOne() {
		RunningGameController game = StartRunning();
		Send(game, "Wall");
		// Send still holds, so each replay meets another wall: with 2 downs left only Down_2
		// shows, and with 1 left none do.
		Do("wait 9", "tap 640 360", "wait 12");
		Assert.Equal(2, game.downsLeft);
		Assert.Equal(new[] { true, false, false }, new[] { Badge("Down_2"), Badge("Down_3"), Badge("Down_4") });
		Do("tap 640 360", "wait 12");
		Assert.Equal(1, game.downsLeft);
		Assert.Equal(new[] { false, false, false }, new[] { Badge("Down_2"), Badge("Down_3"), Badge("Down_4") });
	}
}
