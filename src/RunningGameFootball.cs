/*
 * Moves the football in a straight line from the main camera to the object named _handPosition
 * over two seconds, advancing only during play. On arrival it parents the ball to the hand.
 */
using UnityEngine;

public class RunningGameFootball : MonoBehaviour {

    Transform startPos;
    Transform endPos;	
	float startTime;
	float travelTime = 2.0f;	
	
    void Start ()
    {
	    startPos = Camera.main.transform;
	    endPos = GameObject.Find("_handPosition").transform;
	    startTime = Time.time;		
	}	
	
	void Update ()
	{

		if(MainController.instance.cState != MainController.GameState.Play) return;
				 
	    if((Time.time - startTime) / travelTime >= 1)
		{
			transform.parent = endPos;
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			// Only this component is removed; the ball stays attached to the hand.
			Destroy(this);
		}

		transform.position = Vector3.Lerp(startPos.position, endPos.position, ((Time.time - startTime) / travelTime));
		transform.LookAt(endPos);
	}
}
