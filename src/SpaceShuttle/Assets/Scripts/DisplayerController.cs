/*
 * Plays a timed credits slideshow with its music. playCredits starts the audio and a coroutine
 * that shows slides[0] after one second. For each remaining slide, the coroutine hides the current
 * one with a switch sound, waits one second, shows the next and holds it for seven seconds.
 * stopCredits halts the audio and the coroutines and hides the slide that currentIndex points at.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DisplayerController : MonoBehaviour {
    public AudioClip slideSwitchSound;
    public GameObject[] slides;
    public GameObject slideBackground;

    private int currentIndex;
    private AudioSource audioSource;
    private MovieTexture movieTexture;
    private int vsyncprevious;
    
    // Use this for initialization
    void Start() {
        audioSource = GetComponent<AudioSource>();
    }
    
    // Update is called once per frame
    void Update() {
        
    }

    public void playCredits() {
        audioSource.Play();
        currentIndex = 0;
        StartCoroutine(creditsRoutine());
    }

    public void stopCredits() {
        audioSource.Stop();
        StopAllCoroutines();
        slideBackground.SetActive(false);
        slides[currentIndex].SetActive(false);
    }

    private IEnumerator creditsRoutine() {
        yield return new WaitForSeconds(1f);
        slideBackground.SetActive(true);
        slides[0].SetActive(true);
        yield return new WaitForSeconds(3f);

        
        // The loop runs Length-1 times because slides[0] is already showing. With 4 slides, slides
        // 1 to 3 follow, and showSlide's increment ends at index 3, inside the array.
        for(int i = 0; i < slides.Length-1; i++) {
            hideSlide();
            yield return new WaitForSeconds(1f);
            showSlide();
            yield return new WaitForSeconds(7f);
        }

    }

    private void hideSlide() {
        slideBackground.SetActive(false);
        slides[currentIndex].SetActive(false);
        audioSource.PlayOneShot(slideSwitchSound);
    }

    private void showSlide() {
        currentIndex++;
        slideBackground.SetActive(true);
        slides[currentIndex].SetActive(true);
    }
}
