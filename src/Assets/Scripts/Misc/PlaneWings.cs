/*
 * Spins the object in place about the world X axis, 1000 degrees per second.
 */
using UnityEngine;

public class PlaneWings : MonoBehaviour {

	private float speed;
	void Start () {
		speed = 1000;
	}
	
	void Update () {
				
		transform.RotateAround (transform.position, Vector3.left, Time.deltaTime * speed);
	}
}
