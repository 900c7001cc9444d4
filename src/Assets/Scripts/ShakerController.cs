/*
 * A grabbable shaker that charges the LaserEnergyPanel on LeftPanelMask. Once picked up and its
 * pickup turn to Euler (270, 20, 50) has finished, it measures how far it moved each frame. That
 * movement becomes energy, at most once per second through the chargeCooldown coroutine. Movement
 * during the cooldown is not accumulated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShakerController : GrabbaleController
{
    public AudioClip chagingSound;

    private LaserEnergyPanel energyPanel;
    private Vector3 targetRotationV;
    private Vector3 currentPosition;
    /// <summary>
    /// Holds the position from the last tracked frame; it is not reset on release, so the first
    /// measurement after the next pickup is taken from the old spot.
    /// </summary>
    private Vector3 lastPosition;
    private AudioSource audioSource;

    private bool isPickedUp;
    private bool canCharge;

    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        if(GameObject.Find("LeftPanelMask") != null)
        {
            energyPanel = GameObject.Find("LeftPanelMask").GetComponent<LaserEnergyPanel>();
        }
        
        targetRotationV = new Vector3(270, 20, 50);
        canCharge = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (isRotating)
        {
            targetRotation = Quaternion.Euler(targetRotationV);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, 500.0f * Time.deltaTime);
            if (Quaternion.Angle(transform.rotation, targetRotation) < 5f)
            {
                transform.rotation = targetRotation;
                isRotating = false;
            }
        }

        // Tracking waits until the pickup turn completes, so that turn does not count as shaking.
        if (isPickedUp && !isRotating)
        {
            currentPosition = transform.position;
            if (currentPosition != lastPosition)
            {
                float distance = Vector3.Distance(currentPosition, lastPosition);
                chargeLaser(distance);
            }
            lastPosition = currentPosition;
        }
    }

    /// <summary>
    /// Looks up the panel again if Start found none. Each unit moved gives 30 energy, so a 0.5-unit
    /// move adds 15 at volume 5 times SFXVolume. Jumps of 2 or more are ignored and don't start the
    /// cooldown.
    /// </summary>
    private void chargeLaser(float distance)
    {
        if(energyPanel == null && GameObject.Find("LeftPanelMask") != null)
        {
            energyPanel = GameObject.Find("LeftPanelMask").GetComponent<LaserEnergyPanel>();
        }
        if(energyPanel != null && canCharge && distance < 2.0f)
        {
            canCharge = false;
            energyPanel.addEnergy(distance * 30);
            audioSource.PlayOneShot(chagingSound, distance * 10 * PlayerPrefs.GetFloat("SFXVolume", 1.0f));
            StartCoroutine("chargeCooldown");
        }
    }

    /// <summary>
    /// Re-enables charging one second after a charge.
    /// </summary>
    IEnumerator chargeCooldown()
    {
        yield return new WaitForSeconds(1.0f);
        canCharge = true;
    }

    public override void additionalPickupOptions()
    {
        

        isPickedUp = true;
    }

    public override void additionalReleaseOptions()
    {
        
        isPickedUp = false;
    }

    public override void pickupSound()
    {
        // Overridden to do nothing, so pickup plays no sound from this method.
        return;
    }
}
