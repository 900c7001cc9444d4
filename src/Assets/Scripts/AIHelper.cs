using UnityEngine;
using UnityEngine.UI;

public class AIHelper : MonoBehaviour
{
    public AudioClip[] voiceLines;
    public string[] subtitles;
    public Text subtitleText;

    private AudioSource audioSource;
    private float originalVolume;

    // Use this for initialization
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        originalVolume = audioSource.volume;
        subtitleText.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Hide the subtitle once the line is over
        if (!audioSource.isPlaying)
        {
            subtitleText.enabled = false;
        }
    }

    public void playAudio(int id)
    {
        // The same line still playing is left alone
        if (audioSource.isPlaying && audioSource.clip == voiceLines[id]) return;

        audioSource.Stop();
        audioSource.clip = voiceLines[id];
        setVolume();
        audioSource.Play();

        subtitleText.text = subtitles[id];
        setSubtitles();
    }

    public void setVolume()
    {
        audioSource.volume = originalVolume * PlayerPrefs.GetFloat("AIVolume", 1f);
    }

    public void setSubtitles()
    {
        subtitleText.enabled = audioSource.isPlaying && PlayerPrefs.GetInt("AISubtitles", 1) == 1;
    }
}
