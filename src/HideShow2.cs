/*
 * Makes a clicked collider switch four lists of objects. A left-button press casts a ray from the
 * object named Camera, and a hit on this object's collider sends DoStuff, which skips null
 * entries.
 */
using UnityEngine;

public class HideShow2 : MonoBehaviour 
{
	
	public GameObject[] HideThese;
	public GameObject[] ShowThese;
	public GameObject[] HideThese2;
	public GameObject[] ShowThese2;

	void Update ()
	{
		
		RaycastHit hit;
		
		if (Input.GetMouseButtonDown (0))
		{
			
			if (Physics.Raycast (GameObject.Find ("Camera").camera.ScreenPointToRay (Input.mousePosition), out hit))
			{
				
				if (hit.collider == collider)
				{
					
					SendMessage ("DoStuff");
					
				}
				
			}
			
		}
		
	}
	
	void DoStuff ()
	{
		
		foreach (GameObject go in HideThese)
		{
			if (go != null)
			{
				go.SetActiveRecursively (false);
			}
		}
		
		foreach (GameObject go in ShowThese)
		{
			if (go != null)
			{
				go.SetActiveRecursively (true);
			}
		}

		// The second pair runs after the first, so an object in both HideThese and ShowThese2 ends
		// up shown.
		foreach (GameObject go in HideThese2)
		{
			if (go != null)
			{
				go.SetActiveRecursively (false);
			}
		}
		
		foreach (GameObject go in ShowThese2)
		{
			if (go != null)
			{
				go.SetActiveRecursively (true);
			}
		}		
		
	}
	
}
