/*
 * Mirrors the city's health on a panel with a tachometer texture, a slider and a red-to-green fill
 * colour. When health falls into the danger bands it fades a red background in and back out, and
 * below 18 it also triggers AI helper clip 2. Both alerts fire once and rearm only when health
 * climbs back to 50 or more.
 */
using UnityEngine;
using UnityEngine.UI;

public class CityPanelController : MonoBehaviour
{
    public GameObject City;
    public Texture happy;
    public Texture medium;
    public Texture sad;
    public Slider healthBar;
    public Image Fill;

    private CityController cityController;
    private RawImage img;
    private RawImage backgroundImage;
    private bool canAIWarn;
    private bool canFlash;
    private bool isRedZone;
    private AIHelper aiHelper;

    // Start is called before the first frame update
    void Start()
    {
        cityController = City.GetComponent("CityController") as CityController;
        // Relies on child order: child 0 holds the background overlay and child 2 holds the
        // tachometer image.
        backgroundImage = this.gameObject.transform.GetChild(0).GetComponentInChildren<RawImage>();
        img = this.gameObject.transform.GetChild(2).GetComponentInChildren<RawImage>();
        aiHelper = GameObject.FindGameObjectWithTag("AIHelper").GetComponent<AIHelper>();
        canAIWarn = true;

    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.instance.isLevelStarted && !GameManager.instance.isLevelPaused)
        {
            // Alpha rises by 0.007 per frame until it reaches 0.45, which takes about 65 frames.
            // The block below then fades it back down at the same rate and clamps it at 0.
            if (isRedZone)
            {
                Color endColor = backgroundImage.color;
                endColor.a += 0.007f;
                backgroundImage.color = endColor;

                if (endColor.a >= 0.45f)
                {
                    isRedZone = false;
                }
            }

            if (!isRedZone)
            {
                if (backgroundImage.color.a != 0)
                {
                    Color endColor = backgroundImage.color;
                    endColor.a -= 0.007f;
                    backgroundImage.color = endColor;

                    if (endColor.a <= 0f)
                    {
                        endColor.a = 0f;
                        backgroundImage.color = endColor;
                        isRedZone = false;
                    }
                }
            }


            // Tachometer is in place for a quick reference to
            // City state and also stylistic purposes
            if (cityController.heath >= 70)
            {
                img.texture = happy;
            }
            else if (cityController.heath >= 35)
            {
                img.texture = medium;
                // canFlash starts false, so the below-35 flash can only fire after health has been
                // seen between 50 and 70.
                if (cityController.heath >= 50)
                {
                    canAIWarn = true;
                    canFlash = true;
                }
            }
            else
            {
                img.texture = sad;
                // Two separate latches apply here. canFlash fires the flash on the first drop
                // below 35, and canAIWarn fires the voice warning plus another flash below 18.
                if (cityController.heath < 18 && canAIWarn && !GameManager.instance.isGameEnded && !GameManager.instance.isTimeUp)
                {
                    canAIWarn = false;
                    aiHelper.playAudio(2);
                    isRedZone = true;
                }
                if (cityController.heath < 35 && canFlash && !GameManager.instance.isGameEnded && !GameManager.instance.isTimeUp)
                {
                    canFlash = false;
                    isRedZone = true;
                }
            }
            // A health of 60 gives a slider value of 0.6 and a fill colour 60% of the way from red
            // to green.
            healthBar.value = cityController.heath / 100f;
            Color healthColor = Color.Lerp(Color.red, Color.green, cityController.heath / 100f);
            Fill.color = healthColor;
        }
    }
}
