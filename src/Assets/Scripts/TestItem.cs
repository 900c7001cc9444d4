using UnityEngine;

/// <summary>
/// A grabbable with no extra pickup, release or sound behaviour.
/// </summary>
public class TestItem : GrabbaleController
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isRotating)
        {
            // Rotation requests are dropped, and clearing the flag keeps the object from staying
            // in the rotating state.
            isRotating = false;
        }
    }

    // Implementation method for specific pickup sound
    public override void pickupSound()
    {
       
    }

    // Implementation method for additional release options
    public override void additionalReleaseOptions()
    {
        
    }

    // Implementation method for additional pickup options
    public override void additionalPickupOptions()
    {
       
    }
}
