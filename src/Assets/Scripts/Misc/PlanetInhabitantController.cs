/*
 * Keeps an object standing on a planet. Each frame it asks the assigned PlanetController to
 * attract it. At most once every 10.75 seconds it resets moveForce to its position plus a random 0
 * to 1 offset on each axis.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlanetInhabitantController : MonoBehaviour {

	public PlanetController planetController;
	
	private bool selectionCooldown;
	private Vector3 moveForce;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		planetController.attract(transform);
		// The flag blocks new picks until selectNewDirection clears it.
		if (!selectionCooldown) {
			selectionCooldown = true;
			moveForce = getNewMoveForce();
			StartCoroutine("selectNewDirection");
		}
	}

	private IEnumerator selectNewDirection() {
		yield return new WaitForSeconds(10.75f);
		selectionCooldown = false;
	}

	private Vector3 getNewMoveForce() {
		return new Vector3(Random.value, Random.value, Random.value) + gameObject.transform.position;
	}
}
