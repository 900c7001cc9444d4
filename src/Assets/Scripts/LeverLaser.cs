/*
 * A physical lever that switches a laser between red and green. FixedUpdate pins the lever to its
 * start position and clamps its tilt to ±30 degrees. Pulling past +8 or -8 starts a coroutine that
 * shuts everything down and plays two switch clicks. After 0.7 seconds it enables the chosen laser
 * and spins the rings and gear in matching directions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LeverLaser : MonoBehaviour
{
    public AudioClip laserSwitch;
    public GameObject laserRed;
    public GameObject laserGreen;
    public RingRotator ring1;
    public RingRotator ring2;
    public GearRotator gear;
    public AudioSource laserMain;
    private AudioSource audioSource;
    private GameObject leverHandle;
    private Vector3 leverHandlePosition;
    private Rigidbody rb;
    private float rotationX;
    private Vector3 startPosition;
    private bool lastOnPositive;


    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        // Shifts the centre of mass 0.7 units down in the body's local space.
        rb.centerOfMass += new Vector3(0, -0.7f, 0);
        startPosition = transform.position;
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (leverHandle != null)
        {
            leverHandlePosition = leverHandle.transform.position;
        }

        // Only rotation is free, because the position is reset on every physics step.
        transform.position = startPosition;

        // eulerAngles.x comes back in the range 0 to 360, so a tilt of 350 becomes -10 before
        // clamping.
        rotationX = calculateNegativeAngle(transform.rotation.eulerAngles.x);
        rotationX = Mathf.Clamp(rotationX, -30f, 30f);

        transform.rotation = Quaternion.Euler(rotationX, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);

        // When lever has pulled on a positive value and passed a threshold,
        // invoke a new laser sound and change color
        if (!lastOnPositive && rotationX >= 8f)
        {
            lastOnPositive = true;
            StopAllCoroutines();
            StartCoroutine(delayedLaserSwitch(true));
        }
        // Similarly 
        else if (lastOnPositive && rotationX <= -8f)
        {
            lastOnPositive = false;
            StopAllCoroutines();
            StartCoroutine(delayedLaserSwitch(false));
        }
    }

    public void setDragPosition()
    {
        
    }

    // Give negative values to angle since it referes to it from 180 to 360 - this maps it to 180 to -180
    private float calculateNegativeAngle(float value)
    {
        if (value > 180f)
        {
            value = value - 360f;
        }
        return value;
    }
    
    IEnumerator delayedLaserSwitch(bool isRed)
    {
        audioSource.Stop();
        laserMain.Stop();
        if (!GameManager.instance.isGameEnded && !GameManager.instance.isTimeUp)
        {
            audioSource.PlayOneShot(laserSwitch, PlayerPrefs.GetFloat("SFXVolume", 1));
        }
        ring1.speed = 0f;
        ring2.speed = 0f;
        gear.speed = 0f;
        laserRed.SetActive(false);
        laserGreen.SetActive(false);
        // Between the two waits both lasers are off and the rings and gear stand still.
        yield return new WaitForSeconds(0.45f);
        if (!GameManager.instance.isGameEnded && !GameManager.instance.isTimeUp)
        {
            audioSource.PlayOneShot(laserSwitch, PlayerPrefs.GetFloat("SFXVolume", 1));
        }
        yield return new WaitForSeconds(0.25f);
        if (isRed)
        {
            laserRed.SetActive(true);
            laserGreen.SetActive(false);
            // Red spins ring1 at -130, ring2 at 130 and the gear at -60 degrees per second; green
            // uses the opposite signs.
            ring1.speed = -130f;
            ring2.speed = 130f;
            gear.speed = -60f;
        }

        else
        {
            laserRed.SetActive(false);
            laserGreen.SetActive(true);
            ring1.speed = 130f;
            ring2.speed = -130f;
            gear.speed = 60f;
        }
        laserMain.Play();
    }
}
