/*
 * Loads build scene 3 in the background behind a loading screen and holds activation until the
 * player presses a key. After a half-second delay, Update mirrors the load progress on the slider
 * and fills it once loading is ready. It then shows the done text and releases the scene on any
 * key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScreenController : MonoBehaviour {

    AsyncOperation ao;
    public Slider progressBar;
    public Text tip;
    public GameObject loadingDoneText;

    private bool startLoading = false;
    private bool loaded;
    // Use this for initialization
    void Start() {
        setTipText();
        ao = SceneManager.LoadSceneAsync(3);
        ao.allowSceneActivation = false;
        StartCoroutine("delayedStartLoading");
    }

    // Update is called once per frame
    void Update() {
        if (startLoading) {
            if (!loaded) {
                progressBar.value = ao.progress;
                // With allowSceneActivation false, Unity holds progress at 0.9 until activation is
                // allowed, so 0.9 is treated as finished.
                if (ao.progress >= 0.9f) {
                    progressBar.value = 1f;
                    loaded = true;
                }
            }
            if (loaded) {
                loadingDoneText.SetActive(true);
                if (Input.anyKey) {
                    ao.allowSceneActivation = true;
                }
            }
        }
    }

    private IEnumerator delayedStartLoading() {
        yield return new WaitForSeconds(.5f);
        startLoading = true;
    }

    private string getSceneToLoad() {
        return "Level1_Intern";
    }

    private void setTipText() {

    }
}
