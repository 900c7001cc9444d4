/*
 * Scales an attached AudioSource's volume by the stored SFXVolume preference, which defaults to 1,
 * relative to the volume the source had at Start. For example, a volume of 0.8 with a preference
 * of 0.5 plays at 0.4.
 */
using UnityEngine;

public class SFXmodifier : MonoBehaviour
{

    private AudioSource audioSource;
    private float originalVolume;
    private float sfxVolume;

    // Start is called before the first frame update
    void Start()
    {
        if (GetComponent<AudioSource>())
        {
            audioSource = GetComponent<AudioSource>();
            originalVolume = audioSource.volume;
            sfxVolume = PlayerPrefs.GetFloat("SFXVolume", 1);

            setVolume();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // sfxVolume is set only in Start, so once the preference differs, the volume is reapplied
        // every frame.
        if(sfxVolume != PlayerPrefs.GetFloat("SFXVolume", 1))
        {
            setVolume();
        }
    }

    private void setVolume()
    {
        if (GetComponent<AudioSource>())
        {
            audioSource.volume = originalVolume * PlayerPrefs.GetFloat("SFXVolume", 1);
        }
    }
}
