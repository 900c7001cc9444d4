/*
 * Plays projector sound in three phases. startProjecting plays the start clip once and, after that
 * clip's length, loops the middle clip unless cancelPlaying was set in the meantime. endProjecting
 * stops the source and plays the ending clip, and endProjectingNow only stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjectorController : MonoBehaviour {
    public AudioClip projectorStarting, projectorMid, projectorEnding;
    private AudioSource audioSource;
    private bool cancelPlaying;

	// Use this for initialization
	void Start () {
        audioSource = gameObject.GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void startProjecting()
    {
        // Clears an earlier cancel so that this run's loop can start.
        setCancelPlaying(false);
        audioSource.PlayOneShot(projectorStarting);
        StartCoroutine("continueProjecting", projectorStarting.length);
    }

    public void endProjecting()
    {
        audioSource.Stop();
        audioSource.PlayOneShot(projectorEnding);
    }

    public void endProjectingNow()
    {
        audioSource.Stop();
    }

    IEnumerator continueProjecting(float clipDuration)
    {
        yield return new WaitForSeconds(clipDuration);
        if (!cancelPlaying)
        {
            audioSource.clip = projectorMid;
            audioSource.loop = true;
            audioSource.Play();
        }
    }

    public void setCancelPlaying(bool value)
    {
        cancelPlaying = value;
    }
}
