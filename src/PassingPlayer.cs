using UnityEngine;

/// <summary>
/// Player that runs across the passing field; a ball that touches it scores, and it leaves the
/// field when hit or when secondsTillDestroyed runs out.
/// </summary>
public class PassingPlayer : MonoBehaviour {
	
	private bool isDead;
	
	public GameObject notificationPrefab;
	public AudioClip hitAudio;
	
	//	Public Attributes for this object
	public int pointValue = 200;
	public float runSpeed = 10;
	public float secondsTillDestroyed = 9;
	
	private void Start() {
		transform.parent = MainController.instance.currentGameLevel.transform;
	}
	
	private void Update() {
		if(MainController.instance.cState != MainController.GameState.Play) { return; }
		
		transform.position += transform.forward * Time.deltaTime * runSpeed;
		secondsTillDestroyed -= Time.deltaTime;
		
		if(secondsTillDestroyed <= 0 && !isDead) {
			isDead = true;
			PassingGameController.instance.targetList.Remove(gameObject);
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Turns the player round, for spawn points on the far side of the field.
	/// </summary>
	public void ChangeDirections() {
		transform.Rotate(Vector3.up * 180);
	}
	
	public void OnTriggerEnter(Collider _col) {
		if(isDead) { return; }
		
		if(_col.tag == "Ball") {
			// Kills the ball so it scores only here.
			_col.gameObject.GetComponent<PassingGameProjectile>().isDead = true;
			PassingGameController.instance.shotsLanded++;
			
			isDead = true;
			PassingGameController.instance.targetList.Remove(gameObject);
			PassingGameController.instance.GetPoints(pointValue);
			GameObject newNotification = Instantiate(notificationPrefab, gameObject.transform.position, Quaternion.identity) as GameObject;
			newNotification.SendMessage("SetText", (pointValue*PassingGameController.instance.scoreMultiplier).ToString(), SendMessageOptions.DontRequireReceiver);
			Destroy(newNotification, 3f);
			
			NGUITools.PlaySound(hitAudio);
			Destroy(gameObject, 0.5f);
		}
	}
}
