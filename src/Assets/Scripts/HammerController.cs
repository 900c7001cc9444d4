/*
 * A grabbable hammer built on GrabbaleController, using its isRotating, targetRotation and
 * isBeingUsed state. After rotating to its grip pose it turns physics and both colliders back on.
 * While held it follows its parent, and strong impacts play a hit sound and count hits on planet
 * parts. Its handle collider ignores Tentacle-tagged colliders while held; release restores those
 * collisions and changes its rigidbody settings.
 */
using UnityEngine;

public class HammerController : GrabbaleController {

    private Collider handlerCollider;
    private Collider headCollider;
    private float rotationX;
    private float rotationY;
    private float rotationZ;
    private AudioSource audioSource;
    public AudioClip hit;

    // Use this for initialization
    void Start() {
        int i = 0;
        // The first collider returned becomes the head, and every later one overwrites the handle,
        // so with two colliders the second is the handle.
        foreach (Collider collider in gameObject.GetComponents<Collider>()) {
            if (i == 0) {
                headCollider = collider;
                i++;
            }
            else {
                handlerCollider = collider;
            }
        }

        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update() {
        if (isRotating) {
            // Turns at up to 500 degrees per second; once within 5 degrees it snaps to the target
            // and re-enables physics and both colliders.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, 500 * Time.deltaTime);
            if (Quaternion.Angle(transform.rotation, targetRotation) < 5f) {
                transform.rotation = targetRotation;
                isRotating = false;
                GetComponent<Rigidbody>().isKinematic = false;
                handlerCollider.enabled = true;
                headCollider.enabled = true;
            }
        }
        else if (isBeingUsed && !isRotating) {
            // While held, only position is copied from the parent; rotation is not set here.
            transform.position = transform.parent.transform.position;

            rotationX = calculateNegativeAngle(transform.rotation.eulerAngles.x);
            rotationY = calculateNegativeAngle(transform.rotation.eulerAngles.y);
            rotationZ = calculateNegativeAngle(transform.rotation.eulerAngles.z);

            rotationX = Mathf.Clamp(rotationX, -55f, -15f);      
            rotationY = Mathf.Clamp(rotationY, 65f, 75f);
            rotationZ = Mathf.Clamp(rotationZ, 5f, 15f);
        }
    }

    /// <summary>
    /// Values above 180 lose 360; for example, 350 becomes -10.
    /// </summary>
    float calculateNegativeAngle(float value) {
        if (value > 180) {
            value = value - 360;
        }

        return value;
    }

    void OnCollisionEnter(Collision collision) {
        // The isPlaying check keeps overlapping impacts from stacking hit sounds.
        if (isBeingUsed && !audioSource.isPlaying) {
            // Only impacts with relative speed over 0.9 count. Each such impact on a
            // PlannetPartController adds one hit, because the game-state check below gates only
            // the sound.
            if (collision.relativeVelocity.magnitude > 0.9f) {
                if (!GameManager.instance.isGameEnded && !GameManager.instance.isTimeUp)
                {
                    audioSource.PlayOneShot(hit, 1f * PlayerPrefs.GetFloat("SFXVolume", 1f));
                }
                if (collision.gameObject.GetComponent<PlannetPartController>() != null) {
                    collision.gameObject.GetComponent<PlannetPartController>().increaseHitCount();
                }
            }
        }

        // hammer collides with tentacle
        if (collision.gameObject.tag == "Tentacle") {
            if (isBeingUsed) {      
                // While held, the handle passes through tentacles and the head still collides with
                // them; when not held, this collision pair is restored.
                Physics.IgnoreCollision(handlerCollider, collision.collider);
            }
            else {
                Physics.IgnoreCollision(handlerCollider, collision.collider, false);
            }
        }              
    }

    public Collider getHammerHeadCollider() {
        return headCollider;
    }

    public override void additionalReleaseOptions() {
        // The high mass makes the dropped hammer hard for other bodies to push. With gravity off
        // it is given a fixed velocity of (1,1,1) so it drifts rather than staying still.
        GetComponent<Rigidbody>().angularDrag = 0.05f;
        GetComponent<Rigidbody>().mass = 9999f;
        if (!GetComponent<Rigidbody>().useGravity) {
            GetComponent<Rigidbody>().velocity = new Vector3(1f, 1f, 1f);
        }

        // Re-enables handle collisions with every Tentacle-tagged object that has a collider,
        // undoing all pairs ignored while held.
        GameObject[] tentacleParts = GameObject.FindGameObjectsWithTag("Tentacle");
        foreach (GameObject tentacle in tentacleParts) {
            if (tentacle.GetComponent<Collider>() != null) {
                Physics.IgnoreCollision(handlerCollider, tentacle.GetComponent<Collider>(), false);
            }
        }
    }

    public override void additionalPickupOptions() {
        
    }

    public override void pickupSound() {
        
    }
}
