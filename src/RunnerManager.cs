/*
 * Moves the runner between three lane positions (the left point, the right point and their
 * midpoint), lifts it along a jump arc, and runs timed coroutines for jumping, sliding, falling
 * and splatting, with their sounds and effects. Each unpaused frame Update calls ManageRunning,
 * which lerps from startPos to endPos; ChangePosition resets both, and lastSideTime, when the
 * controller's runDirection differs from runningDirection. The coroutines share the isJumping,
 * isSliding, isFalling and interruptAnimations flags with Update, and Start must run first because
 * it computes initialPos.
 */
using UnityEngine;
using System.Collections;

public class RunnerManager : MonoBehaviour {
	// Position stuff and jumping
	public bool isJumping;
	private bool isFalling;
	private float lastJumpTime;
	public Transform leftPoint;
	public Transform rightPoint;
	
	// animation stuff
	public GameObject splatPrefab;
	public GameObject fallPrefab;
	public GameObject slidePrefab;
	public GameObject landCloudPrefab;
	private bool isSliding;
	private bool interruptAnimations;
	public GameObject shieldPowerup;
	public GameObject gravBootsPowerup;
	public GameObject lightingStrikePrefab;
	
	// audio
	public AudioClip splatSound;
	public AudioClip fallSound;
	public AudioClip getPowerupSound;
	public AudioClip landInGrass;
	
	public AudioClip[] jumpSounds;
	
	// footsteps trigger.
	public GameObject footstepsTriggerAnim;
	
	// my methods variables
	public RunningGameController.RunningDirection runningDirection = RunningGameController.RunningDirection.centered;
	private float lastSideTime = 0.0f;
	public float jumpHeight = 5;
	private Vector3 startPos;
	private Vector3 endPos;
	private Vector3 initialPos;

	// Use this for initialization
	void Start () {
		// this is the run lane's inital position.
		initialPos = new Vector3((leftPoint.position.x + rightPoint.position.x) / 2, (leftPoint.position.y + rightPoint.position.y) / 2, (leftPoint.position.z + rightPoint.position.z) / 2);
		endPos = initialPos;
	}
	
	// Update is called once per frame
	void Update () {
		if (MainController.instance.cState != MainController.GameState.Pause) {
			ManageRunning();
			
			if(isJumping && !isSliding) {
				// Runs after ManageRunning, so this y replaces the one the lane lerp just set. The
				// arc lasts d = 1 - (gameSpeed - 1) / 1.5 * 0.5 seconds, the same wait as in
				// JumpCoroutine; at gameSpeed 1 d is 1, at 2.5 it is 0.5. Height is jumpHeight *
				// sin(pi * elapsed / d), peaking at half of d and clamped back to 0 afterwards.
				Vector3 position = new Vector3(transform.position.x, (jumpHeight * Mathf.Sin(Mathf.Clamp01((Time.time - lastJumpTime) / (1-(RunningGameController.instance.gameSpeed-1)/1.5f*0.5f)) * Mathf.PI)), transform.position.z);
				transform.position = position;
			}
			else if(isSliding) {
				// Sliding pins y to the lane height, which cancels a jump arc still under way.
				Vector3 position = new Vector3(transform.position.x, initialPos.y, transform.position.z);
				transform.position = position;
			}
		}
	}
	
	void AdjustAnimations(){
		// Half speed at gameSpeed 1, normal speed at gameSpeed 2.
		animation["run"].speed = 0.5f * RunningGameController.instance.gameSpeed;
		footstepsTriggerAnim.animation["FootstepsTrigger"].speed = 0.5f * RunningGameController.instance.gameSpeed;
	}
	
	void ManageRunning () {
		if (isSliding) {
			return;
		}
		
		if (isFalling) {
			// Falling moves the runner from the hole toward the point below it over one second.
			transform.position = Vector3.Lerp(startPos, endPos, (Time.time - lastSideTime) / 1f);
		}

		
		// ChangePosition copies runDirection into runningDirection, so this fires once per change,
		// except while falling, when ChangePosition returns early and this is retried each frame.
		if (runningDirection != RunningGameController.instance.runDirection) {
			ChangePosition();
		}
			
		if (RunningGameController.instance.characterIsRunning == false) {
			return;
		}
		// t = elapsed / 0.5 * gameSpeed, so a lane change takes 0.5 s at gameSpeed 1 and 0.25 s at
		// gameSpeed 2; Lerp clamps t to 1, so the runner then stays at endPos.
		transform.position = Vector3.Lerp(startPos, endPos, (Time.time - lastSideTime) / 0.5f * RunningGameController.instance.gameSpeed);
	}
	
	void ChangePosition () {
		if (isFalling) {
			return;
		}
		
		if (RunningGameController.instance.runDirection == RunningGameController.RunningDirection.runningLeft) {
			runningDirection = RunningGameController.RunningDirection.runningLeft;
			startPos = transform.position;
			endPos = leftPoint.position;
			lastSideTime = Time.time;
		}
		else if (RunningGameController.instance.runDirection == RunningGameController.RunningDirection.runningRight) {
			runningDirection = RunningGameController.RunningDirection.runningRight;
			startPos = transform.position;
			endPos = rightPoint.position;
			lastSideTime = Time.time;
		}
		else {
			runningDirection = RunningGameController.RunningDirection.centered;
			startPos = transform.position;
			endPos = initialPos;
			lastSideTime = Time.time;
		}
	}
	
