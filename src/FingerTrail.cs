/*
 * Makes this object follow the finger during a drag. It subscribes to the drag events while
 * enabled and moves to the finger's screen position converted through the UI camera.
 */
using UnityEngine;

public class FingerTrail : MonoBehaviour {
	
	public GameObject trailObject;
	public Camera uiCam;
	
	float distToCamera;
	
	void OnEnable() {
		
		FingerGestures.OnDragBegin += OnDragBegin;
		FingerGestures.OnDragMove += OnDragMove;
		FingerGestures.OnDragEnd += OnDragEnd;
		
		// Depth between this object and the UI camera, fixed at enable time and reused for every
		// conversion.
		distToCamera = Mathf.Abs(transform.position.z - uiCam.transform.position.z);
		
	}
	
	void OnDisable() {
		
		FingerGestures.OnDragBegin -= OnDragBegin;
		FingerGestures.OnDragMove -= OnDragMove;
		FingerGestures.OnDragEnd -= OnDragEnd;
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnDragBegin(Vector2 _fingerPos, Vector2 _startPos) {
		
		
		// The screen point's z is the negated cached depth; the end of a drag leaves the object
		// where it is.
		Vector3 fingerWorldPos = uiCam.ScreenToWorldPoint(new Vector3(_fingerPos.x, _fingerPos.y, -distToCamera));
		transform.position = fingerWorldPos;
		
	}
	
	void OnDragMove(Vector2 _fingerPos, Vector2 _swipeDelta) {
		
		Vector3 fingerWorldPos = uiCam.ScreenToWorldPoint(new Vector3(_fingerPos.x, _fingerPos.y, -distToCamera));
		transform.position = fingerWorldPos;
		
	}
	
	void OnDragEnd(Vector2 _fingerPos) {
		
		
		
	}
}
