using UnityEngine;

public class GearRotator : MonoBehaviour
{
    public float speed;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Spins about the world left axis through its own position, at speed degrees per second.
        // The sign of speed sets the direction.
        transform.RotateAround(transform.position, Vector3.left, Time.deltaTime * speed);
    }
}
