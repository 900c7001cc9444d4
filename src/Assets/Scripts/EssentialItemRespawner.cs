/*
 * Returns an item that leaves a fixed box (x -6.5 to 8, y -3 to 3.5, z -11 to -2.8) to one spawn
 * point, but only if it has a GrabbaleController that is not in use.
 */
using UnityEngine;

public class EssentialItemRespawner : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(transform.position.x > 8f || transform.position.x < -6.5f || transform.position.y > 3.5f || transform.position.y < -3f
            || transform.position.z > -2.8f || transform.position.z < -11f) {
            if (gameObject.GetComponent<GrabbaleController>() != null && gameObject.GetComponent<GrabbaleController>().isBeingUsed == false) {
                transform.position = new Vector3(0.98f, 0.26f, -6.26f);
            }
        }
	}
}
