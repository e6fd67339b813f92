/*
 * Lets a page be skipped on later visits. When the page is disabled, the checkbox state is saved
 * to PlayerPrefs under the checkbox object's name. Shortly after each enable it is read back, and
 * if it was checked, showThisInstead is activated in place of this object.
 */
using UnityEngine;
using System.Collections;

public class DontShowPageAgain : MonoBehaviour 
{

	public UICheckbox dontShowCheckbox;
	public GameObject showThisInstead;
	
	void OnEnable ()
	{
		
		StartCoroutine ("EnableCoroutine");
		
	}
	
	IEnumerator EnableCoroutine ()
	{
		
		yield return new WaitForSeconds (0.01f);
		
		// A stored 0, or no key at all, means show the page; any other value means skip it.
		bool shouldIShow = PlayerPrefs.GetInt (dontShowCheckbox.name, 0) == 0 ? true : false;
		
		dontShowCheckbox.isChecked = !shouldIShow;
		
		if (!shouldIShow)
		{
			showThisInstead.SetActiveRecursively (true);
			gameObject.SetActiveRecursively (false);
		}
		
		StopCoroutine ("EnableCoroutine");	
		
	}
	
	void OnDisable ()
	{
		
		StopAllCoroutines ();
		
		PlayerPrefs.SetInt (dontShowCheckbox.name, dontShowCheckbox.isChecked ? 1 : 0);
		PlayerPrefs.Save ();
		
	}
	
}
