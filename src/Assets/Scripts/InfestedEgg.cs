/*
 * An egg that adds itself to the egg count of MiddlePanelMask's EggPanel when it spawns and
 * removes itself when it bursts. LaserBeam reports hits through setIsHit. While a hit is active
 * the egg grows every frame, and a hit lapses 1.5 s after the last report. At local x scale 136 it
 * explodes once: hides its mesh, plays a sound and is destroyed two seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfestedEgg : MonoBehaviour
{
    public AudioClip explode;
    public AudioClip spawnSound;

    private bool isLaserHit;
    private bool isExploded;
    /// <summary>
    /// Time.time of the most recent setIsHit call, used for the 1.5 s timeout.
    /// </summary>
    private float lastTimeHit;

    private AudioSource audioSource;

    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        if (!GameManager.instance.isGameEnded && !GameManager.instance.isTimeUp)
        {
            audioSource.PlayOneShot(spawnSound, 8.0f * PlayerPrefs.GetFloat("SFXVolume", 1.0f));
        }
        if (GameObject.Find("MiddlePanelMask") != null)
        {
            GameObject.Find("MiddlePanelMask").GetComponent<EggPanel>().addEggs(1);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // No hit reported for 1.5 s ends the hit and stops the sound that setIsHit started.
        if(Time.time - lastTimeHit > 1.5f && isLaserHit)
        {
            audioSource.Stop();
            isLaserHit = false;
        }

        if (isLaserHit)
        {
            // Growth is per frame, not per second, so a 36-unit increase takes 144 frames of
            // continuous hit.
            transform.localScale += new Vector3(0.25f, 0.25f, 0.25f);
        }

        // isExploded keeps the count decrement and explosion sound to a single time; the 2 s
        // destroy delay lets the sound play while the mesh is hidden.
        if (transform.localScale.x >= 136.0f && !isExploded)
        {
            isExploded = true;
            audioSource.Stop();
            if (!GameManager.instance.isGameEnded && !GameManager.instance.isTimeUp)
            {
                audioSource.PlayOneShot(explode, 15.0f * PlayerPrefs.GetFloat("SFXVolume", 1.0f));
            }
            gameObject.GetComponent<MeshRenderer>().enabled = false;
            Destroy(gameObject, 2.0f);
            if (GameObject.Find("MiddlePanelMask") != null)
            {
                GameObject.Find("MiddlePanelMask").GetComponent<EggPanel>().addEggs(-1);
            }
        }
    }

    public void setIsHit(bool value)
    {
        // Audio starts only on the change from not hit to hit, so repeated reports each dwell
        // cycle don't restart it.
        if(!isLaserHit && value && !GameManager.instance.isGameEnded && !GameManager.instance.isTimeUp)
        {
            audioSource.Play();
        }
        isLaserHit = value;
        lastTimeHit = Time.time;
    }
}
