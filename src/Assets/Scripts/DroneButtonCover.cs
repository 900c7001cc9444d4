/*
 * Caches the Rigidbody at start and shifts its centre of mass 0.25 units up and 0.25 forward in
 * local space, which changes how the cover tips.
 */
using UnityEngine;

public class DroneButtonCover : MonoBehaviour {

    private Rigidbody rb;
    private Collider myCollider;
    private Quaternion originalRotation;
    private Vector3 originalPosition;
    public bool isOpen;
    private bool isClosing;

    // Use this for initialization
    void Start () {
        rb = GetComponent<Rigidbody>();
        rb.centerOfMass += new Vector3(0, 0.25f, 0.25f);
    }
}
