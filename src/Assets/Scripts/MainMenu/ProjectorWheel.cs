using UnityEngine;

public class ProjectorWheel : MonoBehaviour {
    float speed;
    bool isProjecting;

	// Use this for initialization
	void Start () {
        speed = 75f;
        isProjecting = false;
    }
	
	// Update is called once per frame
	void Update () {
        if (isProjecting)
        {
            // 75 degrees per second about Z, scaled by frame time.
            transform.Rotate(0, 0, speed * Time.deltaTime);
        }
	}

    public void setIsProjecting(bool value)
    {
        isProjecting = value;
    }
}
