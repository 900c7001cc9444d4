/*
 * Moves the camera smoothly to targets given by moveToPosition, starting from a fixed pose and a
 * 65-degree field of view. Each frame eases the position toward the target and turns by a bounded
 * step, stopping within 0.05 units. In dolly-zoom mode the step is four times larger, and the
 * field of view narrows toward 5 while moving.
 */
using UnityEngine;

public class MainCameraController : MonoBehaviour {
    private bool isMoving;
    private bool isDollyZoom;
    private Vector3 targetPosition;
    private Quaternion targetRotation;
    private float speed = 3f;

    // Use this for initialization
    void Start() {
        transform.position = new Vector3(0f, 0.58f, -9.71f);
        transform.rotation = Quaternion.Euler(17.29f, 0f, 0f);
        Camera.main.fieldOfView = 65f;
    }

    // Update is called once per frame
    void Update() {
        if (isMoving) {
            float curSpeed = Time.deltaTime * speed;
            if (isDollyZoom) {
                curSpeed *= 4;
            }
            // Lerp with a per-frame fraction closes a share of the remaining gap each frame, so
            // the approach slows near the target. At 60 fps with speed 3, the fraction is 0.05.
            transform.position = Vector3.Lerp(transform.position, targetPosition, curSpeed);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, curSpeed * 2);

            if (Vector3.Distance(transform.position, targetPosition) < 0.05f) {
                isMoving = false;
            }
        }
        if (isDollyZoom && isMoving) {
            Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, 5, 4 * Time.deltaTime);
        }
    }

    public void moveToPosition(Vector3 newTargetPosition, Quaternion newTargetRotation) {
        targetPosition = newTargetPosition;
        targetRotation = newTargetRotation;
        isMoving = true;
    }

    public void setIsDollyZoom(bool value) {
        isDollyZoom = value;
    }
}
