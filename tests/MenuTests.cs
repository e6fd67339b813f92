/*
 * Drives the app through Play's text commands (clicks, taps, presses, waits, player names and
 * marker events) and checks the menu side of the game: camera focus, player naming, starting and
 * leaving a level, pausing, tutorials, options, pages, widgets and the turn clock. Each test gets
 * the fresh scene, seeded Random and empty PlayerPrefs file that Play's constructor sets up, so a
 * fixed sequence of waits reaches the same state on every run. Results are read from
 * MainController, the game controllers, label text and Shown, which only asks whether
 * GameObject.Find locates an object of that name.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1 to 5 and 17 to 25: the menu, names, options, pages and the helpers around the games.</summary>
public class MenuTests : Play {
	
	[Fact]
	public void StartsInTheMenuAndTriggersAFocusEvery2SecondsWhileNoMarkerIsTracked() {
		Assert.Equal(MainController.GameState.Menu, Main.cState);
		Assert.True(Shown("MainMenu"));
		int before = CameraDevice.Instance.focusTriggers;
		// The waits bracket the focus timer: no trigger by 0.9 s, one by 1.1 s and a second by 3.1
		// s, so it fires about 1 s after start and then every 2 s.
		Do("wait 0.9");
		Assert.Equal(before, CameraDevice.Instance.focusTriggers);
		Do("wait 0.2");
		Assert.Equal(before + 1, CameraDevice.Instance.focusTriggers);
		Do("wait 2");
		Assert.Equal(before + 2, CameraDevice.Instance.focusTriggers);
		// Once a marker is tracked the count must hold for another 4 s, long enough for two more
		// triggers if the timer still ran.
		Do("marker found", "wait 4");
		Assert.Equal(before + 2, CameraDevice.Instance.focusTriggers);
	}
	
	[Fact]
	public void NamingAPlayerStoresTheNameUpperCasedCountsItAndHidesItsPrompt() {
		Do("click BTN_Players", "wait 0.6", "name 1 ann", "wait 0.1");
		Assert.Equal("ANN", Main.player1Name);
		Assert.Equal(1, Main.numPlayers);
		Assert.False(Shown("LBL_AddPlayer1"));
		Assert.True(Shown("LBL_AddPlayer2"));
	}
	
	[Fact]
	public void EmptyOrDefaultNamesResetTheSlotAndTheSameNameInLowerCaseCountsOnce() {
		// Naming slot 1 twice with the same name still counts one player, so the count follows
		// filled slots, not naming events.
		Do("name 1 ann", "name 1 ann", "name 2 bob");
		Assert.Equal(2, Main.numPlayers);
		// "Player 1" matches the slot's default and an empty name clears slot 2, so both slots
		// fall back to their defaults and the count drops from 2 to 0.
		Do("name 1 Player 1", "name 2");
		Assert.Equal("Player 1", Main.player1Name);
		Assert.Equal("Player 2", Main.player2NameLabel.text);
		Assert.Equal(0, Main.numPlayers);
		Do("name 2", "name 1");
		Assert.Equal(0, Main.numPlayers);
	}
	
	[Fact]
	public void StartingAGameCreatesTheLevelShowsItsHudAndWaitsForTheMarker() {
		Do("click BTN_PassingGame", "click BTN_PlayPassing", "wait 0.1");
		Assert.True(PassingGameController.instance != null);
		Assert.Equal("Score: 0", Text("LBL_ScoreValue"));
		// A new level starts paused until the marker is found.
		Assert.Equal(MainController.GameState.Pause, Main.cState);
		Do("marker found");
		Assert.Equal(MainController.GameState.Play, Main.cState);
		Do("click BTN_QuitPassing", "wait 0.1");
		Assert.Equal(MainController.GameState.Menu, Main.cState);
		Assert.True(Main.currentGameLevel == null);
		Assert.False(Shown("PassingHUD"));
	}
	
	[Fact]
	public void LosingTheMarkerInAGamePausesPlayAndShowsTheChosenHint() {
		// In the menu a lost marker shows no pause screen; pausing applies only inside a game.
		Do("marker lost");
		Assert.False(Shown("PauseScreen"));
		RunningGameController game = StartRunning();
		Do("marker lost", "wait 0.5");
		// After the 0.5 s settle, yardsLeft must hold still for a full second, proving the paused
		// round does not advance.
		float yards = game.yardsLeft;
		Do("wait 1");
		Assert.Equal(yards, game.yardsLeft);
		Assert.Equal(MainController.GameState.Pause, Main.cState);
		Assert.True(Shown("SPR_WithDollarBill"));
		Assert.False(Shown("SPR_NoDollarBill"));
		Assert.True(Shown("LBL_HintPuzzle"));
		Assert.False(Shown("LBL_HintDemoSheet"));
		Do("click BTN_HintDemoSheet");
		Assert.True(Shown("LBL_HintDemoSheet"));
		Assert.False(Shown("LBL_HintPuzzle"));
		Do("marker found");
		Assert.False(Shown("PauseScreen"));
		Assert.Equal(MainController.GameState.Play, Main.cState);
	}
	
	[Fact]
	public void TheTutorialPlaysItsDemoAndDontShowAgainShowsTheShortPageNextTime() {
		Do("click BTN_RunningGame", "click BTN_TutorialRunning", "wait 0.1");
		Assert.True(Shown("Demo_Steer"));
		Assert.False(Shown("Demo_Jump"));
		// The demo runs on a timer: the steer clip shows first, the jump clip replaces it by 1.5 s
		// and a burst clone appears by 3.8 s.
		Do("wait 1.5");
		Assert.True(Shown("Demo_Jump"));
		Assert.False(Shown("Demo_Steer"));
		Do("wait 2.3");
		Assert.True(Shown("DemoBurst(Clone)"));
		// The don't-show-again box is saved, so after quitting and reopening, the tutorial button
		// leads to the short page instead of the full one.
		Do("click CHK_DontShowRunningTutorial", "click BTN_RunningTutorialPlay", "wait 0.6");
		Assert.False(Shown("RunningTutorial"));
		Assert.Equal(MainController.GameState.Pause, Main.cState);
		Do("click BTN_QuitRunning", "click BTN_RunningResultsSingleOK", "click BTN_RunningGame", "click BTN_TutorialRunning", "wait 0.1");
		Assert.True(Shown("RunningTutorialShort"));
		Assert.False(Shown("RunningTutorial"));
	}
	
	[Fact]
	public void TheRockstarTutorialHitsItsThreeTargetsAndLightsTheFire() {
		Do("click BTN_PassingGame", "click BTN_TutorialPassing", "wait 1.1");
		Assert.True(GameObject.Find("TutorialTarget1").animation.IsPlaying("HUD_TargetGetsHit"));
		Assert.False(Shown("TutorialFire"));
		Do("wait 1");
		Assert.True(Shown("TutorialFire"));
		Do("wait 4");
		Assert.False(Shown("TutorialFire"));
	}
	
	[Fact]
	public void OptionsTakeEffectAreSavedAtOnceAndAreReadAtTheNextStart() {
		Do("click BTN_Options", "click CHK_DisableMusic", "click CHK_ButtonsToCorner");
		Assert.False(Main.audio.isPlaying);
		// Relaunch starts over on the same PlayerPrefs file, so the silent music and the ticked
		// box show the options were saved as soon as they were clicked.
		Relaunch();
		Assert.False(Main.audio.isPlaying);
		Do("click BTN_Options");
		Assert.True(GameObject.Find("CHK_DisableMusic").GetComponent<UICheckbox>().isChecked);
		Do("click CHK_DisableMusic", "click BTN_OptionsBack");
		Assert.True(Main.audio.isPlaying);
		StartRunning();
		// With buttons moved to the corner, a press at (160, 160) reaches the left pad and puts
		// the runner in the -16.5 lane.
		Do("press 1 160 160", "wait 0.6");
		Assert.Equal(-16.5f, GameObject.Find("Runner").transform.position.z, 3);
	}
	
	[Fact]
	public void ReticleFireThrowsAlongTheCameraAimWithTheReticleShown() {
		Do("click BTN_Options", "click CHK_ReticleFire", "click BTN_OptionsBack");
		Do("click BTN_PassingGame", "click BTN_PlayPassing", "marker found", "wait 0.1");
		Assert.True(Shown("SPR_Reticle"));
		// A tap at the far right, (1200, 700), does not steer the ball: it flies with zero z
		// velocity and negative x, along the camera's aim.
		Do("tap 1200 700");
		Vector3 flight = GameObject.Find("PassingFootball(Clone)").rigidbody.velocity;
		Assert.Equal(0, flight.z, 3);
		Assert.True(flight.x < 0);
		Do("wait 2");
		Vector3 start = Camera.main.WorldToScreenPoint(GameObject.Find("StartingTarget").transform.position);
		Do("look " + start.x.ToString("F0") + " " + start.y.ToString("F0"), "tap 1200 700", "wait 1.2");
		Assert.Equal(100, PassingGameController.instance.score);
	}
	
	[Fact]
	public void TheHighScorePageShowsTopDogBeforeAnyRecordThenEachSavedOne() {
		Do("click BTN_HighScores");
		Assert.Equal("0", Text("LBL_RunningGameScore"));
		Assert.Equal("Top Dog", Text("LBL_PassingGameTimePlayer"));
		Assert.Equal("0:00", Text("LBL_PassingGameTime"));
		PlayerPrefs.SetFloat("RunningGameYards", 12.34f);
		PlayerPrefs.SetString("RunningGameYardsPlayer", "ANN");
		PlayerPrefs.SetFloat("PassingGameTime", 125);
		PlayerPrefs.SetInt("PassingGameScore", 12345);
		Do("click BTN_HighScoresBack", "click BTN_HighScores");
		// Formatting is shown by the values: 12.34 yards to one decimal as 12.3, 125 seconds as
		// 2:05 and 12345 points as 12,345.
		Assert.Equal("12.3", Text("LBL_RunningGameYards"));
		Assert.Equal("ANN", Text("LBL_RunningGameYardsPlayer"));
		Assert.Equal("2:05", Text("LBL_PassingGameTime"));
		Assert.Equal("12,345", Text("LBL_PassingGameScore"));
	}
	
	[Fact]
	public void MenuButtonsSwitchPagesAtOnceOrAfterTheirDelayInEitherOrder() {
		Do("click BTN_Options");
		Assert.True(Shown("OptionsPage"));
		Assert.False(Shown("MainMenu"));
		// Options swaps pages at once; Home hides the high-score page and its trophy at once, but
		// the main menu only comes back after a delay.
		Do("click BTN_OptionsBack", "click BTN_HighScores");
		Assert.True(Shown("SPR_Trophy"));
		Do("click BTN_Home");
		Assert.False(Shown("HighScorePage"));
		Assert.False(Shown("SPR_Trophy"));
		Assert.False(Shown("MainMenu"));
		// The players page then shows at once while the main menu stays up 0.6 s more, so both are
		// visible in between.
		Do("wait 0.6", "click BTN_Players");
		Assert.True(Shown("PlayersPage"));
		Assert.True(Shown("MainMenu"));
		Do("wait 0.6");
		Assert.False(Shown("MainMenu"));
	}
	
	[Fact]
	public void ATapOnThe3DButtonSwitchesItsListsAndOneRandomBackgroundShows() {
		// Exactly one of the three backgrounds is enabled, picked by the seeded Random.
		Assert.Single(new[] { "BG_1", "BG_2", "BG_3" }, name => GameObject.Find(name).GetComponent<UISprite>().enabled);
		Do("tap 640 110", "wait 0.1");
		Assert.True(Shown("SPR_FieldNight"));
		Assert.False(Shown("SPR_FieldDay"));
	}
	
	[Fact]
	public void TheWebLinkOpensItsPageInTheWebView() {
		// The web view reports its page on standard output, so Console.Out is captured and
		// restored in finally even if the click fails.
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try {
			Do("click BTN_Website");
		} finally {
			Console.SetOut(console);
		}
		Assert.Contains("web view: http://www.example.com/", output.ToString());
	}
	
	[Fact]
	public void ObjectsTiedToAGameGoWhenItsLevelGoes() {
		StartRunning().yardsLeft = 90.5f;
		Do("wait 1");
		Assert.True(Shown("YardsSign(Clone)"));
		Do("click BTN_QuitRunning", "wait 0.1");
		Assert.False(Shown("YardsSign(Clone)"));
	}
	
	[Fact]
	public void WidgetsTakePlaceAndSizeFromTheScreenAndBillboardsTurn() {
		Do("wait 0.1");
		Assert.Equal(288, GameObject.Find("LBL_Title").transform.localPosition.y, 3);
		Assert.Equal(600, GameObject.Find("SPR_TitleBar").transform.localScale.x, 3);
		// Screen.width is reset in finally so a failed assertion cannot leave a 1600-wide screen
		// for the tests after it.
		Screen.width = 1600;
		try {
			Do("wait 0.1");
			// At 1280 wide the bar is scaled to 600 and at 1600 wide to 760; with height-by-width
			// scaling, the same 760 goes to z instead.
			Assert.Equal(760, GameObject.Find("SPR_TitleBar").transform.localScale.x, 3);
			ResizeByScreen bar = GameObject.Find("SPR_TitleBar").GetComponent<ResizeByScreen>();
			bar.scaleWidth = false;
			bar.scaleHeightByWidth = true;
			Do("wait 0.1");
			Assert.Equal(760, bar.transform.localScale.z, 3);
		} finally {
			Screen.width = 1280;
		}
		StartRunning().yardsLeft = 90.5f;
		Do("wait 1");
		Transform left = GameObject.Find("LBL_YardsLeft").transform;
		// A dot product above 0.999 means the label faces the camera to within about 2.6 degrees.
		Assert.True(Vector3.Dot(left.forward, (Camera.main.transform.position - left.position).normalized) > 0.999f);
		Assert.Equal(90, GameObject.Find("LBL_YardsRight").transform.rotation.eulerAngles.y, 3);
	}
	
	[Fact]
	public void ATrailFollowsADragAndTheJoystickKnobMovesWithinFiftyAndSpringsBack() {
		Do("press 0 300 300", "move 0 400 400");
		Assert.Equal(-240, GameObject.Find("FingerTrail").transform.position.x, 3);
		// Pointer 0 drags 80 pixels right from (100, 100), but the knob stops at local x 50 with
		// direction 1; released, it springs back to 0.
		Do("release 0 400 400", "click BTN_Options", "press 0 100 100", "move 0 110 100", "move 0 180 100", "wait 0.1");
		HorizontalJoystick stick = GameObject.Find("Joystick").GetComponent<HorizontalJoystick>();
		Assert.Equal(50, stick.joystick.localPosition.x);
		Assert.Equal(1, stick.GetDirection());
		Do("release 0 180 100", "wait 0.3");
		Assert.Equal(0, stick.joystick.localPosition.x);
		Assert.Equal(0, stick.GetDirection());
	}
	
	[Fact]
	public void MenuPlayersAppearAtChangingPointsAndLooksAndASwappedFieldTextureScalesItsScrolling() {
		System.Func<Transform[]> players = () => UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.name.StartsWith("MenuPlayer")).ToArray();
		Do("wait 8.7");
		Transform[] crowd = players();
		Assert.Equal(2, crowd.Length);
		Assert.NotEqual(crowd[0].position, crowd[1].position);
		Assert.NotEqual(crowd[0].name, crowd[1].name);
		Do("wait 60");
		crowd = players();
		// After another minute four distinct positions but only three distinct names are seen, so
		// looks repeat while spawn points differ.
		Assert.Equal(4, crowd.Select(player => player.position).Distinct().Count());
		Assert.Equal(3, crowd.Select(player => player.name).Distinct().Count());
		StartRunning();
		ScrollTexture scroll = GameObject.Find("Treadmill").GetComponent<ScrollTexture>();
		Texture night = new Texture();
		scroll.SwapTexture(night, 6);
		Assert.Same(night, scroll.renderer.material.GetTexture("_MainTex"));
		Assert.Equal(Vector2.zero, scroll.renderer.material.mainTextureOffset);
		Assert.Equal(0.02f, scroll.scrollDirection.x, 5);
	}
	
	[Fact]
	public void TheTurnClockRunsDownInPlayOnlyThenMovesToTheNextState() {
		MultiplayerController clock = Main.GetComponent<MultiplayerController>();
		// The turn clock does not run while paused: 40 s without a marker leave player 1's turn
		// going.
		Do("click BTN_RunningGame", "click BTN_PlayRunning", "wait 40");
		Assert.Equal(MultiplayerController.MultiplayerState.Player1Turn, clock.mState);
		// Once the marker is tracked, 30.1 s end the turn, 30.1 s more end the intermission, and
		// PreRound2 then holds for 60 s.
		Do("marker found", "wait 30.1");
		Assert.Equal(MultiplayerController.MultiplayerState.Intermission, clock.mState);
		Do("wait 30.1");
		Assert.Equal(MultiplayerController.MultiplayerState.PreRound2, clock.mState);
		Do("wait 60");
		Assert.Equal(MultiplayerController.MultiplayerState.PreRound2, clock.mState);
	}
}
