/*
 * Drives a slider for testing: its value rises from 0 to 1 and falls back over 20 seconds, and the
 * fill colour shifts from red to dark green along with it.
 */
using UnityEngine;
using UnityEngine.UI;

// Untilized in TESTING scene for testing purposes of the slider being filled.
public class FillIdle : MonoBehaviour 
{
    public Image fill;
    private Slider slider;
    private float currentValue;

    private Color fullColor;

    void Start()
    {
        slider = GetComponent<Slider>();
        fullColor = new Color(0, 0.5f, 0.1f);
    }

    void Update()
    {
        // PingPong(Time.time, 10) / 10 gives a 0 to 1 fraction, so pos.x runs from 0 to 10.
        Vector3 pos = Vector3.Lerp(new Vector3(0, 0, 0), new Vector3(10, 0, 0), Mathf.PingPong(Time.time, 10) / 10);
        currentValue = pos.x;

        slider.value = currentValue / 10;

        Color col = Color.Lerp(Color.red, fullColor, currentValue / 10);
        fill.color = col;
    }
}