	// public methods below
	void Reset () {
		AdjustAnimations();
		
		GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
		transform.rotation = Quaternion.Euler(0, 90, 0);
		transform.position = initialPos;
		animation.Play("idle");
		footstepsTriggerAnim.animation.Stop();
	}
	
	void StartRunning () {
		StartCoroutine("SpinAroundAndRun");
	}
	
	IEnumerator SpinAroundAndRun () {
		interruptAnimations = false;
		
		startPos = initialPos;
		endPos = initialPos;
		
		Jump();
		
		// Starts facing 90 degrees from Reset and turns each frame by an amount scaled by
		// gameSpeed, while the jump started above is in the air.
		while (transform.rotation.eulerAngles.y < 270) {
			transform.RotateAround(Vector3.up, 0.11f * RunningGameController.instance.gameSpeed);
			yield return new WaitForEndOfFrame();
		}
		
		transform.rotation = Quaternion.Euler(0, 270, 0);
		animation.Play("run");
		footstepsTriggerAnim.animation.Play("FootstepsTrigger");
		StopCoroutine("SpinAroundAndRun");
	}
	
	void Jump () {
		// Blocks a second JumpCoroutine until the current one clears isJumping.
		if (isJumping) {
			return;
		}
		
		StartCoroutine("JumpCoroutine");
	}
	
	void Touchdown () {
		transform.rotation = Quaternion.Euler(0, 90, 0);
		animation.Play("celebrating_1");
		footstepsTriggerAnim.animation.Stop();
		// Keeps a jump that lands later from switching back to the run animation.
		interruptAnimations = true;
	}
	
	void Splat () {
		StartCoroutine("SplatCoroutine");
	}
	
	IEnumerator SplatCoroutine () {
		NGUITools.PlaySound(splatSound);
		interruptAnimations = true;
		// Places the splat effect 20 units from the runner toward the main camera, so it shows in
		// front of the character.
		Destroy(Instantiate(splatPrefab, gameObject.transform.position - (gameObject.transform.position - Camera.main.transform.position).normalized * 20, gameObject.transform.rotation), 2);
		animation.Play("dying");
		footstepsTriggerAnim.animation.Stop();
		yield return new WaitForSeconds(1);
		GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
		interruptAnimations = false;
		StopCoroutine("SplatCoroutine");
	}
	
	void Fall (GameObject _hole) {
		StartCoroutine(FallCoroutine(_hole));
	}
	
	IEnumerator FallCoroutine (GameObject _hole) {
		isFalling = true;
		interruptAnimations = true;
		footstepsTriggerAnim.animation.Stop();
		animation.Play("falling_down");
		transform.position = _hole.transform.position;
		
		startPos = _hole.transform.position;
		// Target is 50 units opposite the runner's up axis; resetting lastSideTime restarts the
		// one-second lerp in ManageRunning.
		endPos = _hole.transform.position + transform.up * -50;
		lastSideTime = Time.time;
		
		NGUITools.PlaySound(fallSound);
		Destroy(Instantiate(fallPrefab, gameObject.transform.position, gameObject.transform.rotation), 2);
		
		yield return new WaitForSeconds(1);
		interruptAnimations = false;
		isFalling = false;
		StopCoroutine("FallCoroutine");
	}
	void Slide () {
		StartCoroutine("SlideCoroutine");
	}
	
	IEnumerator SlideCoroutine () {
		// ManageRunning returns early while this is set, so the runner keeps its lane and Update
		// holds it at lane height.
		isSliding = true;
		interruptAnimations = true;
		footstepsTriggerAnim.animation.Stop();
		animation.Play("falling_down");
		GameObject slideParticles = Instantiate(slidePrefab) as GameObject;
		slideParticles.transform.parent = gameObject.transform;
		slideParticles.transform.localPosition = Vector3.zero;
		Destroy(slideParticles, 1);
		yield return new WaitForSeconds(1);
		animation.Play("run");
		footstepsTriggerAnim.animation.Play("FootstepsTrigger");
		// Lane changes were ignored during the slide, so this restarts the lerp from the current
		// position toward the lane matching the controller's current runDirection.
		ChangePosition();
		
		interruptAnimations = false;
		isSliding = false;
		StopCoroutine("SlideCoroutine");
	}
	
	IEnumerator JumpCoroutine () {
		isJumping = true;
		NGUITools.PlaySound(jumpSounds[Random.Range(0, jumpSounds.Length)]);
		lastJumpTime = Time.time;
		
		if (interruptAnimations == false) {
			footstepsTriggerAnim.animation.Stop();
			animation.Play("jump");
		}
		// Same duration d as the arc in Update, so landing coincides with the arc reaching the
		// ground.
		yield return new WaitForSeconds(1 - (RunningGameController.instance.gameSpeed - 1) / 1.5f * 0.5f);
		if (interruptAnimations == false) {
			animation.Play("run");
			footstepsTriggerAnim.animation.Play("FootstepsTrigger");
		}
		Instantiate(landCloudPrefab, gameObject.transform.position + Vector3.up * 5 + Vector3.right * 5, Quaternion.identity);
		NGUITools.PlaySound(landInGrass);
		isJumping = false;
	}
	
	void GainPowerup () {
		NGUITools.PlaySound(getPowerupSound);
		Destroy(Instantiate(lightingStrikePrefab, gameObject.transform.position, Quaternion.identity), 2);
	}
	
}
