/*
 * Acts as a physical joystick. Each physics step it is pinned to its start position, its tilt is
 * clamped, and it eases back upright whenever no Tentacle-tagged collider is touching it.
 * DroneController reads the resulting rotation to steer the drone.
 */
using UnityEngine;


public class DroneJoystick : MonoBehaviour {

    private Rigidbody rb;
    private float rotationX;
    private float rotationZ;
    private float speed;
    private Vector3 startPosition;
    private bool isTouched;

    // Use this for initialization
    void Start () {
        rb = GetComponent<Rigidbody>();
        // Lowering the centre of mass 0.7 units in local space makes the stick tend to fall back
        // upright under physics.
        rb.centerOfMass += new Vector3(0, -0.7f, 0);
        startPosition = transform.position;
        speed = 4f;
        isTouched = false;
    }

    void FixedUpdate() {
        transform.position = startPosition;     // locking joystick movement

        // Euler angles come back in the 0 to 360 range, so they are mapped to signed values before
        // clamping; for example, 350 becomes -10.
        rotationX = calculateNegativeAngle(transform.rotation.eulerAngles.x);
        rotationZ = calculateNegativeAngle(transform.rotation.eulerAngles.z);

        // limiting rotation
        rotationX = Mathf.Clamp(rotationX, -20, 20);      // -dytis ir pilvas 
        rotationZ = Mathf.Clamp(rotationZ, -20, 20);      // -kaire ir desine

        // Yaw is kept as it is; only pitch and roll are limited to ±20 degrees.
        transform.rotation = Quaternion.Euler(rotationX, calculateNegativeAngle(transform.rotation.eulerAngles.y), rotationZ);      

        if (!isTouched) {
            // Inside FixedUpdate, Time.deltaTime is the fixed step, so with a 0.02 s step each
            // step covers 8 percent of the remaining angle.
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, 0), speed * Time.deltaTime);
        }
    }

    float calculateNegativeAngle(float value) {
        if(value > 180) {
            value = value - 360;
        }

        return value;
    }

    void OnCollisionEnter(Collision collision) {
        if (collision.gameObject.tag.Equals("Tentacle")) {
            isTouched = true;
        }
    }

    void OnCollisionStay(Collision collisionInfo) {
        if (collisionInfo.gameObject.tag.Equals("Tentacle")) {
            isTouched = true;
        }
    }

    /// <summary>
    /// Enter and Stay keep the flag set while contact lasts, and Exit clears it so the
    /// return-to-centre easing resumes.
    /// </summary>
    void OnCollisionExit(Collision collisionInfo) {
        if (collisionInfo.gameObject.tag.Equals("Tentacle")) {
            isTouched = false;
        }
    }
}
