/*
 * On click, activates one set of objects and deactivates another, in an order and with a delay
 * chosen by showBeforeHide and showAfterSeconds. A positive delay starts a coroutine that does the
 * first half, waits, then does the second half; zero or less does everything in the same frame.
 * The plain arrays are switched recursively together with their children, while the Single arrays
 * only change each object's own active flag.
 */
using UnityEngine;
using System.Collections;

public class HideShow : MonoBehaviour 
{
	
	
	public GameObject[] hideThese;
	public GameObject[] showThese;
	/// <summary>
	/// These are toggled alone, so their children keep their own active flags.
	/// </summary>
	public GameObject[] hideSingle;
	public GameObject[] showSingle;
	
	public bool showBeforeHide;
	/// <summary>
	/// The pause between the two halves; at 0 or below the swap happens in the same frame.
	/// </summary>
	public float showAfterSeconds = 0.5f;
	
	private void OnClick ()
	{
		
		if (showBeforeHide)
		{
			
			if (showAfterSeconds > 0.0f)
			{
				StartCoroutine ("ShowHideStuff");				
			}
			
			else
			{
				ShowHideNow ();
			}
		}
		
		if (!showBeforeHide)
		{
			
			if (showAfterSeconds > 0.0f)
			{
				StartCoroutine ("HideShowStuff");				
			}
			
			else
			{
				HideShowNow ();
			}
		}
	}
	
	//hide everything, then show
	IEnumerator HideShowStuff ()
	{

		foreach (GameObject go in hideThese)
		{
			go.active = false;
			go.SetActiveRecursively (false);			
		}		
		
		foreach (GameObject go in hideSingle)
		{
			go.active = false;
		}			
			
		// During this wait the hidden objects stay hidden and nothing is shown yet.
		yield return new WaitForSeconds (showAfterSeconds);
		
		foreach (GameObject go in showThese)
		{
			go.SetActiveRecursively (true);			
		}
		
		foreach (GameObject go in showSingle)
		{
			go.active = true;
		}		
		
		StopCoroutine ("HideShowStuff");
		
	}
	
	void HideShowNow ()
	{
		
		foreach (GameObject go in hideThese)
		{
			go.active = false;
			go.SetActiveRecursively (false);			
		}		
		
		foreach (GameObject go in hideSingle)
		{
			go.active = false;
		}		
		
		foreach (GameObject go in showThese)
		{
			go.SetActiveRecursively (true);			
		}
		
		foreach (GameObject go in showSingle)
		{
			go.active = true;
		}		

	}
	
	//show everything, then hide
	IEnumerator ShowHideStuff ()
	{
		
		foreach (GameObject go in showThese)
		{
			go.SetActiveRecursively (true);			
		}
		
		foreach (GameObject go in showSingle)
		{
			go.active = true;
		}		
		
		yield return new WaitForSeconds (showAfterSeconds);		
		
		foreach (GameObject go in hideThese)
		{
			go.active = false;
			go.SetActiveRecursively (false);			
		}
		
		foreach (GameObject go in hideSingle)
		{
			go.active = false;
		}		
		
		StopCoroutine ("HideShowStuff");
		
	}	
	
	void ShowHideNow ()
	{
		
		foreach (GameObject go in showThese)
		{
			go.SetActiveRecursively (true);			
		}
		
		foreach (GameObject go in showSingle)
		{
			go.active = true;
		}
		
		foreach (GameObject go in hideThese)
		{
			go.active = false;
			go.SetActiveRecursively (false);			
		}
		
		foreach (GameObject go in hideSingle)
		{
			go.active = false;
		}		
	
	}	
	
}
