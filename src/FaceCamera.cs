using UnityEngine;

/// <summary>
/// Turns this object toward the main camera every frame, e.g. for labels or billboards.
/// </summary>
public class FaceCamera : MonoBehaviour {
	Transform sceneCamera;
	// Use this for initialization
	void Start () {
		sceneCamera = Camera.main.gameObject.transform;
	}
	
	// Update is called once per frame
	void Update () {
		gameObject.transform.LookAt(sceneCamera);
	}
}
