using UnityEngine;

public class ButtonCover : MonoBehaviour {

    private Rigidbody rb;
    private Collider myCollider;
    private Quaternion originalRotation;
    private Vector3 originalPosition;
    public bool isOpen;
    private bool isClosing;

    // Use this for initialization
    void Start () {
        rb = GetComponent<Rigidbody>();
        myCollider = GetComponent<Collider>();
        originalRotation = transform.rotation;
        originalPosition = transform.position;
        rb.centerOfMass += new Vector3(0, 0.25f, 0.25f);
    }

    // Update is called once per frame
    void Update () {
        // The cover is open once the tentacle has lifted it far enough.
        isOpen = Quaternion.Angle(transform.rotation, originalRotation) > 40f;

        if (isClosing) {
            transform.position = Vector3.MoveTowards(transform.position, originalPosition, Time.deltaTime);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, originalRotation, Time.deltaTime * 180f);
            if (transform.position == originalPosition && transform.rotation == originalRotation) {
                isClosing = false;
            }
        }
    }

    public void closeCoverAndDisabe() {
        // Once the level has started the cover goes back down and can't be lifted again.
        rb.isKinematic = true;
        myCollider.enabled = false;
        isClosing = true;
    }
}
