/*
 * Destroys objects that stay in contact with this collider and turns grabbable ones into queued
 * deliveries. OnCollisionStay appends the name of each object whose tag contains "Grabbable", then
 * destroys anything not tagged "Tentacle". Update sends at most one queued name at a time by
 * spawning the "Prefabs/Delivery" prefab at a fixed point, and a 3.15 s cooldown spaces the sends
 * apart. The first child of the spawned instance is given a prefab name matched from the queued
 * name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemDestroy : MonoBehaviour {

	private Object DeliveryPistolPrefab;
	/// <summary>
	/// Set in OnCollisionStay and cleared by deliveryCooldown, so further contacts before that
	/// short wait ends are not queued.
	/// </summary>
	private bool isDeliveryCooldown;

	private bool isSendDeliveryCooldown = false;
	/// <summary>
	/// First-in, first-out list of contacted object names; sendDelivery always consumes index 0.
	/// </summary>
	private List<string> deliveryQueue;


	// Use this for initialization
	void Start ()
	{
		DeliveryPistolPrefab = Resources.Load ("Prefabs/Delivery");
		deliveryQueue = new List<string> ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (deliveryQueue.Count > 0 && isSendDeliveryCooldown == false)
		{
			sendDelivery ();
		}
	}

	public void OnCollisionStay (Collision collision)
	{
		if (isDeliveryCooldown == false && collision.gameObject.transform.tag.Contains ("Grabbable"))
		{
			isDeliveryCooldown = true;
			StartCoroutine ("deliveryCooldown");

			queueDelivery (collision.transform.name);
		}
		
		// Runs regardless of the cooldown, so a grabbable object that arrives while the gate is
		// closed is destroyed without being queued.
		if (!collision.gameObject.transform.tag.Equals ("Tentacle"))
			Destroy (collision.gameObject);
	}

	IEnumerator deliveryCooldown()
	{
		yield return new WaitForSeconds (0.001f);
		isDeliveryCooldown = false;
	}

	IEnumerator sendDeliveryCooldown()
	{
		yield return new WaitForSeconds (3.15f);
		isSendDeliveryCooldown = false;
	}
	
	void queueDelivery (string deliveryName)
	{
		deliveryQueue.Add (deliveryName);
	}

	void sendDelivery ()
	{
		isSendDeliveryCooldown = true;
		// The loaded resource must be a GameObject prefab whose first child carries a
		// DeliveryController.
		GameObject delivery = (GameObject) Instantiate (DeliveryPistolPrefab, new Vector3(-9.13f, 3.88f, -6.47f), Quaternion.identity);
		DeliveryController DC = delivery.transform.GetChild (0).GetComponent<DeliveryController> ();
		// The name is passed to the coroutine before the entry is removed on the next line.
		StartCoroutine (prefabNameCooldown (DC, deliveryQueue[0]));
		deliveryQueue.Remove (deliveryQueue[0]);
		StartCoroutine ("sendDeliveryCooldown");
	}

	/// <summary>
	/// Naming happens 0.01 s after spawning. The first substring match in the order below wins,
	/// e.g. "PistolWithLaser(Clone)" gives "PistolWithLaser", and a name containing both "Hammer"
	/// and "Shaker" gives "Hammer".
	/// </summary>
	IEnumerator prefabNameCooldown (DeliveryController deliveryController, string name)
	{
		yield return new WaitForSeconds (0.01f);
		if (name.Contains ("PistolWithLaser"))
		{
			deliveryController.setPrefabName ("PistolWithLaser");
		}
		else if (name.Contains ("LaserBeamPistol"))
		{
			deliveryController.setPrefabName ("LaserBeamPistol");
		}
		else if (name.Contains ("Hammer"))
		{
			deliveryController.setPrefabName ("Hammer");
		}
		else if (name.Contains ("HandlePhone"))
		{
			deliveryController.setPrefabName ("HandlePhone");
		}
		else if (name.Contains ("Shaker"))
		{
			deliveryController.setPrefabName ("Shaker3000");
		}
		else if (name.Contains ("Sprayer"))
		{
			deliveryController.setPrefabName ("Sprayer");
		}
		else if (name.Contains ("Rattle"))
		{
			deliveryController.setPrefabName ("Rattle");
		}
		else if (name.Contains ("Fiddlestick"))
		{
			deliveryController.setPrefabName ("ViolinFiddlestick");
		}
		else
		{
			Debug.Log ("Warning! Unknown object spawning");
			deliveryController.setPrefabName ("None");
		}
	}
}
