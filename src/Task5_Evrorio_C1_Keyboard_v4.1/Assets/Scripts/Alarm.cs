using UnityEngine;

/// <summary>
/// Stays still until activate. It then turns 5 degrees per frame in the negative direction and is
/// destroyed after 15.1 s.
/// </summary>
public class Alarm : MonoBehaviour
{
    private float speed;
    private AudioSource audioSource;

    // Start is called before the first frame update
    void Start()
    {
        speed = 0.0f;
    }

    public void activate()
    {
        speed = -5.0f;
        audioSource = GetComponent<AudioSource>();
        audioSource.Play();
        transform.GetChild(0).gameObject.SetActive(true);
        Destroy(gameObject, 15.1f);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(0, speed, 0);
    }
}
