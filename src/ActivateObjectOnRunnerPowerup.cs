/*
 * Shows activateWhilePowerup only while the runner's shield or gravity boots flag, whichever
 * powerupType selects, is set. Update polls the controller every frame and uses powerupIsActive so
 * it acts once per change. On gaining the powerup it shows the object and plays
 * initialAnimationToPlay. On losing it, it starts AnimateObjectOut, which plays animationToPlay
 * and hides the object a second later.
 */
using UnityEngine;
using System.Collections;

public class ActivateObjectOnRunnerPowerup : MonoBehaviour {
	
	public enum ActivePowerupType {Shield, GravityBoots};
	public ActivePowerupType powerupType;
	
	public GameObject activateWhilePowerup;
	public string initialAnimationToPlay;
	public string animationToPlay;
	
	private bool powerupIsActive;
	
	private void Start() {
		activateWhilePowerup.SetActiveRecursively(false);
		powerupIsActive = false;
	}
	
	private void Update() {
		if(RunningGameController.instance.hasShield && powerupType == ActivePowerupType.Shield) {
			if(!powerupIsActive) {
				activateWhilePowerup.SetActiveRecursively(true);
				// Cancels a pending AnimateObjectOut so that its one-second hide cannot switch off
				// the object that was just shown again.
				StopAllCoroutines();
				activateWhilePowerup.transform.localScale = Vector3.one;
				activateWhilePowerup.animation.Stop();
				activateWhilePowerup.animation.Play(initialAnimationToPlay);
				powerupIsActive = true;
			}
		}
		
		else if(!RunningGameController.instance.hasShield && powerupType == ActivePowerupType.Shield && powerupIsActive) {
			StartCoroutine("AnimateObjectOut");
			powerupIsActive = false;
		}
		
		
		if(RunningGameController.instance.hasGravBoots && powerupType == ActivePowerupType.GravityBoots) {
			if(!powerupIsActive) {
				activateWhilePowerup.SetActiveRecursively(true);
				StopAllCoroutines();
				activateWhilePowerup.animation.Stop();
				activateWhilePowerup.animation.Play(initialAnimationToPlay);
				powerupIsActive = true;
			}
		}
		
		else if(!RunningGameController.instance.hasGravBoots && powerupType == ActivePowerupType.GravityBoots && powerupIsActive) {
			StartCoroutine("AnimateObjectOut");
			powerupIsActive = false;
		}
		
	}
	
	private IEnumerator AnimateObjectOut() {
		activateWhilePowerup.animation.Play(animationToPlay);
		yield return new WaitForSeconds(1f);
		activateWhilePowerup.SetActiveRecursively(false);
		StopCoroutine("AnimateObjectOut");
	}
}
