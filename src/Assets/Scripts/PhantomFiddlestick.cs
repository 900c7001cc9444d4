using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Follows the grabbable named ViolinFiddlestick at a 0.5 x offset, with its rotation frozen at the
/// starting value.
/// </summary>
public class PhantomFiddlestick : MonoBehaviour {

	Quaternion originalRotation;

	GameObject target;
	bool isActivated;

	Vector3 offset;

	// Use this for initialization
	void Start () {
		originalRotation = transform.rotation;
		offset = new Vector3(0.5f, 0.0f, 0.0f);

		// Get all myself to ignore collisions with the tentacle.
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Tentacle"))
		{
			if (go.GetComponent<Collider>() != null)
			{
				Physics.IgnoreCollision(GetComponent<Collider>(), go.GetComponent<Collider>());
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Reset every frame so collisions cannot turn it.
		transform.rotation = originalRotation;
		
		if (isActivated && target != null)
		{
			transform.position = target.transform.position + offset;
		}
	}

	public void activate()
	{
		isActivated = true;
		// Find the object that needs to be moved along to play the fiddlestick
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Grabbable"))
		{
			// At least one such object must exist when activate is called. If several match, the
			// last one found is used.
			if (go.name.Contains("ViolinFiddlestick"))
			{
				target = go;
			}
		}

		GetComponent<Collider>().enabled = true;
		Physics.IgnoreCollision(transform.GetComponent<Collider>(), target.GetComponent<Collider>());
		// Also ignores the target's child collider, where Fiddlestick keeps the one it toggles.
		Physics.IgnoreCollision(transform.GetComponent<Collider>(), target.GetComponentInChildren<Collider>());
	}

	public void deactivate()
	{
		isActivated = false;
		GetComponent<Collider>().enabled = false;
		target = null;
	}

	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag.Equals("Tentacle"))
		{
			Physics.IgnoreCollision(GetComponent<Collider>(), collision.collider);
		}
	}
}
