/*
 * Once moveToClosedPosition is called, moves the object each frame toward the world origin with
 * zero rotation. It steps 0.023 units and 0.25 degrees per frame, not scaled by frame time.
 */
using UnityEngine;

public class SpaceCockpitController : MonoBehaviour {

    Vector3 closedPositon;
    Quaternion closedRotation;
    bool isMoving;

    // Use this for initialization
    void Start () {
        closedPositon = new Vector3(0f, 0f, 0f);
        closedRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
    }
	
	// Update is called once per frame
	void Update () {
        if (isMoving) {
            transform.position = Vector3.MoveTowards(transform.position, closedPositon, 0.023f);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, closedRotation, 0.25f);

            // Snapping within 0.1 units and 1 degree lets the exact comparison below end the
            // movement.
            if (Vector3.Distance(transform.position, closedPositon) < 0.1f) {
                transform.position = closedPositon;
            }

            if(Quaternion.Angle(transform.rotation, closedRotation) < 1f) {
                transform.rotation = closedRotation;
            }

            if (transform.position == closedPositon && transform.rotation == closedRotation) {
                isMoving = false;
            }
        }
    }

    public void moveToClosedPosition() {
        isMoving = true;
    }

    
}
