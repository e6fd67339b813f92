/*
 * Spawns one fireworks effect at the left spawn point and, a quarter second later, one at the
 * right, each destroyed after two seconds.
 */
using UnityEngine;
using System.Collections;

public class RunnerTouchdownAnimation : MonoBehaviour {

	public Transform fireworksSpawnLeft;
	public Transform fireworksSpawnRight;
	public GameObject fireworksPrefab;

	public void ShootFireworks () {
		StartCoroutine("ShootFireworksTimed");
	}
	
	IEnumerator ShootFireworksTimed () {
		Destroy(Instantiate(fireworksPrefab, fireworksSpawnLeft.position, fireworksSpawnLeft.rotation), 2);
		yield return new WaitForSeconds(0.25f);
		Destroy(Instantiate(fireworksPrefab, fireworksSpawnRight.position, fireworksSpawnRight.rotation), 2);
		StopCoroutine("ShootFireworksTimed");
	}
}
