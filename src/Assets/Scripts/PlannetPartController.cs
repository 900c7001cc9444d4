/*
 * Runs one piece of a planet assembly puzzle. A released piece that lands within 0.5 units
 * horizontally of its matching hologram snaps into place and starts glowing. It then takes three
 * hammer hits (part 1 skips these) and seven glue applications, updating the tool screen at each
 * stage, after which the next numbered part's hologram appears. Finishing the hammering on part 5
 * ends the task early through SpaceClock.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class PlannetPartController : GrabbaleController {

    private Vector3 targetRotationV;
    private GameObject hologramTarget;
    private GameObject toolScreen;
    private ToolScreenController toolScreenController;
    private bool isInPosition;
    private bool isGlued;
    private bool isHammered;
    private int hitCount;
    private int glueCount;
    private Material[] materialColour;
    private bool isGlowing;
    private Color originalColour;

    // Use this for initialization
    void Start() {
        targetRotationV = new Vector3(270, 0, 0);
        // Each part needs a scene object named after it plus "Hologram".
        hologramTarget = GameObject.Find(gameObject.name + "Hologram");
        toolScreen = GameObject.Find("ToolScreenPanel");
        toolScreenController = toolScreen.GetComponent<ToolScreenController>();
        materialColour = GetComponent<Renderer>().materials;
        // Stored so the glow can be undone later.
        originalColour = materialColour[0].GetColor("_Color");
    }

    // Update is called once per frame
    void Update() {
        if (isRotating) {
            targetRotation = Quaternion.Euler(targetRotationV);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, 500 * Time.deltaTime);
            // Turns at up to 500 degrees per second toward Euler (270, 0, 0) and snaps within 5
            // degrees.
            if (Quaternion.Angle(transform.rotation, targetRotation) < 5f) {
                transform.rotation = targetRotation;
                isRotating = false;
            }
        }

        if (isGlowing) {
            // PingPong(Time.time, 1) goes from 0 to 1 and back over two seconds, sliding the
            // colour between yellow and magenta.
            Color newColor = Color.Lerp(Color.yellow, Color.magenta, Mathf.PingPong(Time.time, 1)); ;
            materialColour[0].SetColor("_Color", newColor);
        }
    }

    public override void pickupSound() {
        
    }

    public override void additionalReleaseOptions() {
        // Placement only counts when the hologram is showing and the level is running and not
        // paused.
        if (hologramTarget.GetComponent<MeshRenderer>().enabled && GameManager.instance.isLevelStarted && !GameManager.instance.isLevelPaused) {
            Vector3 diff = hologramTarget.transform.position - transform.position;
            // Height is ignored, so a part above or below its hologram still fits; for example, x
            // and z offsets of 0.3 each give about 0.42, under 0.5.
            diff.y = 0;
            float dist = diff.magnitude;
            if (dist < 0.5f) {
                hologramTarget.GetComponent<MeshRenderer>().enabled = false;
                // Freezes the part: the body becomes kinematic, the original collider is swapped
                // for a MeshCollider, and the pose is copied from the hologram.
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
                gameObject.GetComponent<Collider>().enabled = false;
                gameObject.AddComponent<MeshCollider>();
                transform.position = hologramTarget.transform.position;
                transform.rotation = hologramTarget.transform.rotation;
                isInPosition = true;

                isGlowing = true;

                gameObject.tag = "Untagged";

                if (gameObject.name.Contains("PlanetPart1")) {
                    // Part 1 counts as hammered immediately, so it goes straight to gluing.
                    isHammered = true;
                    toolScreenController.setTexture("glue");
                }
                else {
                    toolScreenController.setTexture("hammer3");
                }

                if (gameObject.name.Contains("PlanetPart2")) {
                    GameManager.instance.setAllowLevelActions(true, true);
                }
            }
        }
    }

    public override void additionalPickupOptions() {
        
    }

    void activateNextHologram() {
        isGlowing = false;
        materialColour[0].SetColor("_Color", originalColour);

        // Takes the first run of digits; for example, "PlanetPart3" gives 3, and the code then
        // shows "PlanetPart4Hologram". Part 5 has no successor.
        string numberS = Regex.Match(gameObject.name, @"\d+").Value;
        int number = int.Parse(numberS);
        if (number < 5) {
            string otherPartName = gameObject.name.Replace(numberS, (number + 1).ToString());
            GameObject otherHologram = GameObject.Find(otherPartName + "Hologram");
            otherHologram.GetComponent<MeshRenderer>().enabled = true;
        }
    }

    public bool getIsInPosition() {
        return isInPosition;
    }

    public bool getIsHammered() {
        return isHammered;
    }

    public bool getIsGlued() {
        return isGlued;
    }

    public void increaseHitCount() {
        // Hits count only after placement and before hammering is done: the first hit shows
        // hammer2, the second shows hammer1, and the third finishes.
        if (isInPosition && !isHammered) {
            hitCount++;

            if(hitCount == 1) {
                toolScreenController.setTexture("hammer2");
            }

            if (hitCount == 2) {
                toolScreenController.setTexture("hammer1");
            }

            if (hitCount >= 3) {
                isHammered = true;

                if (gameObject.name.Contains("PlanetPart5")) {
                    toolScreenController.setTexture("complete");                    
                    // Part 5 is the last piece: hammering it shows "complete", stops the glow and
                    // calls finishEarly on SpaceClock.
                    GameObject.Find("SpaceClock").GetComponent<SpaceClock>().finishEarly();
                    isGlowing = false;
                    materialColour[0].SetColor("_Color", originalColour);
                }
                else {                    
                    toolScreenController.setTexture("glue");
                }
            }
        }
    }

    public void increaseGlued() {
        // Glue counts only on a placed and hammered part and stops at 7; the seventh application
        // resets the screen and reveals the next hologram.
        if (isInPosition && isHammered && glueCount < 7) {
            glueCount++;

            if (glueCount >= 7) {
                toolScreenController.setTexture("planetParts1");
                activateNextHologram();
            }
        }        
    }
}
