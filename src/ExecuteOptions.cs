/*
 * Applies saved options to HUD elements each time the object is enabled. It either toggles the
 * aiming reticle for the passing game or moves the running game's two buttons between side and
 * corner layouts.
 */
using UnityEngine;

public class ExecuteOptions : MonoBehaviour {
	
	public bool passingGameTargetOption;
	public bool runningGameButtonOption;
	public GameObject targetReticle;
	public UIAnchor leftAnchor;
	public UIAnchor rightAnchor;
	public Transform leftButton;
	public Transform rightButton;
	
	public Vector3 leftButtonPos;
	public Vector3 leftButtonCornerPos;
	public Vector3 rightButtonPos;
	public Vector3 rightButtonCornerPos;
	
	
	// Use this for initialization
	void OnEnable () {
		
		// The passing flag is checked first, so if both flags are set, only the reticle is
		// handled.
		if(passingGameTargetOption) {
			
			if(Options.instance.reticleFireMode) {
				targetReticle.SetActiveRecursively(true);
			} else {
				targetReticle.SetActiveRecursively(false);
			}
			
		} else if(runningGameButtonOption) {
			
			Debug.LogWarning("RunningGameOptionTrue");
			
			// Anchor side and local position are set together, so each button's offset matches the
			// anchor it hangs from.
			if(Options.instance.buttonsToCorner) {
				Debug.LogWarning("ButtonsToCornerTrue");
				leftAnchor.side = UIAnchor.Side.BottomLeft;
				rightAnchor.side = UIAnchor.Side.BottomRight;
				leftButton.localPosition = leftButtonCornerPos;
				rightButton.localPosition = rightButtonCornerPos;
			} else {
				Debug.LogWarning("ButtonsToCornerFalse");
				leftAnchor.side = UIAnchor.Side.Left;
				rightAnchor.side = UIAnchor.Side.Right;
				leftButton.localPosition = leftButtonPos;
				rightButton.localPosition = rightButtonPos;
			}
			
			
			
			
		}
		
		
	}
}
