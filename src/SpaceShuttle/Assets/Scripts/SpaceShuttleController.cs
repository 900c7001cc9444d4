/*
 * Flies a shuttle up from the planet, releases the satellite at a set height, then drops the
 * shuttle away. Each Update pushes it upward until it reaches 1.1 on Y. There it activates the
 * satellite and its pulse light, then switches to a strong downward push while turning toward a
 * fixed rotation. Falling to 0.1 destroys it. Moving more than 4.25 units from the planet or
 * hitting a meteor destroys it and also resets the left panel.
 */
using System;
using UnityEngine;

public class SpaceShuttleController : MonoBehaviour {
    public AudioClip launchFadeOut;
    public ParticleSystem fireShuttle;
    public GameObject satellite;
    public GameObject pulseLight;

    private SatelliteController satelliteController;
    private SatelliteLight satelliteLight;
    private bool isGoingUp;
    private Collider myCollider;
    private Vector3 originalPosition;
    private Quaternion originalRotation;
    private GameObject planet;
    private AudioSource audioSource;
    private bool isFadeOut;
    private PanelSatelite panelSatellite;

    private void Awake() {
        Physics.IgnoreCollision(GameObject.FindGameObjectWithTag("Planet").GetComponent<Collider>(), GetComponent<Collider>());
    }

    // Use this for initialization
    void Start() {
        Physics.IgnoreCollision(GameObject.FindGameObjectWithTag("Planet").GetComponent<Collider>(), GetComponent<Collider>());

        panelSatellite = GameObject.Find("LeftPanel").GetComponent<PanelSatelite>(); 
        panelSatellite.setTimer("Launching!", true);

        satelliteController = satellite.GetComponent<SatelliteController>();
        satelliteLight = pulseLight.GetComponent<SatelliteLight>();
        myCollider = GetComponent<Collider>();
        isGoingUp = true;
        originalPosition = transform.position;
        originalRotation = transform.rotation;
        planet = GameObject.FindGameObjectWithTag("Planet");
        audioSource = GetComponent<AudioSource>();
        audioSource.Play();
    }
    
    // Update is called once per frame
    void Update() {
        // Only mutes the engine sound; movement and the height checks below keep running after the
        // game ends or time is up.
        if(GameManager.instance.isGameEnded || GameManager.instance.isTimeUp) {
            audioSource.volume = 0f;
        }
        if (isGoingUp) {
            GetComponent<Rigidbody>().AddForce(new Vector3(0, 500, 0));
        }
        else {
            GetComponent<Rigidbody>().AddForce(new Vector3(0, -9000, 0));
            Quaternion newRotation = Quaternion.Euler(new Vector3(40, 40, 180));

            // Turns at most 1 degree per frame toward the fixed falling orientation.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, newRotation, 1);

            if(transform.position.y <= 0.1f) {
                Destroy(gameObject);
            }
        }

        // Between 0.98 and 1.1 the flame particles stop looping. The engine sound is also swapped,
        // just once, for the fade-out clip, scaled by the saved SFX volume (default 1, giving
        // 0.8).
        if (transform.position.y >= 0.98f) {
            fireShuttle.loop = false;
            if (!isFadeOut) {
                isFadeOut = true;
                audioSource.Stop();
                audioSource.PlayOneShot(launchFadeOut, 0.8f * PlayerPrefs.GetFloat("SFXVolume", 1f));
            }
        }

        // This block runs on every frame the shuttle is at or above 1.1, not just the first.
        // Clearing isGoingUp is what starts the descent.
        if (transform.position.y >= 1.1f) {
            satelliteController.activateSatellite();
            satelliteLight.activatePulseLight();
            isGoingUp = false;
            // Lets the falling shuttle pass through the satellite instead of colliding with it.
            Physics.IgnoreCollision(satellite.GetComponent<Collider>(), GetComponent<Collider>());

        }

        if (Vector3.Distance(transform.position, planet.transform.position) > 4.25f) {
            destroySpaceShuttle();
        }
    }



    private void OnCollisionEnter(Collision target) {
        // A planet hit puts the shuttle back at its start pose with zero velocity and ignores
        // further contact with that collider. isGoingUp is left unchanged.
        if (target.gameObject.tag.Equals("Planet") && myCollider!= null) {
            Physics.IgnoreCollision(target.collider, myCollider);
            transform.position = originalPosition;
            transform.rotation = originalRotation;
            GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        }
        else if (target.gameObject.tag.Equals("Meteor") && myCollider != null) {
            destroySpaceShuttle();
        }
    }

    private void destroySpaceShuttle() {
        GetComponent<Rigidbody>().useGravity = true;
        if(panelSatellite == null) {
            panelSatellite = GameObject.Find("LeftPanel").GetComponent<PanelSatelite>();
        }
        panelSatellite.resetPanel();
        Destroy(gameObject);
    }
}
