/*
 * Builds the whole game scene in one pass, as a loaded Unity scene would. Build clears the
 * engine's scene, then creates the AR camera, the marker, the UI camera and root, and the Main
 * object with its controller, before the UI pages, HUDs, tutorials, pause, swap and results
 * screens, all between Engine.BeginLoad and Engine.EndLoad. The static fields main, uiRoot, menu
 * and uiCamera are set early and read by the later helpers, so the order in Build matters. Button
 * and Checkbox need main, Page needs uiRoot, and Results needs menu, which only Menus sets. The
 * two game levels and their parts are built once and handed to Engine.Prefab as templates instead
 * of staying live.
 */
using UnityEngine;

/// <summary>
/// Builds the scene that the game's scripts expect, as a Unity scene and its prefabs would: every
/// script on an object or a prefab, wired by its fields, names, tags and layers, with blank
/// placeholders for art and sound. The game world lies about the origin, seen by the AR camera
/// from behind the runner; the UI lies far above it, one unit a pixel before the UI camera.
/// </summary>
public static class Scene {
	
	/// <summary>
	/// Shared by the builders. main is the target of every button message and checkbox event,
	/// uiRoot parents every page, and menu is where back and OK buttons return. menu is null until
	/// Menus runs.
	/// </summary>
	static GameObject main, uiRoot, menu;
	/// <summary>
	/// The orthographic UI camera, handed to the finger trail, the joystick and the running HUD's
	/// anchors.
	/// </summary>
	static Camera uiCamera;
	
	public static void Build() {
		Engine.NewScene();
		Engine.BeginLoad();
		
		// At (60, 35, 0) with a 30 degree pitch and a yaw of 270 it looks along -x and down. The
		// origin lies at atan(35 / 60) ≈ 30.3 degrees below it, so the runner sits near the centre
		// of the view. The MainCamera tag makes this Camera.main, which Host's look, Show and aim
		// use.
		GameObject arCamera = Obj("ARCamera", null, new Vector3(60, 35, 0));
		arCamera.tag = "MainCamera";
		arCamera.transform.rotation = Quaternion.Euler(30, 270, 0);
		arCamera.AddComponent<Camera>();
		// A bare object; Host's marker command finds it by this name and passes it to TrackerFound
		// or TrackerLost.
		Obj("Marker");
		
		// Orthographic size 360 gives a view 720 units tall, matching the UIRoot activeHeight of
		// 720. Its rays run along +z at heights of 9640 to 10360, far above every collider in the
		// game world, so a tap raycast from this camera can only hit UI boxes.
		GameObject uiCameraObject = Obj("Camera", null, new Vector3(0, 10000, -100));
		uiCamera = uiCameraObject.AddComponent<Camera>();
		uiCamera.orthographic = true;
		uiCamera.orthographicSize = 360;
		uiRoot = Obj("UI Root", null, new Vector3(0, 10000, 0));
		uiRoot.AddComponent<UIRoot>().activeHeight = 720;
		
		main = Obj("Main");
		MainController controller = main.AddComponent<MainController>();
		// The music clip is blank, and it starts playing as soon as the scene is built, before any
		// option is applied.
		main.AddComponent<AudioSource>().clip = Sound("Music");
		main.audio.Play();
		main.AddComponent<Options>();
		main.AddComponent<MultiplayerController>();
		// Both levels are stored on the controller only as prefabs; nothing of either game is live
		// after Build.
		controller.runningGamePrefab = RunningGame();
		controller.passingGamePrefab = PassingGame();
		
		// Menus must come before Screens, because Results wires its OK button to show menu.
		Menus(controller);
		Huds(controller);
		Tutorials(controller);
		Screens(controller);
		
		Engine.EndLoad();
	}
	
	#region Helpers
	
	/// <summary>
	/// The parent is set before localPosition, so at is relative to the parent; with no parent it
	/// is a world position, and it defaults to the origin.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, Vector3 at = default(Vector3)) {
		GameObject go = new GameObject(name);
		if(parent != null) {
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = at;
		return go;
	}
	
	/// <summary>A box collider, and a kinematic body where the object moves into others.</summary>
	static GameObject Box(GameObject go, float x, float y, float z, bool trigger, bool body) {
		// The body is kinematic and without gravity, so it stays where scripts put it and only
		// lets trigger contacts fire. Returns the same object for chaining.
		Collider box = go.AddComponent<Collider>();
		box.size = new Vector3(x, y, z);
		box.isTrigger = trigger;
		if(body) {
			Rigidbody rb = go.AddComponent<Rigidbody>();
			rb.isKinematic = true;
			rb.useGravity = false;
		}
		return go;
	}
	
	/// <summary>
	/// Each clip is blank but named, so scripts can play it by name, and callers can reach it
	/// through anim[name].clip to set wrap modes and events.
	/// </summary>
	static Animation Anim(GameObject go, params string[] clips) {
		Animation anim = go.AddComponent<Animation>();
		foreach(string clip in clips) {
			anim.AddClip(new AnimationClip(), clip);
		}
		return anim;
	}
	
	static AudioClip Sound(string name) {
		return new AudioClip { name = name };
	}
	
	/// <summary>
	/// Names get an index suffix from 0: Sounds("Jump", 3) gives Jump0, Jump1 and Jump2.
	/// </summary>
	static AudioClip[] Sounds(string name, int count) {
		AudioClip[] clips = new AudioClip[count];
		for(int i = 0; i < count; i++) {
			clips[i] = Sound(name + i);
		}
		return clips;
	}
	
	static Texture Tex(string name) {
		return new Texture { name = name };
	}
	
	/// <summary>
	/// Returns the object it registers, so Prefab(...) can wrap any builder call inline.
	/// </summary>
	static GameObject Prefab(GameObject go) {
		Engine.Prefab(go);
		return go;
	}
	
	/// <summary>A blank effect (particles, beams, clouds) that the scripts spawn and destroy.</summary>
	static GameObject Effect(string name) {
		return Prefab(Obj(name));
	}
	
	/// <summary>
	/// Same naming as Sounds: Effects("HudBam", 3) gives HudBam0 to HudBam2, each a separate
	/// prefab.
	/// </summary>
	static GameObject[] Effects(string name, int count) {
		GameObject[] effects = new GameObject[count];
		for(int i = 0; i < count; i++) {
			effects[i] = Effect(name + i);
		}
		return effects;
	}
	
