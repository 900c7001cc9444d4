using UnityEngine;

public class DroneController : MonoBehaviour {

    private GameObject droneJoystick;
    private float speed = 9.5f;

    // Use this for initialization
    void Start () {
        droneJoystick = GameObject.Find("DroneJoystickStick");
    }
	
	// Update is called once per frame
	void Update () {
        // Bobs between heights 1.48 and 1.54, taking one second for each sweep up or down.
        float height = Mathf.Lerp(1.48f, 1.54f, Mathf.PingPong(Time.time, 1));
        if (GameManager.instance.isLevelStarted && !GameManager.instance.isLevelPaused) {
            transform.position = new Vector3(transform.position.x, height, transform.position.z);        // stop the object from goind in upwards or downwards directions
            // Uses the joystick's raw quaternion x and z components as tilt amounts, not angles in
            // degrees; both are zero when the stick is level.
            transform.Translate(-(speed * droneJoystick.transform.rotation.z * Time.deltaTime), 0, (speed * droneJoystick.transform.rotation.x * Time.deltaTime));        // move forward
            transform.rotation = droneJoystick.transform.rotation;
        }
    }
}
