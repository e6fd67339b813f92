/*
 * Turns a horizontal drag on a UI handle into a direction of -1, 0 or 1. A drag that starts on the
 * handle's collider moves the handle, and releasing lets Update pull it back. Update also derives
 * the direction from the handle's offset.
 */
using UnityEngine;

public class HorizontalJoystick : MonoBehaviour {
	
	public Transform joystick;
	
	public int xDirection = 0;
	
	
	
	bool isDragging;
	public Camera uiCam;
	
	
	void OnEnable() {
		
		FingerGestures.OnDragBegin += OnDragBegin;
		FingerGestures.OnDragMove += OnDragMove;
		FingerGestures.OnDragEnd += OnDragEnd;
		
	}
	
	void OnDisable() {
		
		FingerGestures.OnDragBegin -= OnDragBegin;
		FingerGestures.OnDragMove -= OnDragMove;
		FingerGestures.OnDragEnd -= OnDragEnd;
		
	}
	
	// Update is called once per frame
	void Update () {
		
		
		Debug.LogWarning(joystick.position.x);
		
		if(!isDragging) {
			if(joystick.localPosition.x != 0) {
				// Moves the handle back 10 units per frame toward the centre; from 23 it goes to
				// 13, then to 3, where the dead zone below snaps it to zero.
				joystick.localPosition += new Vector3(joystick.localPosition.x > 0 ? -10 : 10, 0.0f, 0.0f);
			}
		}
		
		
		if(joystick.localPosition.x > 5) {
			xDirection = 1;
		} else if(joystick.localPosition.x < -5){
			xDirection = -1;
		} else {
			
			xDirection = 0;
			joystick.localPosition = Vector3.zero;
		}
		
			
		
	}
	
	void OnDragBegin(Vector2 _fingerPos, Vector2 _startPos) {
		
		var ray = uiCam.ScreenPointToRay(new Vector3(_fingerPos.x, _fingerPos.y));
		RaycastHit hitInfo;
		if(Physics.Raycast(ray, out hitInfo)) {
			if(hitInfo.collider.gameObject == joystick.gameObject) {
				isDragging = true;
			}
		}
		
	}
	
	void OnDragMove(Vector2 _fingerPos, Vector2 _delta) {
		if(isDragging) {
			
			// Finger x minus 100 is clamped to ±50; a finger at x 180 gives 80, which is clamped
			// to 50.
			joystick.localPosition = new Vector3(_fingerPos.x - 100, 0.0f, 0.0f);
			
			if(joystick.localPosition.x > 50) {
				joystick.localPosition = new Vector3(50, 0.0f, 0.0f);
			}
			
			if(joystick.localPosition.x < -50) {
				joystick.localPosition = new Vector3(-50, 0.0f, 0.0f);
			}
			
		}
		
	}
	
	void OnDragEnd(Vector2 _fingerPos) {
		
		isDragging = false;
		
	}
	
	public int GetDirection() { return xDirection; }
}
