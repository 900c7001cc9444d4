/*
 * Turns a grabbed stick to a fixed orientation and holds it there, taking care of its physics and
 * its collisions with the tentacles. While the inherited rotating flag is set, Update turns the
 * stick toward 270° on Z and then hands it back to physics. While it is held and not rotating, it
 * follows its parent and its angles are clamped near a -90° roll. Pickup and release tell the
 * MouseFollower's TentacleController which movement restriction to use.
 */
using System;
using UnityEngine;

public class Fiddlestick : GrabbaleController
{
	// Target rotation for the arrow to hit the planet 
	Vector3 targetRotationV;
	
	float rotationX;
	float rotationY;
	float rotationZ;

	GameObject mouseFollower;
	
	// Use this for initialization
	void Start () {
		targetRotationV = new Vector3(0.0f, 0.0f, 270.0f);
		
		mouseFollower = GameObject.Find("MouseFollower");
	}
	
	// Update is called once per frame
	void Update () {
		if (isRotating)
		{
			targetRotation = Quaternion.Euler(targetRotationV);
			// RotateTowards moves at most 500° per second, so at 60 frames per second each step is
			// about 8.3°.
			transform.rotation = Quaternion.RotateTowards (transform.rotation, targetRotation, 500f * Time.deltaTime);
			
			// Within 5° it snaps exactly. Freezing the rotation keeps that angle while gravity
			// moves the stick.
			if (Quaternion.Angle(transform.rotation, targetRotation) < 5)
			{
				transform.rotation = targetRotation;
				isRotating = false;
				GetComponent<Rigidbody>().isKinematic = false;
				GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
				GetComponentInChildren<Collider>().enabled = true;
			}
		}

		if (isBeingUsed && !isRotating)
		{
			transform.position = transform.parent.transform.position;

			// calculateNegativeAngle is needed for the Z clamp: a raw 270 would clamp to -89,
			// while its converted -90 stays -90.
			rotationX = calculateNegativeAngle(transform.rotation.eulerAngles.x);
			rotationX = Mathf.Clamp(rotationX, -0.1f, 0.1f);

			rotationY = calculateNegativeAngle(transform.rotation.eulerAngles.y);
			rotationY = Mathf.Clamp(rotationY, -5.0f, 5.0f);

			rotationZ = calculateNegativeAngle(transform.rotation.eulerAngles.z);
			rotationZ = Mathf.Clamp(rotationZ, -90.0f, -89.0f);
			transform.rotation = Quaternion.Euler(rotationX, rotationY, rotationZ);
		}
	}

	/// <summary>
	/// Maps angles above 180 into the negative range, so 350 becomes -10 and 270 becomes -90.
	/// Values of 180 or less are returned unchanged.
	/// </summary>
	float calculateNegativeAngle (float value)
	{
		if (value > 180.0f)
		{
			value -= 360.0f;
		}
		return value;
	}

	public override void pickupSound()
	{
		// Do nothing (no sound required)
	}

	public override void additionalReleaseOptions()
	{
		targetRotation = Quaternion.Euler(targetRotationV);
		mouseFollower.GetComponent<TentacleController>().setMovementRestriction("");

		// Re-enable the rigidbody
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;

		// Revert the collisions of the tentacle with this object
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Tentacle"))
		{
			if (go.GetComponent<Collider>() != null)
			{
				// Passing false turns collisions back on for pairs that OnCollisionEnter switched
				// off while the stick was held.
				Physics.IgnoreCollision(GetComponent<Collider>(), go.GetComponent<Collider>(), false);
			}
		}

	}

	public override void additionalPickupOptions()
	{
		mouseFollower.GetComponent<TentacleController>().setMovementRestriction("FiddleStick");
	}

	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag.Equals("Tentacle"))
		{
			// While held, each tentacle contact is ignored from then on. Otherwise the pair is set
			// to collide again.
			if (isBeingUsed)
			{
				Physics.IgnoreCollision(GetComponent<Collider>(), collision.collider);
			}
			else
			{
				Physics.IgnoreCollision(GetComponent<Collider>(), collision.collider, false);
			}
			
		}
	}
}
