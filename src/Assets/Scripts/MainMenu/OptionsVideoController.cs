/*
 * Ties the video options UI to Screen, QualitySettings and PlayerPrefs. Start fills the resolution
 * dropdown from Screen.resolutions and restores each dropdown from its saved value, or from the
 * live QualitySettings when nothing is saved. Each setter applies its change at once, stores it
 * and plays the click sound, which stays muted until half a second after Start. Dropdown indexes
 * are saved as floats, so reads cast them back to int.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OptionsVideoController : MonoBehaviour
{
    // Audio
    public AudioClip changeSound;

    // Toggle
    public Toggle fullscreenToggle;

    // Drop Downs
    public Dropdown resolutionDropdown;
    public Dropdown antialiasingDropdown;
    public Dropdown vSyncDropdown;
    public Dropdown qualityTextureDropdown;

    // Resolutions
    public Resolution[] resolutions;

    // Audio
    private AudioSource audioSource;

    private bool canPlaySound;

    // Use this for initialization
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        StartCoroutine(delayedSoundPrermission());

        // Set the toggle
        fullscreenToggle.isOn = Screen.fullScreen;

        // Get all screen resolutions
        resolutions = Screen.resolutions;

        // Each resolution's ToString text becomes one option, in array order, so a dropdown index
        // can index resolutions directly.
        foreach (Resolution resolution in resolutions)
        {
            resolutionDropdown.options.Add(new Dropdown.OptionData(resolution.ToString()));
        }
        resolutionDropdown.Show();
        resolutionDropdown.Hide();

        // Drop Downs
        resolutionDropdown.value = (int)PlayerPrefs.GetFloat("ResolutionIndex");

        // A saved value of -1 (the default) means nothing is stored; then the index is half the
        // current sample count, e.g. 4 samples gives index 2, which setAntialiasing turns back
        // into 2^2 = 4.
        antialiasingDropdown.value = (int)PlayerPrefs.GetFloat("AntiAliasing", -1) != -1 ? (int)PlayerPrefs.GetFloat("AntiAliasing") : QualitySettings.antiAliasing/2;
        
        // With nothing saved, this shows the current vSyncCount as the index.
        vSyncDropdown.value = (int)PlayerPrefs.GetFloat("vSyncOption", -1) != -1 ? (int)PlayerPrefs.GetFloat("vSyncOption") : QualitySettings.vSyncCount;

        // With nothing saved, this shows the current masterTextureLimit, where 0 means full-size
        // textures and each step halves them.
        qualityTextureDropdown.value = (int)PlayerPrefs.GetFloat("QualityTexture", -1) != -1 ? (int)PlayerPrefs.GetFloat("QualityTexture") : QualitySettings.masterTextureLimit;
    }

    public void setFullscreen(bool value)
    {
        Screen.fullScreen = value;

        PlayerPrefs.SetInt("Fullscreen", value ? 1 : 0);
        PlayerPrefs.Save();

        playSound();

        // When leaving fullscreen, the monitor's current resolution is applied in windowed mode.
        if (!value)
        {
            Resolution resolution = Screen.currentResolution;
            Screen.SetResolution(resolution.width, resolution.height, value);
        }
    }

    /// <summary>
    /// Looks up the width and height at the dropdown's index in resolutions and keeps the current
    /// fullscreen mode; the index is saved as a float.
    /// </summary>
    public void setResolution(bool value)
    {
        if (resolutions != null)
        {
            Screen.SetResolution(
            resolutions[resolutionDropdown.value].width,
            resolutions[resolutionDropdown.value].height,
            Screen.fullScreen);

            PlayerPrefs.SetFloat("ResolutionIndex", resolutionDropdown.value);
            PlayerPrefs.Save();

            playSound();
        }
    }

    public void setAntialiasing(float value)
    {
        // Sample count is 2 raised to the dropdown index, e.g. index 0 → 1, index 2 → 4, index 3 →
        // 8.
        QualitySettings.antiAliasing = (int)(Mathf.Pow(2, antialiasingDropdown.value));

        PlayerPrefs.SetFloat("AntiAliasing", antialiasingDropdown.value);
        PlayerPrefs.Save();

        playSound();
    }

    public void setVSync(int value)
    {
        // The dropdown index is used as the vSyncCount directly.
        QualitySettings.vSyncCount = vSyncDropdown.value;

        PlayerPrefs.SetFloat("vSyncOption", vSyncDropdown.value);
        PlayerPrefs.Save();

        playSound();
    }

    public void setQualityTexture(int value)
    {
        // Index 0 keeps full texture size, and each higher index halves it once more.
        QualitySettings.masterTextureLimit = qualityTextureDropdown.value;

        PlayerPrefs.SetFloat("QualityTexture", qualityTextureDropdown.value);
        PlayerPrefs.Save();

        playSound();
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
