/*
 * Jitters an object's position and rotation around the pose captured by setIsShaking(true). The
 * amplitude shrinks by shake_decay each frame until it reaches zero. Grabbing the object stops the
 * shake immediately.
 */
using UnityEngine;

public class Shake : MonoBehaviour {
    private bool isShaking;
    private Vector3 originPosition;
    private Quaternion originRotation;
    private float shake_decay;
    private float shake_intensity = .01f;
    private float temp_shake_intensity;

    // Use this for initialization
    void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if (isShaking) {
            // A held object stops on the spot: setIsShaking(false) sets the decay, and zeroing the
            // intensity ends the shake this frame.
            if (GetComponent<GrabbaleController>() != null && GetComponent<GrabbaleController>().isBeingUsed) {
                setIsShaking(false);
                temp_shake_intensity = 0f;
            }
            if (temp_shake_intensity <= 0f) {
                isShaking = false;
                // Only objects whose name contains "Camera" are put back to the captured pose;
                // others stay where the last jitter left them.
                if (gameObject.name.Contains("Camera")) {
                    transform.position = originPosition;
                    transform.rotation = originRotation;
                }
            }
            if (temp_shake_intensity > 0) {
                // The offset reaches up to 2.8 times the intensity, for example 0.028 units at the
                // start.
                transform.position = originPosition + Random.insideUnitSphere * temp_shake_intensity * 2.8f;
                transform.rotation = new Quaternion(
                    originRotation.x + Random.Range(-temp_shake_intensity, temp_shake_intensity) * .2f,
                    originRotation.y + Random.Range(-temp_shake_intensity, temp_shake_intensity) * .2f,
                    originRotation.z + Random.Range(-temp_shake_intensity, temp_shake_intensity) * .2f,
                    originRotation.w + Random.Range(-temp_shake_intensity, temp_shake_intensity) * .2f);
                // Once the decay is 0.0001, a full intensity of 0.01 runs out in 100 frames.
                temp_shake_intensity -= shake_decay;
            }
        }
    }

    public void setIsShaking(bool value) {
        this.isShaking = value;
        if(isShaking == false) {
            // Turning off only sets the decay, so the current intensity fades out rather than
            // stopping at once.
            shake_decay = 0.0001f;
        }
        else {
            // Turning on captures the rest pose and restarts from full intensity.
            originPosition = transform.position;
            originRotation = transform.rotation;
            temp_shake_intensity = shake_intensity;            
        }
    }
}
