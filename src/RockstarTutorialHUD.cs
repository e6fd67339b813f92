/*
 * Loops a demonstration of three targets being hit in turn while the HUD is enabled. OnEnable
 * scales the targets to 6 and runs ParticleShow after one second, then every 6.5 seconds. Each run
 * hits targets 0, 1 and 2 half a second apart, with particles at each target's "ParticleSpawn"
 * child, lights the fire, and four seconds later lowers all targets. A 5-second run ends before
 * the next one starts, and OnDisable cancels both the repeat and any run in progress. Targets and
 * targetParticles need at least three entries.
 */
using UnityEngine;
using System.Collections;

public class RockstarTutorialHUD : MonoBehaviour {
	
	public GameObject[] targets;
	public GameObject[] targetParticles;
	public GameObject fireParticles;
	
	private void OnEnable() {
		fireParticles.SetActiveRecursively(false);
		foreach(GameObject go in targets) {
			go.transform.localScale = Vector3.one * 6f;
		}
		InvokeRepeating("ParticleShowRepeating", 1f, 6.5f);
	}
	
	private void OnDisable() {
		StopCoroutine("ParticleShow");
		CancelInvoke("ParticleShowRepeating");
	}
	
	private void ParticleShowRepeating() {
		StartCoroutine ("ParticleShow");
	}
	
	private IEnumerator ParticleShow() {
		targets[0].animation.Play("HUD_TargetGetsHit");
		Destroy(Instantiate(targetParticles[0], targets[0].transform.FindChild("ParticleSpawn").position, Quaternion.identity),2);
		yield return new WaitForSeconds(0.5f);
		targets[1].animation.Play("HUD_TargetGetsHit");
		Destroy(Instantiate(targetParticles[1], targets[1].transform.FindChild("ParticleSpawn").position, Quaternion.identity),2);
		yield return new WaitForSeconds(0.5f);
		targets[2].animation.Play("HUD_TargetGetsHit");
		Destroy(Instantiate(targetParticles[2], targets[2].transform.FindChild("ParticleSpawn").position, Quaternion.identity),2);
		fireParticles.SetActiveRecursively(true);
		yield return new WaitForSeconds(4f);
		foreach(GameObject go in targets) {
			go.animation.Play("HUD_TargetBackDown");
		}
		fireParticles.SetActiveRecursively(false);
		StopCoroutine("ParticleShow");
		
	}
}
