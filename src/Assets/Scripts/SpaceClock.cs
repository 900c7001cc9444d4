/*
 * Counts down the level time on a UI Text and ends the level when it runs out, winning only if
 * PlanetPart5 is placed and hammered. finishEarly records the remaining time as a score and cuts
 * the clock to 19 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpaceClock : MonoBehaviour {

    private Text timeText;
    private float startTime;
    private float levelTime;

    // Use this for initialization
    void Start () {
        timeText = gameObject.GetComponent<Text>();
        setSpaceClock();
    }
	
	// Update is called once per frame
	void Update () {
        if (GameManager.instance.isLevelStarted && !GameManager.instance.isLevelPaused) {
            float t = levelTime - (Time.time - startTime);
            
            if(t >= 0) {
                // For example, 125.7 seconds left shows "2:05"; negative time is not displayed.
                timeText.text = string.Format("{0}:{1:00}", (int)t / 60, (int)t % 60);
            }

            // The end check runs only while the GameManager flags show the game is still going.
            if (t <= 0 && !GameManager.instance.isGameEnded && !GameManager.instance.isTimeUp) {
                if (GameObject.Find("PlanetPart5") != null) {
                    PlannetPartController planetPart = GameObject.Find("PlanetPart5").GetComponent<PlannetPartController>();
                    if (planetPart.getIsInPosition() && planetPart.getIsHammered()) {
                        GameManager.instance.endLevel(true, 1);
                    }
                    else {
                        GameManager.instance.endLevel(false, 2);
                    }
                }
                else {
                    Debug.Log("ERROR: LAST PLANET PART NOT FOUND");
                    GameManager.instance.endLevel(false, 2);
                }
            }
        }
    }

    public void setSpaceClock() {
        levelTime = 305;
        startTime = Time.time;
        // Starts high so that smaller values recorded later can replace it.
        GameManager.instance.scoreFactor1 = 10000f;
    }

    public void finishEarly() {
        GameManager.instance.scoreFactor2 = levelTime - (Time.time - startTime);
        // Sets levelTime to elapsed time plus 19, so 19 seconds remain; for example, at 100 s
        // elapsed, 205 is stored as scoreFactor2 and levelTime becomes 119.
        levelTime = levelTime - (levelTime - (Time.time - startTime) - 19);
        GameObject.Find("AIHelper").GetComponent<AIHelper>().playAudio(6);
        GameManager.instance.setAllowLevelActions(false, false);
    }
}
