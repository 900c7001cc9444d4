/*
 * Keeps a physics-driven lever pinned at its start position and lets it tilt only about X, between
 * -30 and 30 degrees. Each fixed step converts the X Euler angle to a signed value and clamps it.
 */
using UnityEngine;

public class LeverController : MonoBehaviour {
    public GameObject leverHandle;
    public Vector3 leverHandlePosition;

    private Rigidbody rb;
    private float rotationX;
    private Vector3 startPosition;

    // Use this for initialization
    void Start() {
        rb = GetComponent<Rigidbody>();
        rb.centerOfMass += new Vector3(0, -0.7f, 0);
        startPosition = transform.position;
    }
    
    void FixedUpdate() {
        if(leverHandle!= null) {
            leverHandlePosition = leverHandle.transform.position;
        }
        transform.position = startPosition;
        rotationX = calculateNegativeAngle(transform.rotation.eulerAngles.x);
        rotationX = Mathf.Clamp(rotationX, -30, 30);
        transform.rotation = Quaternion.Euler(rotationX, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);
    }

    public void setDragPosition() {
    }

    private float calculateNegativeAngle(float value) {
        // Euler angles come back in the range 0 to 360, so 350 becomes -10 before clamping.
        // Without this step, a slight backward tilt of 350 would clamp to 30.
        if (value > 180) {
            value -= 360;
        }
        return value;
    }
}
