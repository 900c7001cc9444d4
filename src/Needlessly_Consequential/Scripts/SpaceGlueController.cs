/*
 * A grabbable glue gun that, while in use, fires a glue blob prefab every 0.1 s as long as the
 * left mouse button is held. A new mouse press clears the cooldown flag. Each shot sets the flag
 * again and starts a coroutine that clears it 0.1 s later, but only if the gun is still in use, so
 * releasing the gun stops the stream. While isRotating is set, the gun turns toward a fixed
 * orientation at 500 degrees per second and snaps into place within 5 degrees.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpaceGlueController : GrabbaleController
{
    private Vector3 targetRotationV;
    private Vector3 currentPosition;
    private Vector3 lastPosition;
    private Vector3 offset;
    private bool isPickedUp;
    private bool canCharge;
    /// <summary>
    /// Loaded once from Resources at Start and cloned for every shot.
    /// </summary>
    private Object spaceGlueBall;
    private bool isMouseDown;
    private bool isGlueCooldown;

    void Start()
    {
        targetRotationV = new Vector3(125f, 90f, 0f);
        spaceGlueBall = Resources.Load("Prefabs/SpaceGlueBall");
        // Added in world space, so the spawn point does not turn with the gun.
        offset = new Vector3(-0.38f, -0.55f, 0f);
        // Starts on cooldown, so no blob fires until a fresh mouse press.
        isGlueCooldown = true;
    }

    void Update()
    {
        if (isRotating)
        {
            targetRotation = Quaternion.Euler(targetRotationV);

            transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, 500.0f * Time.deltaTime);

            if (Quaternion.Angle(transform.rotation, targetRotation) < 5)
            {
                transform.rotation = targetRotation;
                isRotating = false;
            }
        }

        if(isPickedUp && !isRotating)
        {
            currentPosition = transform.position;
            if(currentPosition != lastPosition){
                canGlue();
            }
            lastPosition = currentPosition;
        }

        if(isBeingUsed)
        {
            if(Input.GetMouseButtonUp(0))
                isMouseDown = false;
            if(Input.GetMouseButtonDown(0)){
                isMouseDown = true;
                isGlueCooldown = false;
            }
            
            // Example: holding the button for 0.5 s spawns about five blobs, one per cooldown
            // interval and never more than one per frame.
            if(!isGlueCooldown && isMouseDown){
                spawnGlueBall();
            }
        }
    }

    private void canGlue(){
        Vector3 movingVector = currentPosition - lastPosition;
        movingVector.y = 0;
        float movingVectorLength = movingVector.magnitude;
    }

    

    private void spawnGlueBall(){
        isGlueCooldown = true;
        StartCoroutine(glueBallCooldown());
        GameObject newGlueBall = Instantiate(spaceGlueBall, transform.position + offset, Quaternion.identity) as GameObject;
        // Launches along the gun's forward axis at 1.2 units per second.
        newGlueBall.transform.GetComponent<Rigidbody>().velocity = transform.forward * 1.2f;
    }

    IEnumerator glueBallCooldown()
    {
        yield return new WaitForSeconds(0.1f);
        if(isBeingUsed){
            isGlueCooldown = false;
        }
    }

    public override void pickupSound()
    {
        
    }

    public override void additionalReleaseOptions(){
        isPickedUp = false;
    }
    
    public override void additionalPickupOptions(){
        isPickedUp = true;
        // Picking the gun up forces cooldown on, so a button already held down does not fire until
        // it is pressed again.
        isGlueCooldown = true;
    }
}
