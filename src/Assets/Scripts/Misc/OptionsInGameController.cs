/*
 * Shows the in-game options panel and keeps each control in step with PlayerPrefs. Start loads the
 * saved values into the sliders, toggles and dropdown. Each setter writes its value back and saves
 * at once. The radio, AI volume and subtitle setters also tell the live RadioController or
 * AIHelper to re-read its setting. PauseCanvas shows and hides the panel through setOptionsActive,
 * and Update hides it whenever the level is not paused.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class OptionsInGameController : MonoBehaviour {

	public Slider radioSlider;
	public Slider aiSlider;
	public Slider sfxSlider;
	public Toggle aiSubtitles;
	public Slider scrollSlider;

	public Toggle fullscreenToggle;
	public Toggle cursorLock;

	public Dropdown keyboardDropdown;

	public Toggle tentacleZControl;

	private RadioController radioController;
	private AIHelper aiHelper;

	void Start() {

		// Both lookups run once here. The setters that call setVolume or setSubtitles need a
		// GameObject named RadioModel and one tagged AIHelper in the scene.
		radioController = GameObject.Find("RadioModel").GetComponent<RadioController>();
		aiHelper = GameObject.FindGameObjectWithTag("AIHelper").GetComponent<AIHelper>();

		// Volumes are stored at twice the slider value, so the default stored value of 1 shows as
		// 0.5, and the setters below multiply by 2 again.
		radioSlider.value = PlayerPrefs.GetFloat("RadioVolume", 1f) / 2f;
		aiSlider.value = PlayerPrefs.GetFloat("AIVolume", 1f) / 2f;
		sfxSlider.value = PlayerPrefs.GetFloat("SFXVolume", 1f) / 2f;

		scrollSlider.value = PlayerPrefs.GetFloat("ScrollSensitivity", 0.5f);

		aiSubtitles.isOn = PlayerPrefs.GetInt("AISubtitles", 1) == 1;

		fullscreenToggle.isOn = Screen.fullScreen;

		cursorLock.isOn = PlayerPrefs.GetInt("CursorLocked", 1) == 1;

		// PlanetController treats a saved KeyboardSetting of 0 as the normal input axes and any
		// other value as the Alt axes.
		keyboardDropdown.value = PlayerPrefs.GetInt("KeyboardSetting", 0);

		tentacleZControl.isOn = PlayerPrefs.GetInt("AlternativeTentacleZ", 1) == 1;
	}

	void Update () {
		if (!GameManager.instance.isLevelPaused) {
			gameObject.SetActive(false);
		}
	}

	public void setOptionsActive(bool value) {
		if (value) {
			gameObject.SetActive(value);
		} else {
			// Hiding waits 0.2 seconds, so the panel stays active briefly after PauseCanvas flips
			// its slide animator flags.
			StartCoroutine("delayedHide");
		}
	}

	private IEnumerator delayedHide() {
		yield return new WaitForSeconds(0.2f);
		gameObject.SetActive(false);
	}

	public void setRadioVolume(float value) {
		PlayerPrefs.SetFloat("RadioVolume", value * 2f);
		PlayerPrefs.Save();
		radioController.setVolume();
	}

	public void setAIVolume(float value) {
		PlayerPrefs.SetFloat("AIVolume", value * 2f);
		PlayerPrefs.Save();
		aiHelper.setVolume();
	}

	public void setSFXVolume(float value) {
		PlayerPrefs.SetFloat("SFXVolume", value * 2f);
		// SFX volume is only stored here; ScoreScreen, for example, reads the preference at the
		// moment it plays its stamp sound.
		PlayerPrefs.Save();
	}

	public void setScrollSlider(float value) {
		PlayerPrefs.SetFloat("ScrollSensitivity", value);
		PlayerPrefs.Save();
	}

	public void setAISubtitles(bool value) {
		PlayerPrefs.SetInt("AISubtitles", value ? 1 : 0);
		PlayerPrefs.Save();
		aiHelper.setSubtitles();
	}

	public void setFullscreen(bool value) {
		Screen.fullScreen = value;
		PlayerPrefs.SetInt("Fullscreen", value ? 1 : 0);
		PlayerPrefs.Save();

		// Leaving fullscreen also reapplies the current resolution in windowed mode.
		if (!value) {
			Resolution res = Screen.currentResolution;
			Screen.SetResolution(res.width, res.height, value);
		}
	}

	public void setCursorLock(bool value) {
		if (value) {
			Cursor.lockState = CursorLockMode.Locked;
		} else {
			Cursor.lockState = CursorLockMode.None;		
		}
		PlayerPrefs.SetInt("CursorLocked", value ? 1 : 0);
		PlayerPrefs.Save();
	}

	public void setAlternativeTentacleZ(bool value) {
		PlayerPrefs.SetInt("AlternativeTentacleZ", value ? 1 : 0);
		PlayerPrefs.Save();
	}

	public void setKeyboardSettings(float value) {
		// The saved index comes from the dropdown itself, not from the value argument.
		PlayerPrefs.SetInt("KeyboardSetting", keyboardDropdown.value);
		PlayerPrefs.Save();
	}

}
