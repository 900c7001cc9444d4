using UnityEngine;

public class DroneWings : MonoBehaviour {

    private float speed;

    // Use this for initialization
    void Start () {
        speed = 1000f;
    }
	
	// Update is called once per frame
	void Update () {
        // Turns 1000 degrees every frame, not per second, so spin speed follows the frame rate.
        transform.Rotate(0, speed, 0);
    }
}
