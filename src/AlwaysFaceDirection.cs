/*
 * Pins the object's world rotation to the Euler angles in faceRotation every frame.
 */
using UnityEngine;

public class AlwaysFaceDirection : MonoBehaviour {
	public Vector3 faceRotation;
	void Update () {
		transform.rotation = Quaternion.Euler(faceRotation);
	}
}
