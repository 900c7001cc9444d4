/*
 * Tilts this object like a joystick from the Vertical and Horizontal input axes, each tracked
 * angle clamped to ±18 degrees, and eases it back to level when both axes read zero.
 */
using UnityEngine;

public class JoystickController : MonoBehaviour {

	private float speed;
	private float vertical;
	private float horizontal;
	
	// Use this for initialization
	void Start () 
	{
		speed = 30f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetAxis("Vertical") == 0 && Input.GetAxis("Horizontal") == 0)
		{
			// Lerp factor is 2 × deltaTime. The angles are then re-read from the transform, so the
			// next push continues from the current tilt.
			transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler (0, 0, 0), speed / 15f * Time.deltaTime);
			vertical = calculateNegativeAngle (transform.rotation.eulerAngles.x);
			horizontal = calculateNegativeAngle (transform.rotation.eulerAngles.z);
		}
		else
		{
			vertical += Input.GetAxis("Vertical") * speed * Time.deltaTime;
			vertical = Mathf.Clamp (vertical, -18, 18);
			
			
			horizontal -= Input.GetAxis("Horizontal") * speed * Time.deltaTime;
			horizontal = Mathf.Clamp (horizontal, -18, 18);
			transform.rotation = Quaternion.Euler (vertical, 0, horizontal);
		}
	}
	
	/// <summary>
	/// Maps 0–360 euler output to signed degrees, e.g. 350 becomes -10, so the ±18 clamp works.
	/// </summary>
	private float calculateNegativeAngle (float value)
	{
		if (value > 180)
			value -= 360;
		
		return value;
	}
}
