using UnityEngine;
using System.Collections;

/// <summary>
/// Obstacle that waits, then moves along its local right at speed times gameSpeed; on contact with
/// the player it can grant a power-up or end the run.
/// </summary>
public class RunnerObstacle : MonoBehaviour {
	public float timeUntilMoving = 1;
	public float speed = 5;
	public bool objectMoves = true;

	private bool obstacleMoving;
	private GameObject runnerGame;
	private int powerupType;
	public GameObject[] bamPrefabs;
	
	// extra powerup stuff - in obstacle at random
	public Texture extraPowerupTexture;
	public Texture extraPowerupHelmet;
	public Renderer helmet;
	
	public Texture[] textureLevels;
	
	public Projector projectorObject;
	public Material[] projectorMaterials;
	
	public AudioClip[] punchSounds;
	public AudioClip[] painSounds;
	
	// Use this for initialization
	void Start () {
		runnerGame = RunningGameController.instance.gameObject;
		
		// adjust anims based on speed - CASCADE OBSTACLE WONT USE THIS
		if (objectMoves == false) {
			return;
		}
		
	
		// Rotate-on/off clip speeds scale with gameSpeed, so the destroy delay in RotateOffField
		// is sized to match.
		animation["RunningGame_RotateOntoField"].speed = RunningGameController.instance.gameSpeed;
		animation["RunningGame_RotateOffField"].speed = RunningGameController.instance.gameSpeed;
		animation.Play();
		
		// random projector setting -- projector will show a ball for 50 percent chance, just material for other chance
		if (projectorObject != null) {
			if (Random.Range(0, 2) > 0) {
				projectorObject.enabled = true;
				projectorObject.material = projectorMaterials[Random.Range(0, projectorMaterials.Length)];
			}
			else {
				projectorObject.enabled = false;
			}
		}	
		
		// set splat texture
		// 0 pies - 1 onehalf second - 2 onefourth seconds - 3 onesixth seconds
		if (gameObject.CompareTag("Obstacle_Splat")) {
			Texture textureToUse = textureLevels[0];
		
			// Speeds of 3 or more match no branch and keep textureLevels[0].
			if (RunningGameController.instance.gameSpeed < 1.5f) {
				textureToUse = textureLevels[0];
			}
			else if (RunningGameController.instance.gameSpeed < 1.75f) {
				textureToUse = textureLevels[1];
			}
			else if (RunningGameController.instance.gameSpeed < 2) {
				textureToUse = textureLevels[2]; 
			}
			else if (RunningGameController.instance.gameSpeed < 3) {
				textureToUse = textureLevels[3];
			}	
		
			Renderer[] allRenderers = transform.GetComponentsInChildren<Renderer>();
			foreach (Renderer ren in allRenderers) {
				if (ren.CompareTag("Brick")) {
					ren.material.SetTexture("_MainTex", textureToUse);
				}
			}
		}	
			
		StartCoroutine("CountdownToMove");
		// 0 gives a shield and 1 gives gravity boots, each at even odds. Only Obstacle_Player
		// obstacles use this.
		powerupType = Random.Range(0, 2);
		if (powerupType == 1 && tag == "Obstacle_Player") {
			gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_MainTex", extraPowerupTexture);
			helmet.material.SetTexture("_MainTex", extraPowerupHelmet);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (runnerGame == null) {
			// The obstacle removes itself once the game controller object is gone. Execution still
			// continues this frame.
			Destroy(gameObject);
		}
		
		if (obstacleMoving == false || objectMoves == false) {
			return;
		}
		
		if (RunningGameController.instance.characterIsRunning && MainController.instance.cState != MainController.GameState.Pause) {
			transform.position += transform.right * Time.deltaTime * speed * RunningGameController.instance.gameSpeed;
		}
	}
	
	IEnumerator CountdownToMove () {
		// At speed 1 it waits timeUntilMoving; at 2.5 it waits 0.75s less. A negative result makes
		// it start moving right away.
		yield return new WaitForSeconds(timeUntilMoving - (RunningGameController.instance.gameSpeed - 1) / 1.5f*0.75f);
		obstacleMoving = true;
		StopCoroutine("CountdownToMove");
	}

	void OnTriggerEnter (Collider _col) {
		if (_col.gameObject.tag == "Despawner" && objectMoves == false) {
			// Non-moving obstacles pass despawning up to their parent.
			gameObject.transform.parent.gameObject.SendMessage("RotateOffField");
			return;
		}
		// obstacle is kt style and goes off screen
		if (_col.gameObject.tag == "Despawner" && tag != "Obstacle_Player") {		
			RotateOffField();
		}
		else if (_col.gameObject.tag == "Player") {				
			// touchdown made if endzone - touchdown anim gets triggered in state game
			if (tag == "Running_Endzone") {
				RunningGameController.instance.touchdownMade = true;
			}
			
			// adjust powerups
			if (tag == "Obstacle_Player") {
				KnockedOutOfWay();	
				
				if (powerupType == 0) {
					RunningGameController.instance.Powerup(0); // shield
				}
				
				if (powerupType == 1) {
					RunningGameController.instance.Powerup(1); // gravity boots
				}
			}
			
		
			// player splats ya'll
			RunningGameController.instance.PlayerHit(gameObject);
		}
	}

	void RotateOffField () {
		// Taken out of the controller's list right away, even though the object lives until the
		// rotate-off clip finishes.
		RunningGameController.instance.obstacleList.Remove(gameObject);
		animation.Play("RunningGame_RotateOffField");
		speed = 0;
		// Lifetime is 1s at speed 1 and 0.25s at speed 2.
		Destroy(gameObject, 1 - (RunningGameController.instance.gameSpeed - 1) / 1.5f*0.75f);
	}

	// sing it with me - bam - splat - bam - splat – ba-ba bam baba
	// zap pow kazoik kazoik kazoik bam kiyah karate fu pow shazam
	// wap wap wap wap wap WAP
	void KnockedOutOfWay () {
		NGUITools.PlaySound(punchSounds[Random.Range(0, punchSounds.Length)]);
		NGUITools.PlaySound(painSounds[Random.Range(0, painSounds.Length)]);
			
		Destroy(Instantiate(bamPrefabs[Random.Range(0, bamPrefabs.Length)], gameObject.transform.position, Quaternion.identity), 2);
		// play knock back animation	
		transform.GetChild(0).animation.Play("getting_hit");
		
		// percentages: flies to right 33.3, flies to left 33.3, flies backwards 33.3
		int randomFlyAnimation = Random.Range(0,3);
		if (randomFlyAnimation == 0) {
			animation.Play("FliesToRight");
		}
		else if (randomFlyAnimation == 1) {
			animation.Play("FliesToLeft");
		}
		else {
			animation.Play("FliesBackwards");
		}
		Destroy(gameObject, 3);
	}
}
