/*
 * Loads and saves gameplay options through PlayerPrefs. Start fills the scroll slider, the
 * difficulty and keyboard dropdowns and the tentacle toggle from saved values and confines the
 * cursor, and each setter writes its control's value back and saves immediately. A click sound
 * plays on most changes, but only after a coroutine raises canPlaySound half a second after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OptionsGameplay : MonoBehaviour {
    // Audio
    public AudioClip changeSound;

    // Slider
    public Slider scrollSlider;

    // Drop Down
    public Dropdown difficultyDropdown;
    public Dropdown keyboardDropdown;

    // Toggles
    public Toggle cursorLock;
    public Toggle tentacleZControl;

    // Audio
    private AudioSource audioSource;

    private bool canPlaySound;

    // Use this for initialization
    void Start () {
        audioSource = GetComponent<AudioSource>();
        StartCoroutine(delayedSoundPrermission());

        // Get Saved Settings
        scrollSlider.value = PlayerPrefs.GetFloat("ScrollSensitivity", .5f);

        // Dropdown indexes are stored as ints and default to 0, the first entry.
        difficultyDropdown.value = PlayerPrefs.GetInt("DifficultySetting", 0);

        keyboardDropdown.value = PlayerPrefs.GetInt("KeyboardSetting", 0);

        // With nothing saved, this defaults to on.
        tentacleZControl.isOn = PlayerPrefs.GetInt("AlternativeTentacleZ", 1) == 1;

        // The cursor starts confined whatever CursorLocked holds.
        Cursor.lockState = CursorLockMode.Confined;
    }


    public void setScrollSlider(float value)
    {
        PlayerPrefs.SetFloat("ScrollSensitivity", value);
        PlayerPrefs.Save();
    }

    public void setDifficulty()
    {
        PlayerPrefs.SetInt("DifficultySetting", difficultyDropdown.value);
        PlayerPrefs.Save();

        playSound();
    }

    /// <summary>
    /// Confines the cursor to the window when on and frees it when off, then stores the choice as 1
    /// or 0.
    /// </summary>
    public void setCursorLock(bool value)
    {
        if (value)
        {
            Cursor.lockState = CursorLockMode.Confined;
        } else
        {
            Cursor.lockState = CursorLockMode.None;
        }

        PlayerPrefs.SetInt("CursorLocked", value ? 1 : 0);
        PlayerPrefs.Save();

        playSound();
    }

    public void setAlternativeTentacleZ(bool value)
    {
        PlayerPrefs.SetInt("AlternativeTentacleZ", value ? 1 : 0);
        PlayerPrefs.Save();

        playSound();
    }

    /// <summary>
    /// Stores the keyboard dropdown's selected index and saves; unlike the other setters it plays
    /// no sound.
    /// </summary>
    public void setKeyboardSettings(float value)
    {
        PlayerPrefs.SetInt("KeyboardSetting", keyboardDropdown.value);
        PlayerPrefs.Save();
    }

    private void playSound()
    {
        if (canPlaySound)
        {
            audioSource.PlayOneShot(changeSound, 2f);
        }
    }

    IEnumerator delayedSoundPrermission()
    {
        yield return new WaitForSeconds(.5f);
        canPlaySound = true;
    }
}
