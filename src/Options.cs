/*
 * Singleton holding three user options. They are loaded from PlayerPrefs at start and mirrored
 * onto their checkboxes, and each checkbox handler writes its option back with an immediate save.
 * The music option also stops or starts this object's audio.
 */
using UnityEngine;

public class Options : MonoBehaviour {
	
	public static Options instance;
	
	public bool disableMusic = false;
	public bool reticleFireMode = false;
	public bool buttonsToCorner = false;
	public UICheckbox disableMusicCheck;
	public UICheckbox reticleFireModeCheck;
	public UICheckbox buttonsToCornerCheck;
	
	
	
	void Start() {
		instance = this;
		// Each option is stored as an int, where 0 means off and any other value means on.
		disableMusic = (PlayerPrefs.GetInt("OptionsDisableMusic", 0) == 0 ? false : true);
		reticleFireMode = (PlayerPrefs.GetInt("OptionsReticleFireMode", 0) == 0 ? false : true);
		buttonsToCorner = (PlayerPrefs.GetInt("OptionsButtonsToCorner", 0) == 0 ? false : true);
		disableMusicCheck.isChecked = disableMusic;
		reticleFireModeCheck.isChecked = reticleFireMode;
		buttonsToCornerCheck.isChecked = buttonsToCorner;
		
		if(disableMusic) {
			audio.Stop();
		}
	}
	
	void DisableMusicCheckbox(bool _disableMusic) {
		
		if(_disableMusic) {
			disableMusic = true;
			PlayerPrefs.SetInt("OptionsDisableMusic", 1);
			// Stop and Play run only when the playing state actually needs to change.
			if(audio.isPlaying)
			{
				audio.Stop();
			}
		} else {
			disableMusic = false;
			PlayerPrefs.SetInt("OptionsDisableMusic", 0);
			if(!audio.isPlaying)
			{
				audio.Play();
			}	
		}
		// Saving at once writes the choice to disk without waiting for the application to quit.
		PlayerPrefs.Save();
		
	}
	
	void ReticleFireMode(bool _reticleFireMode) {
		
		if(_reticleFireMode) {
			reticleFireMode = true;
			PlayerPrefs.SetInt("OptionsReticleFireMode", 1);
		} else {
			reticleFireMode = false;
			PlayerPrefs.SetInt("OptionsReticleFireMode", 0);
		}
		PlayerPrefs.Save();
		
	}
	
	void ButtonsToCornerCheckbox(bool _buttonsToCorner) {
		Debug.LogWarning("CHECKBOX: " + _buttonsToCorner);
		if(_buttonsToCorner) {
			buttonsToCorner = true;
			PlayerPrefs.SetInt("OptionsButtonsToCorner", 1);
		} else {
			buttonsToCorner = false;
			PlayerPrefs.SetInt("OptionsButtonsToCorner", 0);
		}
		PlayerPrefs.Save();
		
	}
	
}
