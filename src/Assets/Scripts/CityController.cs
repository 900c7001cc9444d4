/*
 * Tracks city health, which heals while the red light is within 0.45 units and drains otherwise.
 * The level ends with code 2 when health hits zero. Changes are applied per frame, not scaled by
 * frame time.
 */
using UnityEngine;
using UnityEngine.UI;

public class CityController : MonoBehaviour
{
    public GameObject redLight;
    public float heath = 100f;
    private float lowestHeathValue = 100f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.instance.isLevelStarted && !GameManager.instance.isLevelPaused)
        {
            float distance = Vector3.Distance(redLight.transform.position, this.transform.position);
            if (distance <= 0.45)
            {
                heath = heath + 0.15f;
                if (heath > 100f)
                {
                    heath = 100f;
                }
            }
            else
            {
                // Above 20 the drain is 0.031 per frame, or 0.038 on a nonzero difficulty. From
                // 100 on easy, health reaches 20 after about 2581 frames, and the slower 0.01 rate
                // then needs 2000 more frames to reach 0.
                if (heath > 20)
                {
                    if (PlayerPrefs.GetInt("DifficultySetting", 0) != 0)
                    {
                        heath = heath - 0.038f;
                    }
                    else
                    {
                        heath = heath - 0.031f;
                    }
                } else
                {
                    heath = heath - 0.01f;
                }
                if (heath < 0f)
                {
                    heath = 0f;
                    GameManager.instance.endLevel(false, 2);
                }
            }

            // Keep track of the lowest value of the city heath in order to apply it in scoreboard calculations
            if (heath < lowestHeathValue && !GameManager.instance.isGameEnded && !GameManager.instance.isTimeUp)
            {
                // scoreFactor1 only ever goes down, and it stops updating once the game has ended
                // or time is up.
                lowestHeathValue = heath;
                GameManager.instance.scoreFactor1 = lowestHeathValue;
            }
        }
    }
}
