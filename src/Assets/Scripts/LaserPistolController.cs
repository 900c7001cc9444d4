/*
 * A GrabbaleController subclass for a pistol. When picked up it turns toward Euler (0, 0, 20) at
 * 500 degrees per second. While in use, each left mouse press spawns a PistolBullet at the beam
 * child and sends it 30 units per second along the beam's -right. isPickedUp is read by
 * LaserEnergyPanel to drain energy faster.
 */
using UnityEngine;

public class LaserPistolController : GrabbaleController
{
    private Vector3 targetRotationV;
    public bool isPickedUp;

    private GameObject laserBeam;
    private Object pistolBullet;

    // Start is called before the first frame update
    void Start()
    {
        // Child 0 is the beam object; its position and rotation set where bullets spawn.
        laserBeam = transform.GetChild(0).gameObject;
        targetRotationV = new Vector3(0, 0, 20);
        pistolBullet = Resources.Load("Prefabs/PistolBullet");
    }

    // Update is called once per frame
    void Update()
    {
        if (isRotating)
        {
            targetRotation = Quaternion.Euler(targetRotationV);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, 500.0f * Time.deltaTime);
            // Within 5 degrees the rotation snaps to the target and stops, ending the turn.
            if (Quaternion.Angle(transform.rotation, targetRotation) < 5f)
            {
                transform.rotation = targetRotation;
                isRotating = false;
            }
        }

        if (isBeingUsed && Input.GetMouseButtonDown(0))
        {
            GameObject bullet = Instantiate(pistolBullet, laserBeam.transform.position, laserBeam.transform.rotation) as GameObject;
            bullet.GetComponent<Rigidbody>().velocity = -laserBeam.transform.right * 30f;
        }
    }

    public override void additionalPickupOptions()
    {
        targetRotation = Quaternion.Euler(targetRotationV);
        isPickedUp = true;
    }

    public override void additionalReleaseOptions()
    {
        
        isPickedUp = false;
    }

    /// <summary>
    /// Overridden to do nothing, so picking up the pistol plays no sound from this method.
    /// </summary>
    public override void pickupSound()
    {
        return;
    }
}
