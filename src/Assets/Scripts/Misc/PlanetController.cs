/*
 * Rotates the planet from player input and pulls inhabitants onto its surface. Update applies
 * torque from the normal or Alt axes, chosen by the KeyboardSetting preference and scaled by the
 * speed picked in Start. Each inhabitant calls attract every frame, which pulls it toward the
 * center and turns its up toward the outward direction.
 */
using UnityEngine;

public class PlanetController : MonoBehaviour {

	public GameObject spot1;
	
	private Object city1;
	private Object city2;
	private Object city3;
	private Object city4;

	private float gravity = -10f;
	private float speed = 10f;
	
	private void Start () {

		city1 = Resources.Load("Prefabs/CityBuilding1A");
		city2 = Resources.Load("Prefabs/CityBuilding2A");
		city3 = Resources.Load("Prefabs/CityBuilding3A");
		city4 = Resources.Load("Prefabs/CityBuilding4A");

		if (GetComponent<Collider>() != null) {
			speed = 1.5f;
		}

		// This check runs after the collider check and overrides it: a planet with a collider and
		// mass 60000 ends with speed 80000. A Rigidbody is required here and in Update.
		if (GetComponent<Rigidbody>().mass >= 50000) {
			speed = 80000;
		}
	}

	private void Update()
	{
		if (PlayerPrefs.GetInt("KeyboardSetting", 0) == 0) {
			GetComponent<Rigidbody>().AddTorque(new Vector3(Input.GetAxis("Vertical") * speed, -Input.GetAxis("Horizontal") * speed));
		} else {
			GetComponent<Rigidbody>().AddTorque(new Vector3(Input.GetAxis("VerticalAlt") * speed, -Input.GetAxis("HorizontalAlt") * speed));
		}

		if (Input.GetKeyDown(KeyCode.N)) {
		}
	}

	private Object getRandomCity() {
		// The integer Range excludes its upper bound, so the results run from 1 to 4, one per
		// prefab.
		switch (Random.Range(1, 5)) {	
			case 1:
				return city1;
			case 2:
				return city2;
			case 3:
				return city3;
			default:
				return city4;
		}
	}

	public void attract(Transform inhabitantTransform) {
		Vector3 gravityUp = (inhabitantTransform.position - transform.position).normalized;
		Vector3 localUp = inhabitantTransform.up;

		// gravity is negative, so the force points from the inhabitant toward the planet's center.
		inhabitantTransform.GetComponent<Rigidbody>().AddForce(gravityUp * gravity);
		
		Quaternion targetRotation = Quaternion.FromToRotation(localUp, gravityUp) * inhabitantTransform.rotation;
		// Slerp clamps its factor to 1, so at frame times of 0.02 seconds or longer the rotation
		// snaps fully into place.
		inhabitantTransform.rotation = Quaternion.Slerp(inhabitantTransform.rotation, targetRotation, 50 * Time.deltaTime);
	}
}
