/*
 * Keeps a 0 to 100 laser energy that drains every frame while the level is started and not paused,
 * and switches the object tagged LaserBeam off when energy hits zero. Energy comes back through
 * addEnergy, which ShakerController calls. The value is shown as a slider and as a fill colour
 * from red to green.
 */
using UnityEngine;
using UnityEngine.UI;

public class LaserEnergyPanel : MonoBehaviour
{
    public Slider energyBar;
    public Image Fill;

    private float energy;
    private bool isActive;

    private GameObject laserBeam;

    private bool energyDepletedOnce;

    // Start is called before the first frame update
    void Start()
    {
        laserBeam = GameObject.FindGameObjectWithTag("LaserBeam");
        energy = 100.0f;
        energyDepletedOnce = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(GameManager.instance.isLevelStarted && !GameManager.instance.isLevelPaused)
        {
            // Drains at 0.025 per frame unless the pistol holding the beam is picked up, which
            // doubles it to 0.05; a missing beam counts as not picked up.
            if ((laserBeam != null && !laserBeam.transform.parent.GetComponent<LaserPistolController>().isPickedUp) || laserBeam == null)
            {
                energy -= 0.025f;
            }
            else
            {
                energy -= 0.05f;
            }
            if (energy <= 0.0f)
            {
                energy = 0.0f;
                // isActive is recomputed every frame, so any recharge above zero turns the beam
                // back on.
                isActive = false;
            }
            else
            {
                isActive = true;
            }

            if (laserBeam != null)
            {
                laserBeam.SetActive(isActive);
            }
            else
            {
                // FindGameObjectWithTag does not find inactive objects, so the lookup retries
                // until it succeeds; once found, the reference is kept even while the beam is off.
                laserBeam = GameObject.FindGameObjectWithTag("LaserBeam");
            }
            energyBar.value = energy / 100.0f;
            // For example, energy 50 gives slider value 0.5 and a colour halfway between red and
            // green.
            Color newColor = Color.Lerp(Color.red, Color.green, energy / 100.0f);
            Fill.color = newColor;

            // The depletion clip (index 3) plays only the first time energy runs out.
            if (!energyDepletedOnce && energy <= 0.0f && !GameManager.instance.isGameEnded && !GameManager.instance.isTimeUp)
            {
                energyDepletedOnce = true;
                GameObject.Find("AIHelper").GetComponent<AIHelper>().playAudio(3);
            }
        }

    }

    /// <summary>
    /// Capped at 100; a negative value is not floored here, and the next Update clamps it at zero.
    /// </summary>
    public void addEnergy(float value)
    {
        energy += value;
        if(energy >= 100.0f)
        {
            energy = 100.0f;
        }
    }
}
