using UnityEngine;

public class PlanetSlowRotator : MonoBehaviour {

    float speed;

    // Use this for initialization
    void Start () {
        speed = 0.25f;
    }
	
	// Update is called once per frame
	void Update () {
        // Turns 0.25 degrees per second about world up, through the object's own position.
        transform.RotateAround(gameObject.transform.position, Vector3.up, Time.deltaTime * speed);
    }
}
