using UnityEngine;

public class ClockArrowRotator : MonoBehaviour {
    private float speed;

    // Use this for initialization
    void Start() {
        // Degrees per frame, so the rate follows frame rate: at 60 fps about 5.1 degrees a second.
        speed = -0.085f;
    }
    
    // Update is called once per frame
    void Update() {
        transform.Rotate(0f, 0f, speed);
    }
}
