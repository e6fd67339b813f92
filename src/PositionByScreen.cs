/*
 * Every frame, including in the editor, keeps a UI element at a fraction of the screen converted
 * to UIRoot units. CheckPosition compares x and y with their targets; if either differs,
 * RePosition rewrites only the axes whose set flag is on.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PositionByScreen : MonoBehaviour 
{
	
	public bool setX;
	public float positionByX;
	public int offsetX;
	
	public bool setY;
	public float positionByY;
	public int offsetY;
	
	private UIRoot uiRoot;
	
	private float scaleFactor;
	
	void Start () 
	{
		
		
		
	}
	
	void Update () 
	{
		
		CheckPosition ();
		
	}
	
	void CheckPosition ()
	{
		
		if (uiRoot == null)
		{
			uiRoot = FindObjectOfType (typeof (UIRoot)) as UIRoot;
		}
		
		// This converts screen pixels to UI units. With activeHeight 720 on a 1440-pixel screen
		// the factor is 0.5, so positionByX 0.5 on a 2560-wide screen gives 640 plus offsetX.
		float pixelSizeAdjustment = (float)uiRoot.activeHeight / Screen.height;
		
		scaleFactor = pixelSizeAdjustment;
		
		if (transform.localPosition.x  != Screen.width * positionByX * scaleFactor + offsetX)
		{
			RePosition ();
			return;
		}

		if (transform.localPosition.y  != Screen.height * positionByY * scaleFactor + offsetY)
		{
			RePosition ();			
			return;
		}		
		
	}
	
	void RePosition ()
	{
		
		Vector3 newPosition = transform.localPosition;
		
		if (setX)
		{
			newPosition.x = Screen.width * positionByX * scaleFactor + offsetX;
		}

		if (setY)
		{
			newPosition.y = Screen.height * positionByY * scaleFactor + offsetY;
		}		

		transform.localPosition = newPosition;
		
	}
	
}
