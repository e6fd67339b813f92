/*
 * Plays the named animation on each enable. AnimateOut plays the out clip, waits 0.5 s, then
 * deactivates the object tree.
 */
using UnityEngine;
using System.Collections;

public class PlayAnimationOnEnable : MonoBehaviour 
{

	public string animationName = "WorldTourBounceIn";
	
	void OnEnable ()
	{
		
		animation.Play (animationName);
		
	}
	
	IEnumerator AnimateOut ()
	{
		
		animation.Play ("WorldTourBounceOut");
		
		yield return new WaitForSeconds (0.5f);
		
		gameObject.SetActiveRecursively (false);
		
	}
	
}
