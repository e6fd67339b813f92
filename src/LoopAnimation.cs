/*
 * Sets the default animation clip to loop and plays it whenever the object is enabled.
 */
using UnityEngine;

public class LoopAnimation : MonoBehaviour 
{

	void OnEnable ()
	{
		
		animation.clip.wrapMode = WrapMode.Loop;
		animation.Play ();
		
	}
	
}
