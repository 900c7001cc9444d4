/*
 * Jitters the object around the position and rotation it had at Start while temp_shake_intensity
 * is above zero, lowering that intensity by shake_decay each frame.
 */
using UnityEngine;

public class SlideShake : MonoBehaviour
{
    private Vector3 originPosition;
    private Quaternion originRotation;
    private float shake_decay;
    private float temp_shake_intensity;
    private float shake_intensity = 0.00075f;

    // Use this for initialization
    void Start()
    {
        originPosition = transform.position;
        originRotation = transform.rotation;
        temp_shake_intensity = shake_intensity;
    }

    // Update is called once per frame
    void Update()
    {
        if (temp_shake_intensity > 0)
        {
            // The offset lies within a sphere of radius intensity × 2.8; at the initial 0.00075,
            // that is at most 0.0021 units.
            transform.position = originPosition + Random.insideUnitSphere * temp_shake_intensity * 2.8f;
            // Each quaternion component moves by up to ±intensity × 0.2, here ±0.00015, which
            // gives a very small tilt.
            transform.rotation = new Quaternion(
            originRotation.x + Random.Range(-temp_shake_intensity, temp_shake_intensity) * .2f,
            originRotation.y + Random.Range(-temp_shake_intensity, temp_shake_intensity) * .2f,
            originRotation.z + Random.Range(-temp_shake_intensity, temp_shake_intensity) * .2f,
            originRotation.w + Random.Range(-temp_shake_intensity, temp_shake_intensity) * .2f);
            temp_shake_intensity -= shake_decay;
        }
    }
}
