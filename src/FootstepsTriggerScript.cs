/*
 * Plays the first or second footstep clip when Step1 or Step2 is called.
 */
using UnityEngine;

public class FootstepsTriggerScript : MonoBehaviour {
	
	public AudioClip step1Sound;
	public AudioClip step2Sound;
	
	public void Step1() {
		NGUITools.PlaySound(step1Sound);
	}
	public void Step2() {
		NGUITools.PlaySound(step2Sound);
	}
}
