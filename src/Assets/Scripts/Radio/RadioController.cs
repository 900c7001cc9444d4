/*
 * Plays music clips through one AudioSource at a per-track factor times the saved "RadioVolume"
 * preference. Update starts the staticSoundAndNewSong coroutine whenever nothing is playing, which
 * plays static and then a random track; tentacle hits and changeSong can cut in. The
 * searchingNewSong flag is shared by all these paths so only one switch runs at a time. On
 * Level11_Soundwave, track 13 also switches on a per-frame effect on two scene panels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RadioController : MonoBehaviour
{
    /// <summary>
    /// Index into radioCustomVolume and the id passed to getSongById; getRandomSong compares
    /// against it to avoid repeating a track.
    /// </summary>
    private int currentSong;

    /// <summary>
    /// True while a static-then-song switch is pending, so Update and collisions don't start a
    /// second coroutine.
    /// </summary>
    private bool searchingNewSong;
    private bool isRadioPaused;

    public AudioClip staticSound; // This is played in between tracks, imitating tuning the radio.
    public AudioClip song1, song2, song3, song4, song5, song6, song7, song8, song9, song10, song11, song12, forestChill;
    private AudioSource audioSource;
    
    /// <summary>
    /// Player's "RadioVolume" preference; it is multiplied by the track factor whenever volume is
    /// set, and Update lowers it once time is up.
    /// </summary>
    private float radioVolume; 
    // Adjusting each track volume to similar loudness so the volume of the radio sounds the same throughout all the tracks.
    private float[] radioCustomVolume = { 1.0f, 0.25f, 1.0f, 0.3f, 0.4f, 0.4f, 2.0f, 0.06f, 1.0f, 5f, 0.3f, 0.7f, 0.07f, 1.0f };


    /// <summary>
    /// Set by changeSong(13) on Level11_Soundwave and cleared when getRandomSong leaves track 13.
    /// </summary>
    private bool isCustomLevelAction = false;

	void Start() 
	{
        // Scenes have different radio behavior. On Level3_Robbery the radio starts with the forestChill song,
        // on other scenes it starts with song10.
        radioVolume = PlayerPrefs.GetFloat("RadioVolume", 1.0f);
        audioSource = GetComponent<AudioSource>();

        if (SceneManager.GetActiveScene().name.Equals("Level3_Robbery"))
        {
            currentSong = 0;
            audioSource.PlayOneShot(forestChill);
            // forestChill gets a fixed 0.6 factor here rather than a table entry, since
            // currentSong is 0.
            audioSource.volume = 0.6f * radioVolume;
        }
        else
        {
            currentSong = 10;
            audioSource.PlayOneShot(song10);
            
            audioSource.volume = radioCustomVolume[currentSong] * radioVolume;       
        }

        
    }
	
	void Update() 
	{
        if (GameManager.instance != null)
        {
            // Fades at 0.25 per second; starting from 1.0 it reaches the 0.05 floor after about
            // 3.8 seconds.
            if (GameManager.instance.isTimeUp && radioVolume > 0.05f)
            {
                radioVolume -= 0.25f * Time.deltaTime;
                audioSource.volume = radioCustomVolume[currentSong] * radioVolume;
            }

            if (GameManager.instance.isGameEnded)
            {
                audioSource.Pause();
            }

            // When the song is finished, a new song is played.
            if (!audioSource.isPlaying && !searchingNewSong && !GameManager.instance.isGameEnded)
            {
                searchingNewSong = true;
                StartCoroutine("staticSoundAndNewSong");
            }

        }
        else if (!audioSource.isPlaying && !searchingNewSong && !isRadioPaused)
        {
            // Without a GameManager, setIsRadioPaused(true) keeps the radio silent once the clip
            // ends; with one, the pause flag is not checked.
            searchingNewSong = true;
            StartCoroutine("staticSoundAndNewSong");
        }

        if (isCustomLevelAction)
        {
            if (SceneManager.GetActiveScene().name.Equals("Level11_Soundwave"))
            {
                // Runs every frame while track 13 is active.
                GameObject.Find("LeftPanelMask").GetComponent<PanelMusicPlanet>().decreaseHealth(4);
            }

        }
        
    }

    void OnCollisionEnter(Collision collision)
    {
        // When the alien attacks the radio the song is changed randomly. 
        if (collision.relativeVelocity.magnitude > 6f)
        {
            // Only counts when a track is playing and no switch is pending, so repeated hits
            // during the static are ignored.
            if (collision.gameObject.tag.Equals("Tentacle") && !searchingNewSong && audioSource.isPlaying)
            {
                searchingNewSong = true;
                audioSource.Stop();
                StartCoroutine("staticSoundAndNewSong");
            }
        }
    }

    IEnumerator staticSoundAndNewSong()
    {
        // Static plays at a fixed 0.3 factor; getRandomSong then sets the new track's volume
        // before it plays.
        audioSource.volume = 0.3f * radioVolume;
        audioSource.PlayOneShot(staticSound);
        yield return new WaitForSeconds(staticSound.length);
        // Stop before the next PlayOneShot so the new clip is not layered over leftover static.
        audioSource.Stop();
        audioSource.PlayOneShot(getRandomSong());
        searchingNewSong = false;
    }

    public void changeSong(int id)
    {
        if (SceneManager.GetActiveScene().name.Equals("Level11_Soundwave"))
        {
            if (id == 13 && GameObject.Find("MiddlePanelMask") != null)
            {
                isCustomLevelAction = true;
                GameObject.Find("MiddlePanelMask").GetComponent<NoiseSource>().setTexture("radio");
            }
        }

        // An id of 0 or below asks for a random track through the static transition instead of a
        // specific one.
        if (id > 0)
        {

            // changeSong can be called before Start has cached the AudioSource.
            if (audioSource == null)
            {
                audioSource = GetComponent<AudioSource>();
            }

            // Stopping by name works because every start of this coroutine uses the string form;
            // without it a pending switch would replace the chosen track once its static ends.
            StopCoroutine("staticSoundAndNewSong");
            audioSource.Stop();
            currentSong = id;
            audioSource.volume = radioCustomVolume[currentSong] * radioVolume;
            audioSource.PlayOneShot(getSongById(id));
            searchingNewSong = false;
        }
        else
        {
            searchingNewSong = true;
            StartCoroutine("staticSoundAndNewSong");
        }
        
    }

    AudioClip getRandomSong()
    {
        if (SceneManager.GetActiveScene().name.Equals("Level11_Soundwave"))
        {
            if (currentSong == 13 && GameObject.Find("MiddlePanelMask") != null)
            {
                isCustomLevelAction = false;
                GameObject.Find("MiddlePanelMask").GetComponent<NoiseSource>().setTexture("");
            }
        }

        // The integer Range excludes its upper bound, so picks are 1 to 12 and forestChill (13)
        // never comes up at random; a pick equal to the current track draws again.
        int nextSong = Random.Range(1, 13);
        if (currentSong == nextSong)
        {
            return getRandomSong();
        }
        else
        {
            currentSong = nextSong;
            audioSource.volume = radioCustomVolume[nextSong] * radioVolume;
            return getSongById(nextSong);
        }
    }

    AudioClip getSongById(int id)
    {
        switch (id)
        {
            case 1:
                return song1;
            case 2:
                return song2;
            case 4:
                return song4;
            case 5:
                return song5;
            case 6:
                return song6;
            case 7:
                return song7;
            case 8:
                return song8;
            case 9:
                return song9;
            case 10:
                return song10;
            case 11:
                return song11;
            case 12:
                return song12;
            case 13:
                return forestChill;
            // Id 3 and any other id without a case land here; currentSong becomes 3 so later
            // volume updates use track 3's factor.
            default:
                currentSong = 3;
                return song3;
        }
    }

    /// <summary>
    /// Rereads the saved preference and reapplies it to the current track; if the AudioSource isn't
    /// cached yet, only the stored value changes.
    /// </summary>
    public void setVolume()
    {
        radioVolume = PlayerPrefs.GetFloat("RadioVolume", 1.0f);

        if (audioSource != null)
        {
            audioSource.volume = radioVolume * radioCustomVolume[currentSong];
        }
    }

    public void setIsRadioPaused(bool value)
    {
        isRadioPaused = value;
    }

}
