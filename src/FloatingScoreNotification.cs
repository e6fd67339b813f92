/*
 * A floating score label. Outside the passing game it fades out and removes any earlier
 * notifications. It shows its text, destroys itself after three seconds and turns toward the main
 * camera each frame.
 */
using UnityEngine;

public class FloatingScoreNotification : MonoBehaviour {
	
	public UILabel textLabel;
	
	// Use this for initialization
	void Start () {
		
		if(PassingGameController.instance != null)
		{
			return;
		}
		
		var otherNotifications = GameObject.FindGameObjectsWithTag("Notification");
		foreach(var notification in otherNotifications) {
			if(notification != gameObject) {
				notification.animation.Play("ScoreDisappears");
				Destroy(notification, 0.25f);
			}
		}
		
	}
	
	void SetText(string _string) {
		textLabel.text = _string;
		
		animation.Play();
		Destroy(gameObject, 3.0f);
		
	}
	// Update is called once per frame
	void Update () {
		
		transform.LookAt(Camera.main.transform.position);
		// Only yaw is zeroed, so the pitch and roll from LookAt are kept.
		transform.rotation = Quaternion.Euler(transform.eulerAngles.x, 0.0f, transform.eulerAngles.z);
		
	}
}
