using UnityEngine;

public class RoboticArmLaser : MonoBehaviour
{
    private float min;
    private float max;
    private AudioSource audioSource;
    private new Rigidbody rigidbody;

    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        rigidbody = GetComponent<Rigidbody>();
        // World x is clamped to [-2, 1.1] each frame by overwriting the transform.
        min = -2f;
        max = 1.1f;
    }

    // Update is called once per frame
    void Update()
    {
        // Makes it easier than adding COMs and constraints etc
        // since with constraints the rigidbodies don't move as expected
        if(transform.position.x > max)
        {
            transform.position = new Vector3(max, transform.position.y, transform.position.z);
        }
        if(transform.position.x < min)
        {
            transform.position = new Vector3(min, transform.position.y, transform.position.z);
        }

        if (!GameManager.instance.isGameEnded && !GameManager.instance.isTimeUp)
        {
            // Volume follows speed: 2 units/s gives full SFX volume, and AudioSource keeps volume
            // within 0–1.
            audioSource.volume = (rigidbody.velocity.magnitude / 2f) * PlayerPrefs.GetFloat("SFXVolume", 1);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // Doesn't mess with bullets since they're supposed to pass through
        if (collision.gameObject.tag.Equals("Bullet"))
        {
            // Every child collider ignores that bullet from then on. The first contact has already
            // registered.
            Collider[] colliders = GetComponentsInChildren<Collider>();
            foreach (Collider collider in colliders)
            {
                Physics.IgnoreCollision(collider, collision.collider);
            }
        }
    }
}
