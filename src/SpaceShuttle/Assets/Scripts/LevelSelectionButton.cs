/*
 * Fills a shared level preview panel while the pointer is over a level button. On enter, it shows
 * the preview object and puts this button's texture into its RawImage. It then rebuilds three
 * labels from fixed prefixes plus a title, a saved best score and a saved grade, all chosen by the
 * GameObject's name. On exit, it resets the labels to their bare prefixes. The labels are found by
 * child order, so levelInfo's first three children must carry Text components in name, score,
 * grade order.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LevelSelectionButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler{
    public GameObject levelImage;
    public GameObject levelInfo;
    public Texture levelTexture;

    private RawImage img;
    private Text levelName, levelScore, performanceGrade;

    // Use this for initialization
    void Start() {
        // If a child is missing or has no Text, GetComponent leaves that field null, and the first
        // hover throws when it sets the label's text.
        img = levelImage.GetComponentInChildren<RawImage>();
        levelName = levelInfo.transform.GetChild(0).GetComponent<Text>();
        levelScore = levelInfo.transform.GetChild(1).GetComponent<Text>();
        performanceGrade = levelInfo.transform.GetChild(2).GetComponent<Text>();
    }
    
    // Update is called once per frame
    void Update() {
        
    }

    public void OnPointerEnter(PointerEventData eventData) {
        if (levelImage != null) {
            // Activated on every hover; nothing in this class deactivates it again.
            levelImage.SetActive(true);
        }
        img.texture = levelTexture;
        // The labels are reset to their prefixes before appending, so repeated hovers do not stack
        // titles and scores onto the previous text.
        levelName.text = "Level Name: ";
        levelScore.text = "Best Score: ";
        performanceGrade.text = "Performance Grade: ";
        // Names are compared exactly and case-sensitively. A button whose name matches none of the
        // branches shows only the three prefixes.
        if (gameObject.name.Equals("Level1")) {
            levelName.text += "The First Day";
            // Missing keys fall back to 0 for the score and an empty string for the grade, so an
            // unplayed level reads "Best Score: 0" with a blank grade.
            levelScore.text += PlayerPrefs.GetFloat("Level1HighScore", 0f);
            performanceGrade.text += PlayerPrefs.GetString("Level1PerformanceGrade", string.Empty);
        }
        else if (gameObject.name.Equals("Level2")) {
            levelName.text += "Shake It";
            levelScore.text += PlayerPrefs.GetFloat("Level2HighScore", 0f);
            performanceGrade.text += PlayerPrefs.GetString("Level2PerformanceGrade", string.Empty);
        }
        else if (gameObject.name.Equals("Level3")) {
            levelName.text += "This Is Robbery";
            levelScore.text += PlayerPrefs.GetFloat("Level3HighScore", 0f);
            performanceGrade.text += PlayerPrefs.GetString("Level3PerformanceGrade", string.Empty);
        }
        else if (gameObject.name.Equals("Level4")) {
            levelName.text += "Squeeze It";
            levelScore.text += PlayerPrefs.GetFloat("Level4HighScore", 0f);
            performanceGrade.text += PlayerPrefs.GetString("Level4PerformanceGrade", string.Empty);
        }
        else if (gameObject.name.Equals("Level5")) {
            levelName.text += "Drone";
            levelScore.text += PlayerPrefs.GetFloat("Level5HighScore", 0f);
            performanceGrade.text += PlayerPrefs.GetString("Level5PerformanceGrade", string.Empty);
        }
        else if (gameObject.name.Equals("Level6")) {
            levelName.text += "Spaaaaace";
            levelScore.text += PlayerPrefs.GetFloat("Level7HighScore", 0f);
            performanceGrade.text += PlayerPrefs.GetString("Level7PerformanceGrade", string.Empty);
        }
        else if (gameObject.name.Equals("Level7")) {
            levelName.text += "Night Shift";
            levelScore.text += PlayerPrefs.GetFloat("Level8HighScore", 0f);
            performanceGrade.text += PlayerPrefs.GetString("Level8PerformanceGrade", string.Empty);
        }
        else if (gameObject.name.Equals("Level8")) {
            levelName.text += "Flat Earth";
            levelScore.text += PlayerPrefs.GetFloat("Level9HighScore", 0f);
            performanceGrade.text += PlayerPrefs.GetString("Level9PerformanceGrade", string.Empty);
        }
        else if (gameObject.name.Equals("Level9")) {
            levelName.text += "Two Planets One Intern";
            levelScore.text += PlayerPrefs.GetFloat("Level10HighScore", 0f);
            performanceGrade.text += PlayerPrefs.GetString("Level10PerformanceGrade", string.Empty);
        }
        else if (gameObject.name.Equals("Level10")) {
            levelName.text += "The Musical";
            levelScore.text += PlayerPrefs.GetFloat("Level11HighScore", 0f);
            performanceGrade.text += PlayerPrefs.GetString("Level11PerformanceGrade", string.Empty);
        }
        else if (gameObject.name.Equals("Level11")) {
            levelName.text += "Shooting Gallery";
            levelScore.text += PlayerPrefs.GetFloat("Level12HighScore", 0f);
            performanceGrade.text += PlayerPrefs.GetString("Level12PerformanceGrade", string.Empty);
        }
    }

    /// <summary>
    /// Only the three labels are reset here; the preview object stays active and keeps the last
    /// texture.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData) {
        if (levelImage != null) {
        }
        levelName.text = "Level Name: ";
        levelScore.text = "Best Score: ";
        performanceGrade.text = "Performance Grade: ";
    }
}
