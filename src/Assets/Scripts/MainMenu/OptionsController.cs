/*
 * Binds the audio options controls to PlayerPrefs. Start loads the saved radio, AI and effects
 * volumes and the subtitle flag into the UI, each setter writes its value back and saves at once,
 * and Update turns two arrow dials to match the stored radio and AI volumes. Volumes are stored at
 * twice the slider value. The click sound stays muted until a coroutine raises canPlaySound half a
 * second after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OptionsController : MonoBehaviour {
    // Audio
    public AudioClip changeSound;

    // Sliders
    public Slider radioSlider;
    public Slider aiSlider;
    public Slider sfxSlider;

    // Toggles
    public Toggle aiSubtitles;

    // Arrows
    public GameObject radioVolArrow;
    public GameObject AIVolArrow;

    // Radio
    public GameObject radio;
    private RadioController radioController;

    // Audio
    private AudioSource audioSource;

    /// <summary>
    /// Until this is set, playSound is silent, so any change callbacks fired while Start fills in
    /// the controls make no sound.
    /// </summary>
    private bool canPlaySound;

    // Use this for initialization
    void Start() {
        audioSource = GetComponent<AudioSource>();
        StartCoroutine(delayedSoundPrermission());

        // Get Radio volume
        radioController = radio.GetComponent<RadioController>();

        // Sliders
        radioSlider.value = PlayerPrefs.GetFloat("RadioVolume", 1f) * .5f;
        // Sliders show half of the stored volume, undoing the setters' doubling; with nothing
        // saved, the default 1.0 shows as 0.5.
        aiSlider.value = PlayerPrefs.GetFloat("AIVolume", 1f) * .5f;
        sfxSlider.value = PlayerPrefs.GetFloat("SFXVolume", 1f) * .5f;
        aiSubtitles.isOn = PlayerPrefs.GetInt("AISubtitles", 1) == 1;
        

    }

    // Update is called once per frame
    void Update()
    {
        // Radio Arrow
        float currentRadioVolSetting = PlayerPrefs.GetFloat("RadioVolume", 1f) * .5f * 300f * -1;
        // The dial's z angle is the slider value times -300 degrees, read back from PlayerPrefs
        // each frame. For example, a stored 1.0 gives 1.0 × 0.5 × 300 = -150°, while x and y are
        // kept.
        radioVolArrow.transform.rotation = Quaternion.Euler(new Vector3(
            radioVolArrow.transform.rotation.eulerAngles.x,
            radioVolArrow.transform.rotation.eulerAngles.y,
            currentRadioVolSetting));

        // AI Arrow
        float currentAIVolSetting = PlayerPrefs.GetFloat("AIVolume", 1f) * .5f * 300f * -1;
        AIVolArrow.transform.rotation = Quaternion.Euler(new Vector3(
            AIVolArrow.transform.rotation.eulerAngles.x,
            AIVolArrow.transform.rotation.eulerAngles.y,
            currentAIVolSetting));
    }

    public void setRadioVolume(float value)
    {
        // Stores twice the slider value, so a slider at 0.5 saves 1.0, the same as the default
        // used when nothing is saved.
        PlayerPrefs.SetFloat("RadioVolume", 2 * value);
        PlayerPrefs.Save();

        // The new value is saved before the radio is told to update.
        radioController.setVolume();
    }

    public void setAIVolume(float value)
    {
        PlayerPrefs.SetFloat("AIVolume", 2 * value);
        PlayerPrefs.Save();
    }

    public void setSFXVolume(float value)
    {
        PlayerPrefs.SetFloat("SFXVolume", 2 * value);
        PlayerPrefs.Save();
    }

    public void setAISubtitles(bool value)
    {
        PlayerPrefs.SetInt("AISubtitles", value ? 1 : 0);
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
        // Half a second after Start, change sounds are allowed.
        canPlaySound = true;
    }
}
