/*
 * Controls one pickup that spins, picks its type at random in Start, and expires after
 * secondsTillDestroyed of Play time unless a ball reaches it. Collection credits the controller
 * with the powerup, 500 points and 30 rockstar percentage, and shows a notification. It also marks
 * the ball dead so that the ball resolves no other hit. Expiry and collection both set isDead,
 * remove the pickup from targetList and destroy it after the 0.5-second out animation.
 */
using UnityEngine;

public class Powerup : MonoBehaviour {
	
	public enum PowerupType {ExtraTime, LaserAmmo, ExplodingAmmo};
	public PowerupType powerupType;
	
	private bool isDead;
	
	public GameObject extraTimeObject;
	public GameObject laserAmmoObject;
	public GameObject explodingAmmoObject;
	public GameObject acquirePowerupParticles;
	public AudioClip acquirePowerupSound;
	public GameObject notificationPrefab;
	
	public float spinSpeed = 5;
	public float secondsTillDestroyed = 5;
	
	private void Start() {
		// Parenting to the current level means destroying that level object also destroys the
		// pickup.
		transform.parent = MainController.instance.currentGameLevel.transform;
		extraTimeObject.SetActiveRecursively(false);
		laserAmmoObject.SetActiveRecursively(false);
		explodingAmmoObject.SetActiveRecursively(false);
		
		//	Randomize
		int randInt = Random.Range(0, 4);
		if(randInt == 0 || randInt == 3) {
			powerupType = PowerupType.ExtraTime;
			extraTimeObject.SetActiveRecursively(true);
		}
		if(randInt == 1) {
			powerupType = PowerupType.LaserAmmo;
			laserAmmoObject.SetActiveRecursively(true);
		}
		if(randInt == 2) {
			powerupType = PowerupType.ExplodingAmmo;
			explodingAmmoObject.SetActiveRecursively(true);
		}
	}
	
	private void Update() {
		gameObject.transform.Rotate(Vector3.up * Time.deltaTime * spinSpeed);
		
		if(MainController.instance.cState == MainController.GameState.Play) {
			// Lifetime only counts down in Play state, while the spin continues in any state.
			secondsTillDestroyed -= Time.deltaTime;
		}
		
		if(secondsTillDestroyed <= 0 && !isDead) {
			isDead = true;
			PassingGameController.instance.targetList.Remove(gameObject);
			animation.Play ("PowerupAnimatesOut");
			Destroy(gameObject, 0.5f);
		}
	}
	
	public void OnTriggerEnter(Collider _col) {
		if(isDead) { return; }
		
		if(_col.tag == "Ball") {
			_col.gameObject.GetComponent<PassingGameProjectile>().isDead = true;
			PassingGameController.instance.shotsLanded++;
			PassingGameController.instance.rockstarPercentage += 30;
			
			isDead = true;
			PassingGameController.instance.GetPowerup(this.powerupType);
			PassingGameController.instance.targetList.Remove(gameObject);
			PassingGameController.instance.GetPoints(500);
			GameObject newNotification = Instantiate(notificationPrefab, gameObject.transform.position, Quaternion.identity) as GameObject;
			if(powerupType == PowerupType.ExtraTime) {
				newNotification.SendMessage("SetText", "Bonus Time!\n+10 seconds", SendMessageOptions.DontRequireReceiver);
			}
			if(powerupType == PowerupType.LaserAmmo) {
				newNotification.SendMessage("SetText", "Laser Ammo!\n+10 laser balls", SendMessageOptions.DontRequireReceiver);
			}
			
			if(powerupType == PowerupType.ExplodingAmmo) {
				newNotification.SendMessage("SetText", "Exploding Footballs!\n+5 bomb balls", SendMessageOptions.DontRequireReceiver);
			}
			
			Destroy(newNotification, 3f);
			
			animation.Play ("PowerupAnimatesOut");
			NGUITools.PlaySound(acquirePowerupSound);
			Destroy(Instantiate(acquirePowerupParticles, gameObject.transform.position, Quaternion.identity), 2);
			Destroy(gameObject, 0.5f);
		}
	}
}
