/*
 * Tracks an infestation percentage that rises every frame in proportion to the egg count reported
 * through addEggs, and shows both numbers as UI text. InfestedEgg raises and lowers that count on
 * the object named MiddlePanelMask. Start picks the growth rates from the active scene name. Each
 * updated value is copied into a GameManager score factor; in the two-planet scene each panel
 * writes its own field, chosen by whether its object name contains "Left". Reaching 100 calls
 * GameManager.endLevel(false, 1), and first crossing 85 in the two-planet scene asks AIHelper for
 * a clip that depends on whether the other panel is critical too.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EggPanel : MonoBehaviour
{
    public Text infestationLevel;
    /// <summary>
    /// Percentage from 0 upward, clamped to 100 once it gets there.
    /// </summary>
    private float infestation;
    private int eggs;
    private Text eggCount;
    /// <summary>
    /// Infestation added per egg per frame; in scenes other than the two named in Start both rates
    /// stay at their default of 0, so infestation never rises there.
    /// </summary>
    private float decayFactor;
    private float slowDecayFactor;
    /// <summary>
    /// Latched true the first time infestation reaches 85 and never cleared here; the sibling panel
    /// reads it through getIsCriticalLevel.
    /// </summary>
    private bool isCriticalLevel;


    // Start is called before the first frame update
    void Start()
    {
        // Egg count label, the first Text on this object or its children; the percentage label is
        // assigned separately through infestationLevel.
        eggCount = GetComponentInChildren<Text>();
        infestation = 0.0f;

        if (SceneManager.GetActiveScene().name.Equals("Level2_ShakerLaser"))
        {
            decayFactor = 0.005f;
            slowDecayFactor = 0.002f;
        }
        else if (SceneManager.GetActiveScene().name.Equals("Level10_TwoPlanets"))
        {
            if (name.Contains("Left"))
            {
                decayFactor = 0.003f;
                slowDecayFactor = 0.001f;
            }
            else
            {
                decayFactor = 0.003f;
                slowDecayFactor = 0.001f;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Infestation only advances while the level is running, not paused, not timed out and not
        // ended.
        if (GameManager.instance.isLevelStarted && !GameManager.instance.isLevelPaused && !GameManager.instance.isTimeUp && !GameManager.instance.isGameEnded)
        {
            // With no eggs the value holds and neither the label nor the score factor is
            // refreshed.
            if (eggs > 0)
            {
                // Above 90 the slower rate applies, e.g. 3 eggs in Level2 add 0.015 per frame
                // below 90 but only 0.006 above it.
                if (infestation > 90.0f)
                {
                    infestation += slowDecayFactor * eggs;
                }
                else
                {
                    infestation += decayFactor * eggs;
                }
                
                // F0 rounds to a whole percent, so 84.6 shows as "85%".
                infestationLevel.text = infestation.ToString("F0") + "%";
                if (SceneManager.GetActiveScene().name.Equals("Level10_TwoPlanets"))
                {
                    if (name.Contains("Left"))
                    {
                        GameManager.instance.scoreFactor1 = infestation;
                    }
                    else
                    {
                        GameManager.instance.scoreFactor2 = infestation;
                    }
                }
                else
                {
                    GameManager.instance.scoreFactor1 = infestation;
                }
                
            }

            // Checked even with zero eggs; the clamp holds the value at 100 while endLevel is
            // called.
            if (infestation >= 100.0f)
            {
                infestation = 100.0f;
                GameManager.instance.endLevel(false, 1);
            }

            // The latch is set in every scene, but audio is only requested in the two-planet
            // scene.
            if (infestation >= 85.0f && !isCriticalLevel)
            {
                isCriticalLevel = true;
                if (SceneManager.GetActiveScene().name.Equals("Level10_TwoPlanets"))
                {
                    if (name.Contains("Left"))
                    {
                        // The left panel checks MiddlePanelMask and the other checks
                        // LeftPanelMask: clip 5 if that panel is already critical, otherwise clip
                        // 4 (left) or 3 (other).
                        if(GameObject.Find("MiddlePanelMask").GetComponent<EggPanel>().getIsCriticalLevel() == true)
                        {
                            GameObject.Find("AIHelper").GetComponent<AIHelper>().playAudio(5);
                        }
                        else
                        {
                            GameObject.Find("AIHelper").GetComponent<AIHelper>().playAudio(4);
                        }
                    }
                    else
                    {
                        if (GameObject.Find("LeftPanelMask").GetComponent<EggPanel>().getIsCriticalLevel() == true)
                        {
                            GameObject.Find("AIHelper").GetComponent<AIHelper>().playAudio(5);
                        }
                        else
                        {
                            GameObject.Find("AIHelper").GetComponent<AIHelper>().playAudio(3);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Value may be negative (InfestedEgg passes -1 when it explodes); the count has no lower bound
    /// here.
    /// </summary>
    public void addEggs(int value)
    {
        eggs += value;
        eggCount.text = eggs.ToString();
    }

    public bool getIsCriticalLevel()
    {
        return isCriticalLevel;
    }
}
