/*
 * A push button that toggles which of two planets responds to its PlanetController. A tentacle hit
 * faster than 1.5 while the button is idle flips control and starts a press animation. The button
 * moves 0.12 units down and back at 0.7 units per second, about 0.17 seconds each way, and ignores
 * hits until it is home.
 */
using UnityEngine;

public class PlanetControllerSwitch : MonoBehaviour
{
    public AudioClip pressed;
    public GameObject PlanetRed;
    public GameObject PlanetTriangular;

    private AudioSource audioSource;
    private Vector3 originalPosition;
    private Vector3 pushedPosition;
    private bool isBeingPushed;
    private bool isComingBack;
    private bool isRedPlanetControlled;

    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        originalPosition = transform.position;
        pushedPosition = transform.position + new Vector3(0, -0.12f, 0);
        isRedPlanetControlled = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (isBeingPushed)
        {
            moveToPosition(transform.position, pushedPosition, 0.7f);
            // Exact equality works because moveToPosition snaps to the target within 0.01. The
            // return leg starts in the same frame.
            if (transform.position == pushedPosition)
            {
                isBeingPushed = false;
                isComingBack = true;
            }
        }

        if (isComingBack)
        {
            moveToPosition(transform.position, originalPosition, 0.7f);
            if (transform.position == originalPosition)
            {
                isBeingPushed = false;
                isComingBack = false;
            }
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.relativeVelocity.magnitude > 1.5f && collision.transform.tag.Equals("Tentacle") && !isComingBack
            && !isBeingPushed)
        {
            isBeingPushed = true;
            audioSource.PlayOneShot(pressed, 1.5f * PlayerPrefs.GetFloat("SFXVolume", 1));
            // isRedPlanetControlled starts true, so the first press hands control to the
            // triangular planet.
            if (isRedPlanetControlled)
            {
                PlanetRed.GetComponent<PlanetController>().enabled = false;
                PlanetTriangular.GetComponent<PlanetController>().enabled = true;
            }
            else
            {
                PlanetTriangular.GetComponent<PlanetController>().enabled = false;
                PlanetRed.GetComponent<PlanetController>().enabled = true;
            }
            isRedPlanetControlled = !isRedPlanetControlled;
        }
    }

    private void moveToPosition(Vector3 currentPosition, Vector3 position, float speed)
    {
        // Within 0.01 of the target the button is placed exactly on it; otherwise it moves at most
        // speed times frame time.
        if (Vector3.Distance(currentPosition, position) < 0.01f)
        {
            transform.position = position;
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, position, Time.deltaTime * speed);
        }
    }
}
