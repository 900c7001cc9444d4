/*
 * Heats a diamond while isHeatingUp and cools it otherwise, tinting its material from its first
 * colour toward red by heat out of 100. While heating, it raises GameManager's scoreFactor1 to its
 * own heat, adds one to scoreFactor2 when it first passes 85, and ends the level at 100. coolDown
 * stops the heating, clears that 85 latch and sets canBeHeated false for 10 s.
 */
using UnityEngine;

public class DiamondController : MonoBehaviour
{
    public bool isHeatingUp;
    public bool canBeHeated;

    private float heat;
    private bool isCriticalHeat;
    private float coolDownTime;
    private Material material;
    private Color originalColour;

    // Start is called before the first frame update
    void Start()
    {
        isHeatingUp = false;
        canBeHeated = true;
        heat = 0;
        material = GetComponent<Renderer>().material;
        originalColour = material.GetColor("_Color");
    }

    // Update is called once per frame
    void Update()
    {
        if (isHeatingUp)
        {
            if (!GameManager.instance.isGameEnded && !GameManager.instance.isTimeUp)
            {
                // From 0, heat reaches 85 after 34 s and 100 after 40 s.
                heat += 2.5f * Time.deltaTime;

                // scoreFactor1 keeps the highest heat any diamond has reached.
                if (heat > GameManager.instance.scoreFactor1)
                {
                    GameManager.instance.scoreFactor1 = heat;
                }

                if (heat >= 85.0f && !isCriticalHeat)
                {
                    // The latch makes scoreFactor2 rise only once per heating run; coolDown clears
                    // it.
                    isCriticalHeat = true;
                    GameManager.instance.scoreFactor2 += 1;
                }

                if (heat >= 100.0f)
                {
                    heat = 100.0f;
                    GameManager.instance.scoreFactor1 = heat;
                    GameManager.instance.endLevel(false, 1);
                }
            }
        }
        else if (heat > 0)
        {
            // Cooling is four times faster: from 100, heat reaches 0 in 10 s.
            heat -= 10.0f * Time.deltaTime;
            if (heat < 0)
            {
                heat = 0;
            }
        }

        // Diamond glows red with heat
        material.SetColor("_Color", Color.Lerp(originalColour, Color.red, heat / 100.0f));

        // Cooled diamond can be heated again after a while
        if (!canBeHeated && Time.time - coolDownTime >= 10f)
        {
            // The 10 s are counted from the last coolDown call.
            canBeHeated = true;
        }
    }

    public void startHeating()
    {
        isHeatingUp = true;
    }

    public void coolDown()
    {
        isHeatingUp = false;
        isCriticalHeat = false;
        canBeHeated = false;
        coolDownTime = Time.time;
    }
}
