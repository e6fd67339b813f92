/*
 * Spawn creates the particle prefab at the spawn point, destroys that copy after
 * destroyAfterSeconds and plays the sound if one is set. Separately, each enable starts a hint:
 * after three seconds the finger bounces in, and a quarter second later a tap loop plays.
 * Disabling cancels the hint.
 */
using UnityEngine;
using System.Collections;

public class SpawnParticles : MonoBehaviour 
{

	public GameObject particlesToSpawn;
	public Transform locationToSpawn;
	public float destroyAfterSeconds = 2.0f;
	public AudioClip soundToPlay;
	public GameObject fingerAnimation;
	
	void Spawn ()
	{
		
		Destroy (Instantiate (particlesToSpawn, locationToSpawn.position, Quaternion.identity), destroyAfterSeconds);
		
		if (soundToPlay != null)
		{
			NGUITools.PlaySound (soundToPlay);
		}
		
	}
	
	void OnEnable ()
	{
		
		StartCoroutine ("FingerAnimation");
		
	}
	
	void OnDisable ()
	{
		
		StopAllCoroutines ();
		
	}
	
	IEnumerator FingerAnimation ()
	{
		
		yield return new WaitForSeconds (3.0f);
		
		fingerAnimation.animation.Play ("FingerBouncesIn");
		
		yield return new WaitForSeconds (0.25f);
		
		fingerAnimation.animation.Play ("FingerTapLoop");
		
		StopCoroutine ("FingerAnimation");
		
	}
	
}
