/*
 * Shows a label on the child Text. When setTimer is given true, the text shown after the label
 * counts the minutes and seconds since the call, updated each frame. resetPanel restores the text
 * the panel had at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelSatelite : MonoBehaviour {
    private Text panelText;
    private string idleText;
    private string timerText;
    private bool isTimer;
    private float startTime;

    // Use this for initialization
    void Start() {
        panelText = GetComponentInChildren<Text>();
        idleText = panelText.text;
    }
    
    // Update is called once per frame
    void Update() {
        if (isTimer) {
            float t = Time.time - startTime;
            // For example, 75.4 s shows as "1:15".
            panelText.text = timerText + " " + string.Format("{0}:{1:00}", (int)t / 60, (int)t % 60);
        }
    }

    public void setTimer(string text, bool value) {
        timerText = text;
        isTimer = value;
        startTime = Time.time;
        panelText.text = text;
    }

    public void resetPanel() {
        isTimer = false;
        panelText.text = idleText;
    }
}
