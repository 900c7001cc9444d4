/*
 * A grabbable with no rotation and no sound. Any rotation request is dropped on the next frame by
 * clearing isRotating.
 */
using UnityEngine;

public class DefaultGrabbable : GrabbaleController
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
            

            isRotating = false;
        }
    }

    public override void pickupSound()
    {
       
    }

    public override void additionalReleaseOptions()
    {
        // For PhotoFrame objects, pickup disables every collider on the object and its children,
        // and release re-enables them. GetComponentsInChildren also returns the object's own
        // colliders.
        if (this.gameObject.name.Contains("PhotoFrame"))
        {
            Collider[] children = this.gameObject.GetComponentsInChildren<Collider>();
            foreach (Collider childCollider in children)
            {
                childCollider.enabled = true;
            }
        }
    }

    public override void additionalPickupOptions()
    {
        if (this.gameObject.name.Contains("PhotoFrame"))
        {
            Collider[] children = this.gameObject.GetComponentsInChildren<Collider>();
            foreach (Collider childCollider in children)
            {
                childCollider.enabled = false;
            }
        }
    }
}
