/*
 * Hides noDollarBill 0.05 seconds after the screen is enabled, and again whenever Update finds
 * both bill objects active, so that withDollarBill is left showing alone.
 */
using UnityEngine;
using System.Collections;

public class PauseScreen : MonoBehaviour {
	
	public GameObject withDollarBill;
	public GameObject noDollarBill;
	
	private void OnEnable() {
		StartCoroutine("DelayBeforeAction");
	}
	
	private void OnDisable() {
		StopCoroutine("DelayBeforeAction");
	}
	
	private void Update() {
		if(withDollarBill.active && noDollarBill.active) {
			StartCoroutine("DelayBeforeAction");
		}
	}
	
	private IEnumerator DelayBeforeAction() {//any method marked as a coroutine can use yield statements
		yield return new WaitForSeconds(0.05f);
		noDollarBill.SetActiveRecursively(false);
		StopCoroutine("DelayBeforeAction");
	}
}