	static UILabel Label(string name, GameObject parent, string text) {
		UILabel label = Obj(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}
	
	static UISprite Sprite(string name, GameObject parent) {
		return Obj(name, parent).AddComponent<UISprite>();
	}
	
	/// <summary>A button that sends message to Main, if given, when tapped.</summary>
	static GameObject Button(string name, GameObject parent, string message) {
		// With a null message it is a plain named object, for buttons that only switch pages or
		// carry other click components. messageReciever is that component's own field name.
		GameObject button = Obj(name, parent);
		if(message != null) {
			SendMessageOnClick send = button.AddComponent<SendMessageOnClick>();
			send.messageReciever = main.transform;
			send.messageToSend = message;
		}
		return button;
	}
	
	/// <summary>
	/// The single lists are emptied and the delay zeroed as defaults; callers tweak the returned
	/// HideShow when a page needs a delay or show-before-hide.
	/// </summary>
	static HideShow Switch(GameObject button, GameObject[] hide, GameObject[] show) {
		HideShow hideShow = button.AddComponent<HideShow>();
		hideShow.hideThese = hide;
		hideShow.showThese = show;
		hideShow.hideSingle = new GameObject[0];
		hideShow.showSingle = new GameObject[0];
		hideShow.showAfterSeconds = 0;
		return hideShow;
	}
	
	/// <summary>
	/// Every page is a child of uiRoot, so it sits at height 10000 in front of the UI camera.
	/// </summary>
	static GameObject Page(string name) {
		return Obj(name, uiRoot);
	}
	
	/// <summary>
	/// Deactivates the page and all its children; Build leaves only the main menu and the header
	/// active.
	/// </summary>
	static void Hide(GameObject go) {
		go.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Turns a list of arguments into an array. Repeating an item, as with the target prefabs,
	/// repeats the same reference.
	/// </summary>
	static T[] Of<T>(params T[] items) {
		return items;
	}
	
	#endregion
	
	#region Running game
	
	/// <summary>
	/// The runner stands at the origin facing the camera; obstacles come from x = -25 in three
	/// lanes 16.5 apart and pass it toward the despawner behind it.
	/// </summary>
	static GameObject RunningGame() {
		// The level object gets the controller; its children below are built before it is made a
		// prefab at the end.
		GameObject level = Obj("RunningGame");
		RunningGameController game = level.AddComponent<RunningGameController>();
		game.pointsAudio = level.AddComponent<AudioSource>();
		game.pointsAudio.clip = Sound("Points");
		game.useShieldSound = Sound("UseShield");
		game.useGravBootsSound = Sound("UseGravBoots");
		game.wallCrumblesSound = Sound("WallCrumbles");
		game.touchdownWhistle = Sound("TouchdownWhistle");
		
		// LeftPoint at z = -16.5, RightPoint at 16.5 and the centre at 0 make the three lanes.
		GameObject left = Obj("LeftPoint", level, new Vector3(0, 0, -16.5f));
		GameObject right = Obj("RightPoint", level, new Vector3(0, 0, 16.5f));
		game.runnerCharacter = Runner(level, left, right);
		
		// Lies 20 behind the runner, toward the camera's far side, and 2 below the field; its
		// texture scrolls 0.01 along x.
		GameObject treadmill = Obj("Treadmill", level, new Vector3(-20, -2, 0));
		treadmill.AddComponent<Renderer>();
		treadmill.AddComponent<ScrollTexture>().scrollDirection = new Vector2(0.01f, 0);
		game.treadmill = treadmill;
		
		// At x = 10, behind the runner at 0, where obstacles coming from x = -25 along +x end up.
		// Its trigger is 80 deep in z, covering -40 to 40, so an obstacle in any lane, 10 wide
		// around ±16.5, passes through it.
		GameObject despawner = Box(Obj("Despawner", level, new Vector3(10, 0, 0)), 1, 40, 80, true, false);
		despawner.tag = "Despawner";
		// Named points with no components, placed 60 in front of the runner.
		Obj("FieldGoalFlyPoint", level, new Vector3(-60, 30, 0));
		Obj("Fireworks1", level, new Vector3(-60, 20, -20));
		Obj("Fireworks2", level, new Vector3(-60, 20, 20));
		
		// One shared impact effect for every obstacle and the boss.
		GameObject bam = Effect("Bam");
		// Six obstacle prefabs; the three walls share the splat tag and differ only in name.
		game.obstacles = new GameObject[] {
			Prefab(Obstacle("Wall_LEFT", "Obstacle_Splat", bam)), Prefab(Obstacle("Wall_RIGHT", "Obstacle_Splat", bam)), Prefab(Obstacle("Wall", "Obstacle_Splat", bam)),
			Prefab(Obstacle("Hole", "Obstacle_Fall", bam)), Prefab(Obstacle("Water", "Obstacle_Water", bam)), Prefab(Obstacle("Player", "Obstacle_Player", bam))
		};
		
		// The sign starts as an obstacle; its collider is widened to 60 along z, covering -30 to
		// 30, so the runner meets it in any of the three lanes, whose outer edges reach ±21.5.
		GameObject sign = Obstacle("YardsSign", "Sign", bam);
		sign.GetComponent<Collider>().size = new Vector3(1, 20, 60);
		YardsToGoSign yards = sign.AddComponent<YardsToGoSign>();
		yards.leftLabel = Label("LBL_YardsLeft", sign, "");
		yards.leftLabel.gameObject.AddComponent<FaceCamera>();
		yards.rightLabel = Label("LBL_YardsRight", sign, "");
		yards.rightLabel.gameObject.AddComponent<AlwaysFaceDirection>().faceRotation = new Vector3(0, 90, 0);
		yards.checkpointParticlesPrefab = Effect("CheckpointParticles");
		// The sign destroys itself whenever the running game is not the active mode.
		sign.AddComponent<DestroyIfNotGameModeActive>().gameType = DestroyIfNotGameModeActive.GameType.RunningGame;
		// Made a prefab only now, after every part is attached, so the template carries the sign's
		// parts.
		game.yardsSign = Prefab(sign);
		
		// The endzone gets the same 60-wide collider as the sign, so no lane can miss it.
		game.endzoneObject = Prefab(Obstacle("Endzone", "Running_Endzone", bam));
		game.endzoneObject.GetComponent<Collider>().size = new Vector3(1, 20, 60);
		
		// Built apart from the level and tagged like a player obstacle, with its own
		// rotate-onto-field clips.
		GameObject boss = Box(Obj("FieldGoalBoss"), 1, 4, 10, true, true);
		boss.tag = "Obstacle_Player";
		RotatesOntoField(Anim(boss, "RunningGame_RotateOntoField", "RunningGame_RotateOffField"));
		Anim(Obj("Body", boss), "celebrating_1", "falling_down");
		RunnerFieldGoalBoss fieldGoalBoss = boss.AddComponent<RunnerFieldGoalBoss>();
		fieldGoalBoss.bamPrefab = bam;
		fieldGoalBoss.fireworks = Effect("BossFireworks");
		game.fieldGoalBoss = Prefab(boss);
		
		GameObject football = Obj("Football");
		football.AddComponent<RunningGameFootball>();
		game.football = Prefab(football);
		
		GameObject notification = Obj("ScoreNotification");
		notification.tag = "Notification";
		Anim(notification, "ScoreAppears", "ScoreDisappears");
		notification.AddComponent<FloatingScoreNotification>().textLabel = Label("LBL_Notification", notification, "");
		game.scoreNotificationPrefab = Prefab(notification);
		
		// The level is registered last, once every child, lane point and prefab field is in place.
		return Prefab(level);
	}
	
	/// <summary>
	/// Needs the clip added by Anim first. It makes the swing-on clip end at identity, so an
	/// obstacle spawned turned 270 degrees finishes facing the normal way.
	/// </summary>
	static void RotatesOntoField(Animation anim) {
		anim["RunningGame_RotateOntoField"].clip.endRotation = Quaternion.identity;
	}
	
	static GameObject Runner(GameObject level, GameObject left, GameObject right) {
		// A solid, not trigger, 1 × 2 × 2 box with a kinematic body, so the obstacles' triggers
		// report touching it; tagged Player.
		GameObject runner = Box(Obj("Runner", level), 1, 2, 2, false, true);
		runner.tag = "Player";
		Anim(runner, "idle", "run", "jump", "dying", "falling_down", "celebrating_1");
		Obj("Body", runner).AddComponent<SkinnedMeshRenderer>();
		Obj("_handPosition", runner, new Vector3(0, 1, 0));
		RunnerManager manager = runner.AddComponent<RunnerManager>();
		manager.leftPoint = left.transform;
		manager.rightPoint = right.transform;
		manager.splatPrefab = Effect("Splat");
		manager.fallPrefab = Effect("FallDust");
		manager.slidePrefab = Effect("SlideSpray");
		manager.landCloudPrefab = Effect("LandCloud");
		manager.lightingStrikePrefab = Effect("LightningStrike");
		manager.splatSound = Sound("Splat");
		manager.fallSound = Sound("Fall");
		manager.getPowerupSound = Sound("GetPowerup");
		manager.landInGrass = Sound("LandInGrass");
		// Three jump sounds, Jump0 to Jump2.
		manager.jumpSounds = Sounds("Jump", 3);
		
		GameObject footsteps = Obj("Footsteps", runner);
		Animation steps = Anim(footsteps, "FootstepsTrigger");
		// The loop repeats the clip, and its events at 0.25 and 0.75 fire Step1 and Step2, two
		// footsteps for each cycle.
		steps["FootstepsTrigger"].clip.wrapMode = WrapMode.Loop;
		steps["FootstepsTrigger"].clip.events.Add(new AnimationEvent { time = 0.25f, functionName = "Step1" });
		steps["FootstepsTrigger"].clip.events.Add(new AnimationEvent { time = 0.75f, functionName = "Step2" });
		FootstepsTriggerScript sounds = footsteps.AddComponent<FootstepsTriggerScript>();
		sounds.step1Sound = Sound("Step1");
		sounds.step2Sound = Sound("Step2");
		manager.footstepsTriggerAnim = footsteps;
		
		// Each call adds another ActivateObjectOnRunnerPowerup to the runner itself, so the runner
		// ends up with two, one for each powerup type.
		PowerupVisual(runner, "ShieldVisual", ActivateObjectOnRunnerPowerup.ActivePowerupType.Shield);
		PowerupVisual(runner, "GravityBootsVisual", ActivateObjectOnRunnerPowerup.ActivePowerupType.GravityBoots);
		return runner;
	}
	
	static void PowerupVisual(GameObject runner, string name, ActivateObjectOnRunnerPowerup.ActivePowerupType type) {
		GameObject visual = Obj(name, runner);
		Anim(visual, "PowerupIn", "PowerupOut");
		ActivateObjectOnRunnerPowerup activate = runner.AddComponent<ActivateObjectOnRunnerPowerup>();
		activate.powerupType = type;
		activate.activateWhilePowerup = visual;
		activate.initialAnimationToPlay = "PowerupIn";
		activate.animationToPlay = "PowerupOut";
	}
	
	/// <summary>
	/// Spawned turned 270 degrees, it swings onto the field and runs along its right, one lane
	/// wide, low enough for a jump to clear.
	/// </summary>
	static GameObject Obstacle(string name, string tag, GameObject bam) {
		// The trigger is 10 along z, covering ±5 around its lane centre, which is less than the
		// 16.5 between lanes, so only one lane is blocked.
		GameObject obstacle = Box(Obj(name), 1, 4, 10, true, true);
		obstacle.tag = tag;
		RotatesOntoField(Anim(obstacle, "RunningGame_RotateOntoField", "RunningGame_RotateOffField", "FliesToRight", "FliesToLeft", "FliesBackwards"));
		RunnerObstacle runnerObstacle = obstacle.AddComponent<RunnerObstacle>();
		runnerObstacle.bamPrefabs = new GameObject[] { bam };
		runnerObstacle.punchSounds = Sounds("Punch", 2);
		runnerObstacle.painSounds = Sounds("Pain", 2);
		// Only the splat walls get the four texture levels and a Brick-tagged child; the other
		// tags skip both.
		if(tag == "Obstacle_Splat") {
			runnerObstacle.textureLevels = new Texture[] { Tex("Pies"), Tex("OneHalf"), Tex("OneFourth"), Tex("OneSixth") };
			Obj("Bricks", obstacle).AddComponent<Renderer>().gameObject.tag = "Brick";
		}
		// Only the player obstacle gets a hittable body, a helmet and the gravity-boots textures.
		if(tag == "Obstacle_Player") {
			GameObject body = Obj("Body", obstacle);
			Anim(body, "getting_hit");
			body.AddComponent<SkinnedMeshRenderer>();
			runnerObstacle.helmet = Obj("Helmet", obstacle).AddComponent<Renderer>();
			runnerObstacle.extraPowerupTexture = Tex("GravityBootsPlayer");
			runnerObstacle.extraPowerupHelmet = Tex("GravityBootsHelmet");
		}
		return obstacle;
	}
	
	#endregion
	
	#region Passing game
	
	/// <summary>
	/// The cannon stands before the camera; targets rise in four rows between walls at z = 32 and
	/// -32, and players run across the rows from spawn points beyond the walls.
	/// </summary>
	static GameObject PassingGame() {
		GameObject level = Obj("PassingGame");
		PassingGameController game = level.AddComponent<PassingGameController>();
		// The passing game starts with 60 seconds, which Host's show reports as the time left.
		game.timeLeft = 60;
		game.pointsAudio = level.AddComponent<AudioSource>();
		game.pointsAudio.clip = Sound("Points");
		game.rockstarMusicAudio = Obj("RockstarMusic", level).AddComponent<AudioSource>();
		game.rockstarMusicAudio.clip = Sound("RockstarMusic");
		game.rockstarParticles = Obj("RockstarParticles", level);
		game.notificationSounds = Sounds("Notification", 4);
		// Eleven voice clips, Voice0 to Voice10.
		game.countdownVoiceNumbers = Sounds("Voice", 11);
		game.regAmmo = Tex("RegularAmmo");
		game.bombAmmo = Tex("BombAmmo");
		game.laserAmmo = Tex("LaserAmmo");
		game.targetAnimationBam = Effects("HudBam", 3);
		
		// The cannon sits near the AR camera at (60, 35, 0), looking out over the field.
		Obj("PassingCannon", level, new Vector3(55, 20, 0));
		// Grass 2 thick centred at y = -1, so its top is at y = 0; it spans x from -80 to 60 and z
		// ±70. It is solid, so balls come to rest on it.
		Box(Obj("Grass", level, new Vector3(-10, -1, 0)), 140, 2, 140, false, false);
		// The walls that turn moving targets back let taps through, on the Ignore Raycast layer.
		Box(Obj("Wall_Near", level, new Vector3(-25, 10, -32)), 60, 40, 2, true, false).layer = 2;
		Box(Obj("Wall_Far", level, new Vector3(-25, 10, 32)), 60, 40, 2, true, false).layer = 2;
		Obj("Timer_Cutoff", level).AddComponent<Renderer>();
		game.extraTimerObjectCutoff = Obj("Timer_CutoffExtra", level).AddComponent<Renderer>();
		// Its scale, not a collider, carries the powerup area: 30 along x, 40 along z and no
		// height, at y = 3.
		GameObject box = Obj("PowerupSpawnBox", level, new Vector3(-25, 3, 0));
		box.transform.localScale = new Vector3(30, 0, 40);
		game.powerupSpawnBox = box.transform;
		
		// One shared notification prefab, left unparented, used by targets, players and powerups.
		GameObject notification = Obj("PassingNotification");
		Anim(notification, "ScoreAppears");
		notification.AddComponent<FloatingScoreNotification>().textLabel = Label("LBL_Notification", notification, "");
		Prefab(notification);
		
		// The starting target is built unparented, then moved under the level. Its position is set
		// again after parenting, so it lands at (-20, 5, 0) inside the level and stays a live
		// child instead of becoming a separate prefab.
		GameObject starting = Target("StartingTarget", false, notification);
		starting.transform.parent = level.transform;
		starting.transform.localPosition = new Vector3(-20, 5, 0);
		starting.GetComponent<PassingGameTarget>().isStartingTarget = true;
		
		game.targetSpawnPoints = new Transform[8];
		for(int i = 0; i < 8; i++) {
			// i / 2 picks the row and i % 2 the side: i = 0 gives (-10, 5, -25), i = 1 gives (-10,
			// 5, 25), and i = 7 gives (-40, 5, 25). That makes four rows at x = -10, -20, -30 and
			// -40.
			game.targetSpawnPoints[i] = Obj("TargetSpawn" + i, level, new Vector3(-10 - 10 * (i / 2), 5, i % 2 == 0 ? -25 : 25)).transform;
		}
		GameObject target = Prefab(Target("Target", false, notification));
		GameObject penalty = Prefab(Target("Penalty", true, notification));
		// One target and one penalty prefab, each repeated four times to fill the controller's
		// arrays.
		game.targetPrefabs = Of(target, target, target, target);
		game.penaltyPrefabs = Of(penalty, penalty, penalty, penalty);
		
		// At z = ±45, beyond the walls at ±32, in two rows at x = -15 and -35.
		game.playerSpawnPoints = new GameObject[] {
			Obj("PlayerSpawn_LEFT_1", level, new Vector3(-15, 3, -45)), Obj("PlayerSpawn_RIGHT_1", level, new Vector3(-15, 3, 45)),
			Obj("PlayerSpawn_LEFT_2", level, new Vector3(-35, 3, -45)), Obj("PlayerSpawn_RIGHT_2", level, new Vector3(-35, 3, 45))
		};
		// A trigger with a kinematic body, so hits register on contact.
		GameObject player = Box(Obj("PassingPlayer"), 3, 6, 3, true, true);
		PassingPlayer runner = player.AddComponent<PassingPlayer>();
		runner.notificationPrefab = notification;
		runner.hitAudio = Sound("PlayerHit");
		game.playerPrefab = Prefab(player);
		
		GameObject powerup = Box(Obj("Powerup"), 6, 6, 6, true, false);
		Anim(powerup, "PowerupAnimatesOut");
		Powerup pickup = powerup.AddComponent<Powerup>();
		pickup.extraTimeObject = Obj("ExtraTime", powerup);
		pickup.laserAmmoObject = Obj("LaserAmmo", powerup);
		pickup.explodingAmmoObject = Obj("ExplodingAmmo", powerup);
		pickup.acquirePowerupParticles = Effect("PowerupParticles");
		pickup.acquirePowerupSound = Sound("AcquirePowerup");
		pickup.notificationPrefab = notification;
		game.powerupPrefab = Prefab(powerup);
		
		// Built without Box's body; instead it gets an ordinary Rigidbody, not kinematic, so the
		// ball flies under physics. Its collider is solid, so it lands on the grass.
		GameObject ball = Box(Obj("PassingFootball"), 1, 1, 1, false, false);
		ball.tag = "Ball";
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<AudioSource>().clip = Sound("BombFuse");
		PassingGameProjectile projectile = ball.AddComponent<PassingGameProjectile>();
		projectile.explosionTrail = Effect("ExplosionTrail");
		projectile.explosionParticles = Effect("Explosion");
		projectile.explosionSound = Sound("Explosion");
		projectile.laserExplosionParticles = Effect("LaserExplosion");
		projectile.laserBeamParticles = Effect("LaserBeam");
		projectile.laserSoundEffect = Sound("Laser");
		// The ball destroys itself whenever the passing game is not the active mode.
		ball.AddComponent<DestroyIfNotGameModeActive>().gameType = DestroyIfNotGameModeActive.GameType.PassingGame;
		game.footballPrefab = Prefab(ball);
		
		return Prefab(level);
	}
	
	/// <summary>Ten high, six wide along its way, so a ball that reaches its face hits it.</summary>
	static GameObject Target(string name, bool isPenalty, GameObject notification) {
		// A solid box with a kinematic body. It is 2 deep along x, the direction balls travel from
		// the cannon.
		GameObject target = Box(Obj(name), 2, 10, 6, false, true);
		target.tag = "Target";
		Anim(target, "TargetHit");
		target.AddComponent<AudioSource>().clip = Sound("TargetSinks");
		PassingGameTarget passingTarget = target.AddComponent<PassingGameTarget>();
		passingTarget.isPenalty = isPenalty;
		passingTarget.notificationPrefab = notification;
		// Each Target call makes its own effects and sounds; the hit sounds are named after the
		// target, e.g. PenaltyHit0 and PenaltyHit1.
		passingTarget.hitEffectParticles = Effects("HitParticles", 2);
		passingTarget.hitParticlesSpawnPoint = Obj("HitParticlesSpawn", target, new Vector3(0, 5, 0)).transform;
		passingTarget.hitAudios = Sounds(name + "Hit", 2);
		// Only penalty targets get the Referee and Cone children; others get an empty array, not
		// null.
		passingTarget.penaltyObjects = isPenalty ? Of(Obj("Referee", target), Obj("Cone", target)) : new GameObject[0];
		return target;
	}
	
	#endregion
	
	#region Menus
	
	static void Menus(MainController controller) {
		menu = Page("MainMenu");
		GameObject running = Page("RunningMenu");
		GameObject passing = Page("PassingMenu");
		GameObject options = Page("OptionsPage");
		GameObject highScores = Page("HighScorePage");
		GameObject players = Page("PlayersPage");
		
		// The header stays over every page; its home button hides the page, then shows the menu.
		GameObject header = Page("Header");
		// The title is placed by screen size on both axes, at 0.4 of the screen height.
		PositionByScreen title = Label("LBL_Title", header, "AR Football").gameObject.AddComponent<PositionByScreen>();
		title.setX = title.setY = true;
		title.positionByY = 0.4f;
		ResizeByScreen bar = Sprite("SPR_TitleBar", header).gameObject.AddComponent<ResizeByScreen>();
		bar.scaleWidth = true;
		bar.percentWidth = 0.5f;
		bar.widthPadding = 40;
		// The home button hides the options, high-score and players pages, then shows the menu
		// half a second later.
		Switch(Button("BTN_Home", header, null), Of(options, highScores, players), Of(menu)).showAfterSeconds = 0.5f;
		
		// Each game button does two things on one click: SendMessageOnClick tells Main to start
		// the game, and HideShow swaps the page. Host's click and tap both reach every component
		// through SendMessage("OnClick").
		Switch(Button("BTN_RunningGame", menu, "StartRunningGame"), Of(menu), Of(running));
		Switch(Button("BTN_PassingGame", menu, "StartPassingGame"), Of(menu), Of(passing));
		Switch(Button("BTN_Options", menu, null), Of(menu), Of(options));
		Switch(Button("BTN_HighScores", menu, null), Of(menu), Of(highScores));
		// The players page appears before the menu hides, with a half-second delay.
		HideShow toPlayers = Switch(Button("BTN_Players", menu, null), Of(menu), Of(players));
		toPlayers.showBeforeHide = true;
		toPlayers.showAfterSeconds = 0.5f;
		Button("BTN_Website", menu, null).AddComponent<OpenURLOnClick>().pathToOpen = "http://www.example.com/";
		
		GameObject backgrounds = Obj("Backgrounds", menu);
		RandomlyEnableOne background = backgrounds.AddComponent<RandomlyEnableOne>();
		for(int i = 1; i <= 3; i++) {
			// BG_1 to BG_3 go into a list that RandomlyEnableOne picks one from.
			background.randomlyEnableOneOfThese.Add(Sprite("BG_" + i, backgrounds).gameObject);
		}
		
		// A 3D field button, hit by the UI camera's ray, that swaps the field pictures.
		GameObject field = Box(Obj("3D_FieldButton", menu, new Vector3(0, -250, 0)), 200, 100, 10, false, false);
		// The day picture is hidden and the night picture shown on click. The night picture starts
		// inactive, so the day picture shows first.
		HideShow2 swap = field.AddComponent<HideShow2>();
		swap.HideThese = Of(Sprite("SPR_FieldDay", menu).gameObject);
		swap.ShowThese = Of(Sprite("SPR_FieldNight", menu).gameObject);
		swap.HideThese2 = new GameObject[0];
		swap.ShowThese2 = new GameObject[0];
		swap.ShowThese[0].active = false;
		
		FingerTrail trail = Obj("FingerTrail", menu).AddComponent<FingerTrail>();
		trail.uiCam = uiCamera;
		trail.trailObject = trail.gameObject;
		
		SpawnPlayersFromPoints crowd = Obj("MenuCrowd", menu).AddComponent<SpawnPlayersFromPoints>();
		crowd.spawnPoints = new Transform[4];
		for(int i = 0; i < 4; i++) {
			// Unparented, so these are world positions at z = -30, -10, 10 and 30 along x = -30,
			// in the game world rather than the UI.
			crowd.spawnPoints[i] = Obj("CrowdPoint" + i, null, new Vector3(-30, 0, -30 + 20 * i)).transform;
		}
		crowd.players = Of(Effect("MenuPlayerRed"), Effect("MenuPlayerBlue"), Effect("MenuPlayerGold"));
		
		// Each game page deactivates the other when it is enabled, so only one is ever showing.
		GameMenu(running, menu, passing, "Running");
		GameMenu(passing, menu, running, "Passing");
		
		// The Options component added to Main in Build; its checkboxes call their functions on
		// Main.
		Options settings = main.GetComponent<Options>();
		settings.disableMusicCheck = Checkbox(options, "CHK_DisableMusic", "DisableMusicCheckbox");
		settings.reticleFireModeCheck = Checkbox(options, "CHK_ReticleFire", "ReticleFireMode");
		settings.buttonsToCornerCheck = Checkbox(options, "CHK_ButtonsToCorner", "ButtonsToCornerCheckbox");
		Switch(Button("BTN_OptionsBack", options, null), Of(options), Of(menu));
		// Lower left of the options page; the knob's 80 × 80 box is what the UI camera's ray hits.
		GameObject joystick = Obj("Joystick", options, new Vector3(-540, -260, 0));
		HorizontalJoystick stick = joystick.AddComponent<HorizontalJoystick>();
		stick.uiCam = uiCamera;
		stick.joystick = Box(Obj("JoystickKnob", joystick), 80, 80, 10, false, false).transform;
		
		MenuHighScore scores = highScores.AddComponent<MenuHighScore>();
		scores.RunningGameScore = Label("LBL_RunningGameScore", highScores, "");
		scores.RunningGameScorePlayer = Label("LBL_RunningGameScorePlayer", highScores, "");
		scores.RunningGameYards = Label("LBL_RunningGameYards", highScores, "");
		scores.RunningGameYardsPlayer = Label("LBL_RunningGameYardsPlayer", highScores, "");
		scores.RunningGamePowerups = Label("LBL_RunningGamePowerups", highScores, "");
		scores.RunningGamePowerupsPlayer = Label("LBL_RunningGamePowerupsPlayer", highScores, "");
		scores.PassingGameScore = Label("LBL_PassingGameScore", highScores, "");
		scores.PassingGameScorePlayer = Label("LBL_PassingGameScorePlayer", highScores, "");
		scores.PassingGameTime = Label("LBL_PassingGameTime", highScores, "");
		scores.PassingGameTimePlayer = Label("LBL_PassingGameTimePlayer", highScores, "");
		scores.PassingGamePowerups = Label("LBL_PassingGamePowerups", highScores, "");
		scores.PassingGamePowerupsPlayer = Label("LBL_PassingGamePowerupsPlayer", highScores, "");
		// Placed under uiRoot, not the high-score page, so Hide(highScores) leaves it alone. It
		// starts inactive, and opening the page enables it.
		GameObject trophy = Sprite("SPR_Trophy", uiRoot).gameObject;
		trophy.active = false;
		highScores.AddComponent<EnableOtherOnEnable>().targetToEnable = trophy;
		Switch(Button("BTN_HighScoresBack", highScores, null), Of(highScores), Of(menu));
		
		// Host's name command writes these two labels directly before telling Main the new name.
		controller.player1NameLabel = Label("LBL_Player1Name", players, "Player 1");
		controller.player2NameLabel = Label("LBL_Player2Name", players, "Player 2");
		Label("LBL_AddPlayer1", players, "Enter a name to play!").gameObject.AddComponent<DeactivateWithNumberOfPlayers>();
		// The first hint keeps the component's default threshold; the second uses 2.
		Label("LBL_AddPlayer2", players, "Add a second player for a match!").gameObject.AddComponent<DeactivateWithNumberOfPlayers>().deactivateObjectPlayerThreshold = 2;
		Switch(Button("BTN_PlayersBack", players, null), Of(players), Of(menu));
		
		// Everything but the main menu and the header starts hidden.
		Hide(running);
		Hide(passing);
		Hide(options);
		Hide(highScores);
		Hide(players);
	}
	
	/// <summary>A game's page: play, its tutorial, or back; showing it hides the other game's page.</summary>
	static void GameMenu(GameObject page, GameObject menu, GameObject other, string game) {
		Label("LBL_" + game + "Menu", page, game + " Game");
		page.AddComponent<DisableOthersOnEnable>().hideThese = Of(other);
		// Play and tutorial only hide the page and show nothing; whatever appears next follows
		// from the message sent to Main.
		Switch(Button("BTN_Play" + game, page, "StartGame"), Of(page), new GameObject[0]);
		Switch(Button("BTN_Tutorial" + game, page, "StartTutorial"), Of(page), new GameObject[0]);
		Switch(Button("BTN_" + game + "Back", page, null), Of(page), Of(menu));
		// Switch returns the HideShow, not the button, so the back button is found again by name.
		// This name must match the one built just above.
		page.transform.FindChild("BTN_" + game + "Back").gameObject.AddComponent<ChangeStateOnClick>().newState = MainController.GameState.Menu;
	}
	
	/// <summary>
	/// The checkbox reports changes by calling the named function on Main.
	/// </summary>
	static UICheckbox Checkbox(GameObject page, string name, string function) {
		UICheckbox checkbox = Obj(name, page).AddComponent<UICheckbox>();
		checkbox.eventReceiver = main;
		checkbox.functionName = function;
		return checkbox;
	}
	
	#endregion
	
	#region HUDs
	
	static void Huds(MainController controller) {
		GameObject runningHUD = Page("RunningHUD");
		controller.runningHUD = runningHUD;
		// The score label carries the touchdown animation.
		Anim(Label("LBL_ScoreValue", runningHUD, "0000000").gameObject, "TouchdownLabel");
		Sprite("Down_2", runningHUD);
		Sprite("Down_3", runningHUD);
		Sprite("Down_4", runningHUD);
		// A 400 × 200 box so a tap raycast from the UI camera can hit it; the HideShow hides the
		// button itself on click.
		GameObject start = Box(Obj("BTN_StartRun", runningHUD), 400, 200, 10, false, false);
		Label("LBL_StartRun", start, "Tap to start!");
		Switch(start, Of(start), new GameObject[0]);
		Anim(Obj("ShieldAnimation", runningHUD), "ShieldIcon");
		Anim(Obj("GravityAnimation", runningHUD), "GravityIcon");
		
		GameObject touchdown = Obj("TouchdownAnimation", runningHUD);
		Animation show = Anim(touchdown, "TouchdownShow");
		// The event at time 0 calls ShootFireworks as soon as the touchdown animation starts.
		show["TouchdownShow"].clip.events.Add(new AnimationEvent { time = 0, functionName = "ShootFireworks" });
		RunnerTouchdownAnimation fireworks = touchdown.AddComponent<RunnerTouchdownAnimation>();
		fireworks.fireworksSpawnLeft = Obj("FireworksLeft", touchdown, new Vector3(-300, 0, 0)).transform;
		fireworks.fireworksSpawnRight = Obj("FireworksRight", touchdown, new Vector3(300, 0, 0)).transform;
		fireworks.fireworksPrefab = Effect("TouchdownFireworks");
		
		// The pads sit at the sides, or in the bottom corners with buttons-to-corner on.
		ExecuteOptions pads = runningHUD.AddComponent<ExecuteOptions>();
		pads.runningGameButtonOption = true;
		pads.leftAnchor = Pad(runningHUD, "Anchor_Left", "BTN_Left");
		pads.rightAnchor = Pad(runningHUD, "Anchor_Right", "BTN_Right");
		// Child 0 is the pad, since Pad gives each anchor exactly one child.
		pads.leftButton = pads.leftAnchor.transform.GetChild(0);
		pads.rightButton = pads.rightAnchor.transform.GetChild(0);
		pads.leftButtonPos = new Vector3(160, 0, 0);
		pads.leftButtonCornerPos = new Vector3(160, 160, 0);
		pads.rightButtonPos = new Vector3(-160, 0, 0);
		pads.rightButtonCornerPos = new Vector3(-160, 160, 0);
		Button("BTN_QuitRunning", runningHUD, "QuitGame");
		
		GameObject passingHUD = Page("PassingHUD");
		controller.passingHUD = passingHUD;
		// This score label has the same name as the running HUD's, so finding it by name depends
		// on which HUD is active.
		Label("LBL_ScoreValue", passingHUD, "Score: 0");
		GameObject ammo = Obj("AmmoChanger", passingHUD);
		ammo.AddComponent<Renderer>();
		Anim(ammo, "AmmoChange");
		Obj("FillMeter", passingHUD).AddComponent<Renderer>();
		Sprite("RockstarColorBackground", passingHUD);
		Obj("FireHolder", passingHUD);
		for(int i = 1; i <= 3; i++) {
			HudTarget("Target" + i, passingHUD);
		}
		// The reticle is shown or hidden by the reticle fire mode option.
		ExecuteOptions reticle = passingHUD.AddComponent<ExecuteOptions>();
		reticle.passingGameTargetOption = true;
		reticle.targetReticle = Sprite("SPR_Reticle", passingHUD).gameObject;
		Button("BTN_QuitPassing", passingHUD, "QuitGame");
		
		Hide(runningHUD);
		Hide(passingHUD);
	}
	
	/// <summary>
	/// The anchor gets the UI camera; the pad beneath it is a 300 × 300 box for tap raycasts.
	/// </summary>
	static UIAnchor Pad(GameObject hud, string anchorName, string padName) {
		UIAnchor anchor = Obj(anchorName, hud).AddComponent<UIAnchor>();
		anchor.uiCamera = uiCamera;
		Box(Obj(padName, anchor.gameObject), 300, 300, 10, false, false);
		return anchor;
	}
	
	static GameObject HudTarget(string name, GameObject parent) {
		GameObject target = Obj(name, parent);
		Anim(target, "HUD_TargetBackDown", "HUD_TargetGetsHit");
		Obj("ParticleSpawn", target);
		return target;
	}
	
	#endregion
	
	#region Tutorials, pause, swap and results
	
	static void Tutorials(MainController controller) {
		controller.runningTutorial = Tutorial("RunningTutorial");
		Finger(controller.runningTutorial);
		CycleActive cycle = Obj("Demo", controller.runningTutorial).AddComponent<CycleActive>();
		// Steer, jump and powerup demos take turns; the cycle restarts from the first when the
		// tutorial is hidden.
		cycle.cycleObjects = Of(Sprite("Demo_Steer", cycle.gameObject).gameObject, Sprite("Demo_Jump", cycle.gameObject).gameObject, Sprite("Demo_Powerups", cycle.gameObject).gameObject);
		cycle.resetCycleOnDisable = true;
		GameObject field = Obj("Demo_Field", controller.runningTutorial);
		Anim(field, "FieldLoop");
		field.AddComponent<LoopAnimation>();
		
		controller.passingTutorial = Tutorial("PassingTutorial");
		Finger(controller.passingTutorial);
		RockstarTutorialHUD rockstar = controller.passingTutorial.AddComponent<RockstarTutorialHUD>();
		// Three HUD-style targets with their own bursts, TutorialBam0 to TutorialBam2.
		rockstar.targets = Of(HudTarget("TutorialTarget1", controller.passingTutorial), HudTarget("TutorialTarget2", controller.passingTutorial), HudTarget("TutorialTarget3", controller.passingTutorial));
		rockstar.targetParticles = Effects("TutorialBam", 3);
		rockstar.fireParticles = Obj("TutorialFire", controller.passingTutorial);
		
		Hide(controller.runningTutorial);
		Hide(controller.passingTutorial);
	}
	
	/// <summary>
	/// A tutorial page with a play button and "don't show again"; once that is saved, a short
	/// page shows in its place.
	/// </summary>
	static GameObject Tutorial(string name) {
		GameObject tutorial = Page(name);
		Anim(tutorial, "WorldTourBounceIn", "WorldTourBounceOut");
		tutorial.AddComponent<PlayAnimationOnEnable>();
		// The play button carries two click components: one tells Main to start the game, the
		// other tells the tutorial page to animate out.
		GameObject play = Button("BTN_" + name + "Play", tutorial, "StartGame");
		SendMessageOnClick2 close = play.AddComponent<SendMessageOnClick2>();
		close.target = tutorial.transform;
		close.message = "AnimateOut";
		
		// The short page is a separate page under uiRoot, hidden until DontShowPageAgain swaps it
		// in.
		GameObject shortPage = Page(name + "Short");
		Label("LBL_" + name + "Short", shortPage, "Ready? Point at the marker and play!");
		// Its play button starts the game and hides only the short page.
		Switch(Button("BTN_" + name + "ShortPlay", shortPage, "StartGame"), Of(shortPage), new GameObject[0]);
		Hide(shortPage);
		
		DontShowPageAgain dontShow = tutorial.AddComponent<DontShowPageAgain>();
		dontShow.dontShowCheckbox = Obj("CHK_DontShow" + name, tutorial).AddComponent<UICheckbox>();
		dontShow.showThisInstead = shortPage;
		return tutorial;
	}
	
	/// <summary>The demo's finger: it taps in a loop, each tap spawning the demo's burst.</summary>
	static void Finger(GameObject tutorial) {
		GameObject finger = Obj("DemoFinger", tutorial);
		Animation anim = Anim(finger, "FingerBouncesIn", "FingerTapLoop");
		anim["FingerTapLoop"].clip.wrapMode = WrapMode.Loop;
		// The looping clip fires Spawn halfway through each cycle, one burst per demo tap.
		anim["FingerTapLoop"].clip.events.Add(new AnimationEvent { time = 0.5f, functionName = "Spawn" });
		SpawnParticles spawn = finger.AddComponent<SpawnParticles>();
		spawn.particlesToSpawn = Effect("DemoBurst");
		spawn.locationToSpawn = finger.transform;
		spawn.soundToPlay = Sound("DemoTap");
		spawn.fingerAnimation = finger;
	}
	
	static void Screens(MainController controller) {
		GameObject pause = Page("PauseScreen");
		controller.PauseScreen = pause;
		PauseScreen bills = pause.AddComponent<PauseScreen>();
		bills.withDollarBill = Sprite("SPR_WithDollarBill", pause).gameObject;
		bills.noDollarBill = Sprite("SPR_NoDollarBill", pause).gameObject;
		// The pause page also carries a component that hides it on a state change.
		pause.AddComponent<HideOnStateNew>();
		Label("LBL_Paused", pause, "Point the camera at the marker to play");
		GameObject[] images = Of(Sprite("SPR_HintPuzzle", pause).gameObject, Sprite("SPR_HintDemoSheet", pause).gameObject);
		GameObject[] texts = Of(Label("LBL_HintPuzzle", pause, "Use the puzzle").gameObject, Label("LBL_HintDemoSheet", pause, "Use the demo sheet").gameObject);
		// Two managers share the same image and text arrays. The hint buttons send SetPuzzle and
		// SetDemo to Main, so the manager on Main receives them, and both act on the same objects.
		foreach(PauseContentManager content in Of(pause.AddComponent<PauseContentManager>(), main.AddComponent<PauseContentManager>())) {
			content.imageObjects = images;
			content.textObjects = texts;
		}
		Button("BTN_HintPuzzle", pause, "SetPuzzle");
		Button("BTN_HintDemoSheet", pause, "SetDemo");
		Hide(pause);
		
		GameObject swap = Page("SwapScreen");
		controller.SwapScreen = swap;
		swap.AddComponent<IntermissionPanel>().myLabel = Label("LBL_Intermission", swap, "");
		// The next-player button tells Main to move on and hides the swap screen.
		Switch(Button("BTN_NextPlayer", swap, "NextPlayer"), Of(swap), new GameObject[0]);
		Hide(swap);
		
		// Four results pages: single and two-player for each game.
		controller.RunningResultsSingle = Results("RunningResultsSingle", false);
		controller.RunningResultsMulti = Results("RunningResultsMulti", true);
		controller.PassingResultsSingle = Results("PassingResultsSingle", false);
		controller.PassingResultsMulti = Results("PassingResultsMulti", true);
	}
	
	static GameObject Results(string name, bool twoPlayers) {
		GameObject page = Page(name);
		ResultsScreen results = page.AddComponent<ResultsScreen>();
		results.label1 = Label("LBL_" + name + "1", page, "");
		results.label2 = Label("LBL_" + name + "2", page, "");
		results.label3 = Label("LBL_" + name + "3", page, "");
		results.label4 = Label("LBL_" + name + "4", page, "");
		results.label5 = Label("LBL_" + name + "5", page, "");
		// Only the two-player pages get the second column of labels and the winner sprites; on
		// single pages those fields stay unset.
		if(twoPlayers) {
			results.label1Player2 = Label("LBL_" + name + "Player2_1", page, "");
			results.label2Player2 = Label("LBL_" + name + "Player2_2", page, "");
			results.label3Player2 = Label("LBL_" + name + "Player2_3", page, "");
			results.label4Player2 = Label("LBL_" + name + "Player2_4", page, "");
			results.label5Player2 = Label("LBL_" + name + "Player2_5", page, "");
			results.player1Wins = Sprite("SPR_Player1Wins", page);
			results.player2Wins = Sprite("SPR_Player2Wins", page);
		}
		GameObject ok = Button("BTN_" + name + "OK", page, null);
		// OK hides the page and shows the main menu, so menu must already be set when Results
		// runs.
		Switch(ok, Of(page), Of(menu));
		Hide(page);
		return page;
	}
	
	#endregion
}
