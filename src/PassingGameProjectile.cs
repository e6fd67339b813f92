/*
 * Drives one thrown ball in the passing game: it faces its direction of travel, resolves only its
 * first collision, and can be turned into exploding or laser ammo. On impact, an exploding ball
 * sends hits to every object in the controller's targetList, chosen by name. A plain ball messages
 * only what it struck, and passes "Penalty" to ChangeTargets when that is the grass. LaserAmmo
 * resolves an instant hit from a raycast result, and ArcVelocity finds the launch speed that
 * reaches a point at a given angle.
 */
using UnityEngine;

public class PassingGameProjectile : MonoBehaviour {
	
	public enum ProjectileType {Football, ExplodingFootball, GoldenFootball, Laser};
	public ProjectileType projectileType;
	
	[HideInInspector]
	public bool isDead;
	
	private Vector3 lastPosition;
	
	//	Variables for when powerup collected
	public GameObject explosionTrail;
	public GameObject explosionParticles;
	public bool isExplodingBall;
	public AudioClip explosionSound;
	public GameObject laserExplosionParticles;
	public GameObject laserBeamParticles;
	public AudioClip laserSoundEffect;
	public float explosionRadius = 5;
	
	private void SetTarget(Vector3 _targetPos) {
		this.rigidbody.velocity = ArcVelocity(transform, _targetPos, -20);
	}
	
	private void Start() {
		lastPosition = transform.position;
	}
	
	private void Update() {
		// Rotation follows the movement since the last frame; a zero change is skipped because
		// LookRotation needs a nonzero direction.
		if(transform.position - lastPosition != Vector3.zero && !isDead) {
			transform.rotation = Quaternion.LookRotation(transform.position - lastPosition);
		}
		
		if(!isDead) {
			lastPosition = transform.position;
		}
	}
	
	private void OnCollisionEnter(Collision _col) {
		// Only the first contact counts; Powerup.OnTriggerEnter also sets isDead, so a ball that
		// has collected a pickup is not resolved here again.
		if(isDead) {return;}
		
		isDead = true;
		if(isExplodingBall) {
			// Works on a copy because the handlers below can remove entries from targetList while
			// the loop runs.
			GameObject[] hitTarget = PassingGameController.instance.targetList.ToArray();
			foreach(GameObject target in hitTarget) {
				if(target == null) {continue;}
				
				if(target.name.ToUpper().Contains("POWERUP")) {
					target.SendMessageUpwards("OnTriggerEnter", this.gameObject.collider, SendMessageOptions.DontRequireReceiver);
					// If the message above already reached the Powerup, its isDead guard makes
					// this direct call return early.
					target.GetComponent<Powerup>().OnTriggerEnter(this.gameObject.collider);
				}
				
				else if(target.name.ToUpper().Contains("PLAYER")) {
					target.SendMessageUpwards("OnTriggerEnter", this.gameObject.collider, SendMessageOptions.DontRequireReceiver);
					target.GetComponent<PassingPlayer>().OnTriggerEnter(gameObject.collider);
				}
				
				else if(target.name.ToUpper().Contains("TARGET") || target.name.ToUpper().Contains("PENALTY")) {
					target.GetComponent<PassingGameTarget>().HitBall();
				}
			}
			
			NGUITools.PlaySound(explosionSound);
			Destroy(Instantiate(explosionParticles, gameObject.transform.position, Quaternion.identity),2);
			Destroy (this.gameObject);
		}
		
		else {
			_col.collider.gameObject.SendMessageUpwards("HitBall", SendMessageOptions.DontRequireReceiver);
			if(_col.collider.gameObject.name == "Grass") {
				PassingGameController.instance.ChangeTargets("Penalty");
			}
			Destroy(this.gameObject);
		}
	}
	
	private void ExplodingAmmo() {
		GameObject ball = Instantiate(explosionTrail, gameObject.transform.position, Quaternion.identity) as GameObject;
		ball.transform.parent = transform;
		ball.transform.localPosition = Vector3.zero;
		audio.Play();
		isExplodingBall = true; 
	}
	
	public void LaserAmmo(RaycastHit _rayInfo) {
		if(_rayInfo.collider.gameObject.name.ToUpper().Contains("POWERUP") || 
			_rayInfo.collider.gameObject.name.ToUpper().Contains("PLAYER")) {
			_rayInfo.collider.gameObject.SendMessageUpwards("OnTriggerEnter", this.gameObject.collider, SendMessageOptions.DontRequireReceiver);
		}
		
		else {
			_rayInfo.collider.gameObject.SendMessageUpwards("HitBall", this.gameObject, SendMessageOptions.DontRequireReceiver);
		}
		
		GameObject beam = Instantiate(laserBeamParticles, PassingGameController.instance.passingCannon.transform.position, Quaternion.identity) as GameObject;
		// The beam points from the cannon to the hit point, and its z scale is stretched to that
		// distance: a hit at (0, 3, 4) from a cannon at the origin gives a length of 5.
		Vector3 newScale = _rayInfo.point - PassingGameController.instance.passingCannon.transform.position;
		beam.transform.rotation = Quaternion.LookRotation(newScale);
		beam.transform.localScale = new Vector3(1, 1, newScale.magnitude);
		Destroy(beam, 2f);
		
		Destroy(Instantiate(laserExplosionParticles, _rayInfo.point, Quaternion.identity), 2);
		NGUITools.PlaySound(laserSoundEffect);
		Destroy(this.gameObject);
	}
	
	
	private Vector3 ArcVelocity(Transform startPosition,Vector3 endPosition, float angle){
		Vector3 dir = endPosition - startPosition.position; // get target direction
		float rad = angle*Mathf.Deg2Rad; 
		// get velocity
		// If no real solution exists for this angle, retry with a steeper one
		
	float startHeight = dir.y;
		dir.y = 0;
		float distTarget = dir.magnitude;
		
		// With height difference h and flat distance d, this solves v squared = g d² / (2 cos² θ
		// (d tan θ - h)), which is NaN when d tan θ is below h. With gravity 9.81, h = 0 and d =
		// 10, the root is negative at -20 degrees, while at 10 degrees Vz comes out near 16.9.
		float Vz = Mathf.Sqrt( -0.5f * Physics.gravity.magnitude * distTarget * distTarget/( ( startHeight - distTarget * Mathf.Tan( rad ) ) * ( Mathf.Cos( rad ) * Mathf.Cos( rad ) ) ) );
		Vector3 cross = Vector3.Cross(dir,Vector3.up);
		// Tilts the flattened direction by the launch angle about the horizontal axis
		// perpendicular to it.
		dir = (Quaternion.AngleAxis(angle,cross)) * dir;
		
		if(float.IsNaN(Vz)) {
			// Retries 30 degrees steeper, so -20 becomes 10, 40 and 70; from 70 on, halfway to 90.
			return ArcVelocity(startPosition, endPosition, (angle < 60) ? angle+30 : (angle+90)/2);
		}
		else {
			return dir.normalized * Vz;
		}
	}
	
}
