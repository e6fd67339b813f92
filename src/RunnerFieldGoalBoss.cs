/*
 * Moves a boss obstacle across the runner field once a countdown scaled by gameSpeed ends, and
 * only while the character runs in Play state. A Player trigger, when this object is tagged
 * "Obstacle_Player", knocks it toward "FieldGoalFlyPoint" with fireworks and 200 points. A
 * Despawner trigger removes it from obstacleList and rotates it off. The object destroys itself
 * once the running game object is gone.
 */
using UnityEngine;
using System.Collections;

public class RunnerFieldGoalBoss : MonoBehaviour {
	public GameObject bamPrefab;
	public float timeUntilMoving = 1;
	
	private bool obstacleMoving;
	public float speed = 5;
	private GameObject runnerGame;
	
	private GameObject fieldGoal;
	private GameObject fieldGoalFireworks1;
	private GameObject fieldGoalFireworks2;
	public GameObject fireworks;
	
	private void Start() {
		runnerGame = RunningGameController.instance.gameObject;
		animation["RunningGame_RotateOntoField"].speed = RunningGameController.instance.gameSpeed;
		animation["RunningGame_RotateOffField"].speed = RunningGameController.instance.gameSpeed;
		animation.Play();
		transform.GetChild(0).animation.Play("celebrating_1");
		fieldGoal = GameObject.Find("FieldGoalFlyPoint");
		fieldGoalFireworks1 = GameObject.Find("Fireworks1");
		fieldGoalFireworks2 = GameObject.Find("Fireworks2");
		
		StartCoroutine("CountdownToMove");
	}
	
	private void Update() {
		if(runnerGame == null) {
			Destroy(gameObject);
		}
		
		if(!obstacleMoving) { return; }
		
		if(RunningGameController.instance.characterIsRunning && MainController.instance.cState == MainController.GameState.Play) {
			transform.position += transform.right * Time.deltaTime * speed * RunningGameController.instance.gameSpeed;
		}
		
	}
	
	private IEnumerator CountdownToMove() {//any method marked as a coroutine can use yield statements
		// A higher gameSpeed shortens the wait: with timeUntilMoving at 1, gameSpeed 1 waits 1
		// second and gameSpeed 2.5 waits 0.25.
		yield return new WaitForSeconds(timeUntilMoving - ((RunningGameController.instance.gameSpeed - 1) / 1.5f) * 0.75f);
		obstacleMoving = true;
		StopCoroutine("CountdownToMove");
	}
	
	private void OnTriggerEnter(Collider _col) {
		if(_col.gameObject.tag == "Player") {
			if(tag == "Obstacle_Player") {
				KnockedOutOfWay();
			}
		}
		
		else if(_col.gameObject.tag == "Despawner") {
			RotateOffField();
		}
	}
	
	private void RotateOffField() {
		RunningGameController.instance.obstacleList.Remove(this.gameObject);
		animation.Play("RunningGame_RotateOffField");
		speed = 0;
		// Uses the same scaling as the start delay, so the off-field rotation gets 1 second at
		// gameSpeed 1 and less as the animation is sped up.
		Destroy(gameObject, 1f - ((RunningGameController.instance.gameSpeed - 1) / 1.5f) * 0.75f);
	}
	
	private void KnockedOutOfWay() {
		Destroy(Instantiate(bamPrefab, gameObject.transform.position, Quaternion.identity), 2);
		RunningGameController.instance.GetPoints("BOSS SMASHED!", 200);
		transform.GetChild(0).animation.Play("falling_down");
		rigidbody.useGravity = true;
		rigidbody.isKinematic = false;
		// The impulse is the unnormalized offset, so a boss farther from the fly point is thrown
		// harder.
		rigidbody.AddForce((fieldGoal.transform.position - gameObject.transform.position) * 1, ForceMode.Impulse);
		Destroy(Instantiate(fireworks, fieldGoalFireworks1.transform.position, fieldGoalFireworks1.transform.rotation), 2);
		Destroy(Instantiate(fireworks, fieldGoalFireworks2.transform.position, fieldGoalFireworks2.transform.rotation), 2);
		Destroy(gameObject, 3f);
	}
}
