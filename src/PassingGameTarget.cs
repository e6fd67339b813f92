/*
 * Controls one passing-game target from rising into place to sinking away. Start picks random
 * movement, and for penalty targets one random penalty object with its matching sound, then raises
 * the target 25 units over half a second. While the game is in Play, resetTime counts down, and
 * reaching zero runs NotHitReset. A ball hit runs HitByBall, which scores, asks the controller for
 * a replacement target and adjusts time or rockstarPercentage. Both coroutines set deadTarget in
 * their first synchronous step, so neither can start once the other has.
 */
using UnityEngine;
using System.Collections;

public class PassingGameTarget : MonoBehaviour {
	
	private Vector3 initialPosition;
	public bool isStartingTarget;
	private bool deadTarget;
	public bool isPenalty;
	public bool isMoving;
	
	private int moveDirection = 1;
	private int moveSpeed = 10;
	
	public GameObject notificationPrefab;
	public GameObject[] hitEffectParticles;
	public AudioClip[] hitAudios;
	private AudioClip hitAudio;
	public GameObject[] penaltyObjects;
	public Transform hitParticlesSpawnPoint;
	
	//	Public Attributes for this object
	public int pointValue = 100;
	public float resetTime = 2;
	
	private void Start() {
		if(isStartingTarget) {
			isMoving = false;
		}
		//	Assigning values
		isMoving = (Random.Range(0, 2) > 0) ? true : false;
		moveDirection = (Random.Range(0, 2) > 0) ? 1 : -1;
		
		if(isPenalty) {
			int randObject = Random.Range(0, penaltyObjects.Length);
			foreach(GameObject go in penaltyObjects) {
				go.SetActiveRecursively(false);
			}
			// hitAudios is indexed with the same random value, so it needs at least as many clips
			// as penaltyObjects.
			hitAudio = hitAudios[randObject];
			penaltyObjects[randObject].SetActiveRecursively(true);
		}
		
		else {
			hitAudio = hitAudios[0];
		}
		
		initialPosition = transform.position;
		transform.position = transform.position + Vector3.down * 25;
		
		iTween.MoveTo(gameObject, iTween.Hash(
			"position", initialPosition,
			"time", 0.5f));
	}
	
	private void Update() {
		// Starting targets never time out or move.
		if(MainController.instance.cState != MainController.GameState.Play || isStartingTarget) { return; }
		
		resetTime -= Time.deltaTime;
		if(resetTime <= 0 && !deadTarget) {
			StartCoroutine("NotHitReset");
		}
		
		if(isMoving) {
			// Moves along forward at 10 units per second; OnTriggerEnter flips moveDirection on
			// any trigger not tagged Ball, so the target bounces back and forth.
			transform.position += transform.forward * Time.deltaTime * moveSpeed * moveDirection;
		}
	}
	
	public void HitBall() {
		if(!deadTarget) {
			StartCoroutine("HitByBall", this.gameObject);
		}
	}
	
	private IEnumerator NotHitReset() {//any method marked as a coroutine can use yield statements
	
		deadTarget = true;
		PassingGameController.instance.SpawnTarget();
		iTween.Stop(gameObject);
		
		iTween.MoveTo(gameObject, iTween.Hash(
			"position", initialPosition + Vector3.down * 25,
			"time", 0.5f));
		
		audio.Play();
		
		yield return new WaitForSeconds(0.5f);
		PassingGameController.instance.targetList.Remove(gameObject);
		Destroy(this.gameObject);
   		
	}
	
	private void OnTriggerEnter(Collider _col) {
		if(!_col.gameObject.CompareTag("Ball")) {
			moveDirection *= -1;
		}
	}
	
	private IEnumerator HitByBall(GameObject _ball) {//any method marked as a coroutine can use yield statements
		deadTarget = true;
		
		PassingGameController.instance.shotsLanded++;
		if(isStartingTarget) {
			PassingGameController.instance.firstTargetHit = true;
		}
		
		Destroy(Instantiate(hitEffectParticles[Random.Range(0, hitEffectParticles.Length)], hitParticlesSpawnPoint.position, Quaternion.identity), 2);
		animation.Play();
		if(hitAudio != null) {
			NGUITools.PlaySound(hitAudio);
		}
		
		PassingGameController.instance.SpawnTarget();
		
		if(!isPenalty) {
			PassingGameController.instance.ChangeTargets("Target");
			//	Increase points
			PassingGameController.instance.GetPoints(pointValue);
			GameObject newNotification = Instantiate(notificationPrefab, hitParticlesSpawnPoint.position, Quaternion.identity) as GameObject;
			// Displays pointValue times scoreMultiplier, so 100 with a multiplier of 2 reads
			// "200".
			newNotification.SendMessage("SetText", (pointValue*PassingGameController.instance.scoreMultiplier).ToString(), SendMessageOptions.DontRequireReceiver);
			newNotification.transform.localScale = Vector3.one * 2f;
			Destroy(newNotification, 3f);
		}
		else {
			PassingGameController.instance.ChangeTargets("Penalty");
		}
		
		yield return new WaitForSeconds(0.5f);
		iTween.Stop(gameObject);
		
		iTween.MoveTo(gameObject, iTween.Hash(
			"position", initialPosition + Vector3.down * 25,
			"time", 0.5f));
		
		audio.Play();
		PassingGameController.instance.targetList.Remove(gameObject);
		if(isPenalty) {
			PassingGameController.instance.ChangeTime(-5);
		}
		else if(resetTime > 1.5f) {
			PassingGameController.instance.rockstarPercentage += 30;
		}
		else if(resetTime > 0.5f) {
			PassingGameController.instance.rockstarPercentage += 20;
		}
		else {
			PassingGameController.instance.rockstarPercentage += 10;
		}
		
		yield return new WaitForSeconds(0.5f);
		Destroy(this.gameObject);
   		
	}
}
