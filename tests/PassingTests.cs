/*
 * Plays the passing game through helpers that start a tracked round, tap an object's screen point
 * and wait out the ball's flight, then checks scoring, target turnover, the streak multiplier,
 * powerups, running players, the clock's dials and voice, and two-player turns. StartPassing fails
 * the test if setup logs any error, and HitStartingTarget starts the clock that later assertions
 * measure against.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 12 to 16: the passing game, and the rules of streaks, ammo, the clock and turns.</summary>
public class PassingTests : Play {
	
	/// <summary>A passing game with the marker tracked and the starting target risen.</summary>
	static PassingGameController StartPassing() {
		// Errors returns what the steps wrote to standard error, so setup fails if any of them
		// logs one; the last second lets the starting target rise.
		Assert.Equal("", Errors("click BTN_PassingGame", "click BTN_PlayPassing", "marker found", "wait 1"));
		return PassingGameController.instance;
	}
	
	/// <summary>Taps where the object shows, holding a target or player still, and waits for the ball.</summary>
	static void Throw(GameObject aim) {
		PassingGameTarget target = aim.GetComponent<PassingGameTarget>();
		if(target != null) {
			// Freezing the object keeps it where its screen point is read, so a ball thrown at
			// that point still meets it; the 1.2 s wait covers the flight.
			target.isMoving = false;
		}
		if(aim.GetComponent<PassingPlayer>() != null) {
			aim.GetComponent<PassingPlayer>().runSpeed = 0;
		}
		Tap(aim);
		Do("wait 1.2");
	}
	
	/// <summary>Taps where the object shows on the screen.</summary>
	static void Tap(GameObject aim) {
		Vector3 at = Camera.main.WorldToScreenPoint(aim.transform.position);
		Do("tap " + at.x.ToString("F0") + " " + at.y.ToString("F0"));
	}
	
	/// <summary>A risen target of the list, not a penalty, with more than a second left; waits for one.</summary>
	static GameObject Target(PassingGameController game) {
		// Risen means above y 4.9, and a resetTime over 1 keeps it from sinking at once; if
		// Until's 300 frames pass without one, null comes back.
		System.Func<GameObject> fresh = () => game.targetList.FirstOrDefault(target => target.name.StartsWith("Target") && target.transform.position.y > 4.9f && target.GetComponent<PassingGameTarget>().resetTime > 1);
		Until(() => fresh() != null);
		return fresh();
	}
	
	static void HitStartingTarget() {
		Throw(GameObject.Find("StartingTarget"));
		Do("wait 0.5");
	}
	
	[Fact]
	public void HittingTheStartingTargetStartsTheClockAndATappedTargetScoresSinksAndIsReplaced() {
		PassingGameController game = StartPassing();
		Do("wait 1");
		Assert.Equal(60, game.timeLeft);
		Throw(GameObject.Find("StartingTarget"));
		Assert.Equal(100, game.score);
		Assert.Equal(3, game.targetList.Count);
		Assert.True(game.timeLeft < 60);
		Do("wait 0.5");
		GameObject target = Target(game);
		Throw(target);
		Assert.Equal(200, game.score);
		Assert.Equal("100", Text("LBL_Notification"));
		Transform notification = GameObject.Find("PassingNotification(Clone)").transform;
		// The floating notification is pitched toward the camera, matching LookRotation's x angle
		// to within one degree.
		Assert.Equal(Quaternion.LookRotation(Camera.main.transform.position - notification.position).eulerAngles.x, notification.eulerAngles.x, 1);
		Do("tap 640 700");
		Assert.False(Shown("PassingFootball(Clone)"));
		Do("wait 0.2");
		// The hit target leaves the list and sinks below y 5, while replacements keep three or
		// more up.
		Assert.DoesNotContain(target, game.targetList);
		Assert.True(game.targetList.Count >= 3);
		Assert.True(target.transform.position.y < 5);
		Assert.Equal("Score: 200", Text("LBL_ScoreValue"));
	}
	
	[Fact]
	public void TargetsNotHitInTimeSinkAndAreReplacedAndMovingOnesTurnBackAtTheWalls() {
		PassingGameController game = StartPassing();
		HitStartingTarget();
		GameObject first = game.targetList[0];
		Do("wait 2");
		Assert.DoesNotContain(first, game.targetList);
		Assert.Equal(3, game.targetList.Count);
		PassingGameTarget mover = game.targetList[0].GetComponent<PassingGameTarget>();
		mover.isMoving = true;
		mover.resetTime = 100;
		float lastZ = mover.transform.position.z, lastStep = 0;
		int turns = 0;
		// Over 240 frames of about 0.0333 s, the target stays within z -33 to 33, and any sign
		// change between successive steps counts as a turn at a wall.
		for(int frame = 0; frame < 240; frame++) {
			Do("wait 0.0333");
			float step = mover.transform.position.z - lastZ;
			turns += step * lastStep < 0 ? 1 : 0;
			lastStep = step;
			lastZ = mover.transform.position.z;
			Assert.InRange(lastZ, -33, 33);
		}
		Assert.True(turns > 0);
	}
	
	[Fact]
	public void ThreeHitsInARowSetTheMultiplierTo8AndSwitchTheMusicUntilABallLandsOnTheGrass() {
		PassingGameController game = StartPassing();
		HitStartingTarget();
		Material meter = GameObject.Find("FillMeter").renderer.material;
		Do("wait 2");
		float cutoff = meter.GetFloat("_Cutoff");
		// The meter's cutoff is 1 minus the percentage over 100, so 40 percent gives 0.6; a second
		// later the cutoff is higher, so the meter drains without hits.
		Assert.Equal(1 - game.rockstarPercentage / 100, cutoff, 3);
		Do("wait 1");
		Assert.True(meter.GetFloat("_Cutoff") > cutoff);
		Throw(Target(game));
		Assert.Equal(1, game.scoreMultiplier);
		Throw(Target(game));
		// After the starting hit and one target give 200, the third hit in a row sets the
		// multiplier to 8 and adds 800, 100 times 8, for 1000.
		Assert.Equal(8, game.scoreMultiplier);
		Assert.Equal(1000, game.score);
		Assert.False(Main.audio.isPlaying);
		Assert.True(game.rockstarMusicAudio.isPlaying);
		// A tap at (640, 80) lands on the grass, which ends the streak and swaps the rockstar
		// music back to the main music.
		Do("tap 640 80", "wait 0.5");
		Assert.Equal(1, game.scoreMultiplier);
		Assert.True(Main.audio.isPlaying);
		Assert.False(game.rockstarMusicAudio.isPlaying);
	}
	
	[Fact]
	public void APenaltyTargetEndsTheStreakAndCosts5Seconds() {
		PassingGameController game = StartPassing();
		HitStartingTarget();
		game.SpawnTarget();
		while(!game.targetList.Last().name.StartsWith("Penalty")) {
			game.SpawnTarget();
		}
		Do("wait 0.5");
		// The start time is read so that the clock's own running can be subtracted: 50 s before,
		// 1.7 s elapsed and 43.3 s left leave 5 s for the penalty.
		float time = game.timeLeft, start = Time.time;
		Throw(game.targetList.Last());
		Do("wait 0.5");
		Assert.Equal(5, time - game.timeLeft - (Time.time - start), 2);
		Assert.Equal(100, game.score);
		Assert.True(GameObject.Find("Target1").animation.IsPlaying("HUD_TargetBackDown"));
	}
	
	[Fact]
	public void APowerupComesEvery5SecondsOnFreeGroundAndABallIntoItScoresAndGivesItsPower() {
		PassingGameController game = StartPassing();
		HitStartingTarget();
		Do("wait 4.4");
		Powerup powerup = (Powerup)Object.FindObjectOfType(typeof(Powerup));
		Assert.True(powerup != null);
		// The powerup floats at y 3; hitting it adds 500 to the starting 100 and, under the seeded
		// Random, gives 10 laser shots.
		Assert.Equal(3, powerup.transform.position.y, 3);
		Throw(powerup.gameObject);
		Assert.Equal(600, game.score);
		Assert.Equal(Powerup.PowerupType.LaserAmmo, powerup.powerupType);
		Assert.Equal(10, game.lasersLeft);
		Assert.Equal("LaserAmmo", game.ammoChanger.renderer.material.GetTexture("_MainTex").name);
		Do("wait 5");
		Powerup next = (Powerup)Object.FindObjectOfType(typeof(Powerup));
		Do("wait 5.1");
		Assert.True(next == null);
	}
	
	[Fact]
	public void ALaserHitsTheTappedTargetAtOnceAndABlastHitsEveryTarget() {
		PassingGameController game = StartPassing();
		HitStartingTarget();
		game.GetPowerup(Powerup.PowerupType.LaserAmmo);
		// Tap rather than Throw: a laser scores at once with no flight to wait for, and uses one
		// of the 10 shots.
		Tap(Target(game));
		Assert.Equal(200, game.score);
		Assert.Equal(9, game.lasersLeft);
		// Emptying the lasers lets the exploding ammo take over; one blast replaces every listed
		// target and leaves 4 blasts.
		game.lasersLeft = 0;
		game.GetPowerup(Powerup.PowerupType.ExplodingAmmo);
		Do("wait 0.6");
		GameObject[] targets = game.targetList.ToArray();
		Do("tap 640 80", "wait 1.2");
		Assert.Empty(targets.Intersect(game.targetList));
		Assert.Equal(4, game.explodingBallsLeft);
	}
	
	[Fact]
	public void Every10SecondsAPlayerRunsOnFromASideAndABallThatReachesItScores() {
		PassingGameController game = StartPassing();
		HitStartingTarget();
		Do("wait 9.5");
		PassingPlayer player = (PassingPlayer)Object.FindObjectOfType(typeof(PassingPlayer));
		Assert.Contains(player.gameObject, game.targetList);
		// A position and forward z of opposite signs mean the player runs from its side toward the
		// middle.
		Assert.True(player.transform.position.z * player.transform.forward.z < 0);
		float score = game.score;
		Throw(player.gameObject);
		Assert.Equal(score + 200, game.score);
		Assert.DoesNotContain(player.gameObject, game.targetList);
		Do("wait 0.2");
		// The caught player leaves the list at once and is destroyed within 0.2 s.
		Assert.True(player == null);
		Transform ball = GameObject.Find("PassingFootball(Clone)").transform;
		Do("wait 20");
		Assert.True(ball.position.y > -2);
	}
	
	[Fact]
	public void ALaserOrABlastThatReachesARunningPlayerScoresItToo() {
		PassingGameController game = StartPassing();
		HitStartingTarget();
		Do("wait 9.5");
		PassingPlayer player = (PassingPlayer)Object.FindObjectOfType(typeof(PassingPlayer));
		game.GetPowerup(Powerup.PowerupType.ExplodingAmmo);
		float score = game.score;
		Do("tap 640 80", "wait 0.5");
		// The blast may also hit targets, so only a gain of at least the player's 200 is checked.
		Assert.True(game.score >= score + 200);
		Assert.DoesNotContain(player.gameObject, game.targetList);
	}
	
	[Fact]
	public void TheDialsAndVoiceFollowTheClockAndAtZeroOnePlayerSeesTheResults() {
		Do("name 1 ann");
		PassingGameController game = StartPassing();
		HitStartingTarget();
		Material dial = game.timerObjectCutoff.material;
		Do("wait 15");
		// The cutoff is 1 minus the time left over 60, so 45 s left gives 0.25; the colour goes
		// from green to yellow to red as time runs out.
		Assert.Equal(1 - game.timeLeft / 60, dial.GetFloat("_Cutoff"), 2);
		Assert.Equal(Color.green, dial.GetColor("_Color"));
		Do("wait 20");
		Assert.Equal(Color.yellow, dial.GetColor("_Color"));
		Do("wait 15");
		Assert.Equal(Color.red, dial.GetColor("_Color"));
		Assert.Equal("Voice10", LastSound);
		Do("wait 10");
		Assert.Equal("Voice0", LastSound);
		Assert.Equal(MainController.GameState.Menu, Main.cState);
		Assert.Equal("ANN", Text("LBL_PassingResultsSingle1"));
		Assert.Equal("100 points", Text("LBL_PassingResultsSingle2"));
		// One throw and one hit give 100.00%, and the full minute shows as 1:00.
		Assert.Equal("100.00%", Text("LBL_PassingResultsSingle3"));
		Assert.Equal("1:00", Text("LBL_PassingResultsSingle4"));
		Relaunch();
		Do("click BTN_HighScores");
		Assert.Equal("100", Text("LBL_PassingGameScore"));
		Assert.Equal("ANN", Text("LBL_PassingGameScorePlayer"));
		Assert.Equal("1:00", Text("LBL_PassingGameTime"));
	}
	
	[Fact]
	public void WithTwoPlayersPlayer2Gets60SecondsAndTheResultsNameTheWinner() {
		Do("name 1 ann", "name 2 bob");
		PassingGameController game = StartPassing();
		HitStartingTarget();
		Do("wait 60");
		Assert.Equal("BOB, it's your turn!\nPress Start to begin!", Text("LBL_Intermission"));
		// Waiting on the intermission screen must log nothing containing the word error.
		Assert.DoesNotContain("error", Errors("wait 5"));
		Do("click BTN_NextPlayer", "wait 0.1");
		Assert.Equal(0, game.score);
		Assert.True(game.timeLeft > 59.8f);
		Do("wait 60");
		Assert.Equal("100", Text("LBL_PassingResultsMulti2"));
		Assert.Equal("0", Text("LBL_PassingResultsMultiPlayer2_2"));
		Assert.Equal("0", Text("LBL_PassingResultsMultiPlayer2_3"));
		Assert.True(GameObject.Find("SPR_Player1Wins").GetComponent<UISprite>().enabled);
		Assert.False(GameObject.Find("SPR_Player2Wins").GetComponent<UISprite>().enabled);
		Assert.Equal("ANN", PlayerPrefs.GetString("PassingGameScorePlayer"));
	}
	
	[Fact]
	public void TheScoreCountsUpInStepsSizedToTheGapAndTheMeterIsPushedBackIntoItsBand() {
		PassingGameController game = StartPassing();
		HitStartingTarget();
		game.GetPoints(2500);
		Do("wait 0.0333");
		// The label climbs toward the new total in per-frame steps: 1,001 on the first frame from
		// 100, then 1,102 over the next two, so the steps shrink as the gap closes.
		Assert.Equal("Score: 1,101", Text("LBL_ScoreValue"));
		Do("wait 0.0333", "wait 0.0333");
		Assert.Equal("Score: 2,203", Text("LBL_ScoreValue"));
		game.rockstarPercentage = 104;
		Do("wait 0.0333");
		// An out-of-band percentage is pushed back by 5 per frame, on top of the drain of 5/30 per
		// 1/30 s frame: 104 becomes about 98.83 and 0 about 4.83.
		Assert.Equal(104 - 5 - 5f / 30, game.rockstarPercentage, 3);
		game.rockstarPercentage = 0;
		Do("wait 0.0333");
		Assert.Equal(5 - 5f / 30, game.rockstarPercentage, 3);
	}
	
	[Fact]
	public void TimeOverAMinuteShowsOnTheExtraDialAndConsecutiveTargetsTakeOtherRows() {
		PassingGameController game = StartPassing();
		HitStartingTarget();
		game.ChangeTime(15);
		Do("wait 0.0333");
		// With 15 s added the time passes 60, so the main dial sits near full at 0.99 and the
		// extra dial shows the overflow: 75 s left gives 1 - 0.25 = 0.75.
		Assert.Equal(0.99f, game.timerObjectCutoff.material.GetFloat("_Cutoff"), 3);
		Assert.Equal(1 - (game.timeLeft / 60 - 1), game.extraTimerObjectCutoff.material.GetFloat("_Cutoff"), 2);
		for(int i = 0; i < 20; i++) {
			game.SpawnTarget();
		}
		float[] rows = game.targetList.Skip(game.targetList.Count - 20).Select(target => target.transform.position.x).ToArray();
		for(int i = 1; i < rows.Length; i++) {
			Assert.NotEqual(rows[i - 1], rows[i]);
		}
	}
}
