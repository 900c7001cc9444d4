using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PhoneHandleController : GrabbaleController
{
    public GameObject handlePosition;
    public AudioClip putDownSound;
    public AudioClip pickUpSound;
    public AudioClip ringing;

    // Handled with a special case (much more complex than planned)
    public AudioClip dropped;

    private Vector3 targetRotationV;
    private PanelMusicPlanet panelPlanet;
    private NoiseSource panelNoise;

    private bool isGettingBack;
    private bool isKnockedOff;
    private bool isRinging;
    private AudioSource audioSource;

    // Start is called before the first frame update
    void Start()
    {
        // A fixed Euler target is used for the turn. Update overwrites whatever target
        // startRotatingTowards stored.
        targetRotationV = new Vector3(50, 80, 0);
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // Handles rotation for all cases
        if (isRotating)
        {
            targetRotation = Quaternion.Euler(targetRotationV);
            // Turns at 500 degrees/s and snaps once within 5 degrees, so the turn ends exactly on
            // target.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, 500f * Time.deltaTime);

            if (Quaternion.Angle(transform.rotation, targetRotation) < 5f)
            {
                transform.rotation = targetRotation;
                isRotating = false;
            }
        }

        if (isGettingBack)
        {
            targetRotation = handlePosition.transform.rotation;
            // The return trip rotates at 1000 degrees/s and moves at 7 units/s toward the cradle.
            // It finishes with a snap once within 0.05 units.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, 1000f * Time.deltaTime);

            if (Quaternion.Angle(transform.rotation, targetRotation) < 5f)
            {
                transform.rotation = targetRotation;
            }

            transform.position = Vector3.MoveTowards(transform.position, handlePosition.transform.position, 7f * Time.deltaTime);

            if (Vector3.Distance(transform.position, handlePosition.transform.position) < 0.05f)
            {
                isGettingBack = false;
                transform.position = handlePosition.transform.position;
                transform.rotation = targetRotation;
                // Physics and colliders come back only after the snap. Clearing velocity keeps the
                // handle from carrying motion into the cradle, and it takes the cradle's parent.
                gameObject.GetComponent<Rigidbody>().isKinematic = false;
                foreach (Collider collider in gameObject.GetComponents<Collider>())
                {
                    collider.enabled = true;
                }
                GetComponent<Rigidbody>().velocity = Vector3.zero;
                GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
                gameObject.transform.parent = handlePosition.transform.parent;
                if (!GameManager.instance.isGameEnded && !GameManager.instance.isTimeUp)
                {
                    audioSource.PlayOneShot(putDownSound, PlayerPrefs.GetFloat("SFXVolume", 1));
                }
            }
        }

        // A new check starts every idle frame. Starting it by name is what lets pickupSound stop
        // them all with StopCoroutine.
        if (!isGettingBack && !isBeingUsed && !isRotating)
        {
            StartCoroutine("delayedKnockedOffCheck");
        }

        if (isRinging)
        {
            if (panelPlanet == null && GameObject.Find("LeftPanelMask") != null)
            {
                panelPlanet = GameObject.Find("LeftPanelMask").GetComponent<PanelMusicPlanet>();
            }
            
            if (panelPlanet != null)
            {
                // Called every frame while ringing, so the total drain depends on frame rate.
                panelPlanet.decreaseHealth(6);
            }
        }
    }

    // Implementation method for additional pickup options
    public override void additionalPickupOptions()
    {
        // Pickup cancels any return and any ringing. Play uses the source's assigned clip, not a
        // one-shot.
        isGettingBack = false;
        isRinging = false;

        audioSource.Stop();
        if (!GameManager.instance.isGameEnded && !GameManager.instance.isTimeUp)
        {
            audioSource.Play();
        }
    }

    // Implementation method for additional release options
    // Sends the handle back to its origin when close enough
    public override void additionalReleaseOptions()
    {
        audioSource.Stop();
        if (handlePosition == null)
        {
            handlePosition = GameObject.FindGameObjectWithTag("PhoneHandleOrigin");
        }
        // A release within 200 units sends the handle back. It is made kinematic with colliders
        // off so nothing disturbs the return path.
        if (Vector3.Distance(transform.position, handlePosition.transform.position) <= 200f)
        {
            isGettingBack = true;
            
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            foreach(Collider collider in gameObject.GetComponents<Collider>())
            {
                collider.enabled = false;
            }
        }
       
        if (panelNoise == null && GameObject.Find("MiddlePanelMask") != null)
        {
            panelNoise = GameObject.Find("MiddlePanelMask").GetComponent<NoiseSource>();
        }
        
        if (panelNoise != null)
        {
            panelNoise.setTexture("");
        }
    }

    // This method plays the pickup sound
    // Was implemented to handle a situation where
    // the player dropped the phone handle
    public override void pickupSound()
    {
        // A handle marked knocked off is picked up silently. Pickup also clears the flag and
        // cancels the ringing and knock-check coroutines.
        if (isKnockedOff == false && !GameManager.instance.isGameEnded && !GameManager.instance.isTimeUp)
        {
            audioSource.PlayOneShot(pickUpSound, PlayerPrefs.GetFloat("SFXVolume", 1));
        }
        isKnockedOff = false;
        StopCoroutine("ring");
        StopCoroutine("delayedKnockedOffCheck");
    }

    void OnCollisionEnter(Collision collision)
    {
        // If already playing a sound,
        // no other collision sounds will
        // be played
        if (audioSource.isPlaying == false)
        {
            // The item naturally slides a bit
            // on the ground because its mass and 
            // aerodynamics were changed a bit to allow perfact holding.
            // A special implementation was used that verifies that
            // the item has indeed collided strongly with
            // the floor or a table
            if (collision.relativeVelocity.magnitude > 4f && !collision.collider.tag.Equals("Tentacle") && !GameManager.instance.isGameEnded && !GameManager.instance.isTimeUp)
            {
                audioSource.PlayOneShot(dropped, 0.5f * PlayerPrefs.GetFloat("SFXVolume", 1));
            }
        }
    }

    // Starts ringing the telephone
    public void ringTelephone()
    {
        // Ignored while the handle is held or returning. isRinging stays set until pickup.
        if (!isBeingUsed && !isGettingBack)
        {
            isRinging = true;
            if (!GameManager.instance.isGameEnded && !GameManager.instance.isTimeUp)
            {
                audioSource.PlayOneShot(ringing, 0.4f * PlayerPrefs.GetFloat("SFXVolume", 1));
            }
            StartCoroutine("ring");

            if (panelNoise == null && GameObject.Find("MiddlePanelMask") != null)
            {
                panelNoise = GameObject.Find("MiddlePanelMask").GetComponent<NoiseSource>();
            }

            if (panelNoise != null)
            {
                panelNoise.setTexture("phone");
            }
        }
    }

    // This coroutine plays a ringing sound repetitively
    // until turned off
    private IEnumerator ring()
    {
        yield return new WaitForSeconds(5f);
        if (!isBeingUsed && !isGettingBack && !GameManager.instance.isGameEnded && !GameManager.instance.isTimeUp)
        {
            audioSource.PlayOneShot(ringing, 0.4f * PlayerPrefs.GetFloat("SFXVolume", 1));
            // The coroutine restarts itself by name every 5 s, so StopCoroutine("ring") can end
            // the chain. The chain also stops once the handle is held or returning, or the game
            // ends.
            StartCoroutine("ring");
        }
    }

    // This order of methods after release of phone handle
    // prevents switching from handle back to normal -
    // when the handle teleports back it won't trigger
    // the not moving function after 0.5s and make it stop
    private IEnumerator delayedKnockedOffCheck()
    {
        yield return new WaitForSeconds(0.5f);
        
        if (handlePosition == null)
        {
            handlePosition = GameObject.FindGameObjectWithTag("PhoneHandleOrigin");
        }
        // Marked knocked off only if the handle is still idle after 0.5 s and at least 1 unit from
        // the cradle.
        if (!isGettingBack && !isBeingUsed && !isRotating && Vector3.Distance(transform.position, handlePosition.transform.position) >= 1f)
        {
            isKnockedOff = true;
        }
    }
}
