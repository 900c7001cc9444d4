/*
 * Lets the tentacle tip pick up and drop objects with the right mouse button, and follow a lever
 * handle while dragging. A click seen in Update is latched in FixedUpdate, so OnCollisionStay in
 * that physics step can grab a touching Grabbable or floorCollision object. It grabs by parenting
 * the object to handler, making it kinematic and disabling its colliders. A second click drops the
 * object, and delayDrop restores its physics shortly after. The cooldown coroutine blocks another
 * grab or drop for 0.2 s after each grab or drop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TentacleEndController : MonoBehaviour
{
    public GameObject handler;
    private GameObject grabbedItem;
    private GameObject oldGrabbedItem;

    private GameObject draggedItem;

    private Vector3 dragPosition;

    private bool isGrabCooldown;
    private bool isDragging;
    // A right click of a frame, held for the next physics step's contacts
    private bool isRightClicked, isGrabClick;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(1)) isRightClicked = true;

        // Dropping waits until the held item has finished rotating toward the handler.
        if(grabbedItem != null && Input.GetMouseButtonDown(1) && !grabbedItem.GetComponent<GrabbaleController>().isRotating && !isGrabCooldown)
        {
            grabbedItem.GetComponent<GrabbaleController>().isBeingUsed = false;
            foreach (Collider col in grabbedItem.gameObject.GetComponents<Collider>())
            {
                col.enabled = true;
            }

            Vector3 oldPosition = grabbedItem.transform.parent.transform.position;
            grabbedItem.transform.parent = null;
            // With no parent, localPosition is a world position, so the item stays where the
            // handler was.
            grabbedItem.transform.localPosition = oldPosition;

            oldGrabbedItem = grabbedItem;
            grabbedItem = null;

            // Setting the cooldown here also keeps the same click, latched for the next physics
            // step, from grabbing again at once.
            isGrabCooldown = true;
            StartCoroutine("cooldown");
            StartCoroutine("delayDrop");
        }


        if(draggedItem != null && Input.GetMouseButtonDown(1) && !isGrabCooldown)
        {
            draggedItem = null;
            isDragging = false;

            StartCoroutine("cooldown");
        }

        if (isDragging)
        {
            // The dragged item must carry a LeverController; its handle position is read each
            // frame.
            setDragPosition(draggedItem.GetComponent<LeverController>().leverHandlePosition);
            transform.position = dragPosition;
        }

    }

    void FixedUpdate()
    {
        // Copying and then clearing means each click is seen by the contacts of one physics step
        // only.
        isGrabClick = isRightClicked;
        isRightClicked = false;
    }

    void OnCollisionStay(Collision target)
    {
        if (target.gameObject.tag.Equals("Grabbable") || target.gameObject.tag.Equals("floorCollision"))
        {
            //Pick up if not holding an item
            if (isGrabClick && grabbedItem == null && !isGrabCooldown)
            {
                // The touched object needs a Rigidbody and a GrabbaleController, floor-tagged ones
                // included.
                target.gameObject.GetComponent<Rigidbody>().isKinematic = true;

                target.gameObject.transform.parent = handler.transform;

                foreach (Collider col in target.gameObject.GetComponents<Collider>())
                {
                    col.enabled = false;
                }
                target.transform.position = handler.transform.position;

                target.gameObject.GetComponent<GrabbaleController>().additionalPickupOptions();
                target.gameObject.GetComponent<GrabbaleController>().startRotatingTowards(handler.transform.rotation);
                target.gameObject.GetComponent<GrabbaleController>().isBeingUsed = true;
                target.gameObject.GetComponent<GrabbaleController>().pickupSound();
                grabbedItem = target.gameObject;
                isGrabCooldown = true;
                StartCoroutine("cooldown");
            }
        }

    }

    IEnumerator cooldown()
    {
        yield return new WaitForSeconds(0.2f);

        isGrabCooldown = false;
    }

    IEnumerator delayDrop()
    {
        // This near-zero wait defers the physics restore to a later frame.
        yield return new WaitForSeconds(0.00001f);


        if (oldGrabbedItem != null)
        {
            oldGrabbedItem.GetComponent<Rigidbody>().isKinematic = false;

            oldGrabbedItem.GetComponent<Rigidbody>().velocity = Vector3.zero;
            oldGrabbedItem.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            oldGrabbedItem.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;


            oldGrabbedItem.GetComponent<GrabbaleController>().additionalReleaseOptions();

            if (!shouldSkipPostionSet())
            {
                oldGrabbedItem.transform.position = handler.transform.position;
            }

            //Items dropped low are lifted slightly, except fiddle, hammer and pistol
            if (handler.transform.position.y < -0.5f && !oldGrabbedItem.transform.name.Contains("Fiddle") && !oldGrabbedItem.transform.name.Contains("Hammer") && !oldGrabbedItem.transform.name.Contains("PistolWith"))
            {
                // With the handler at y -0.8, the item lands 0.33 higher.
                oldGrabbedItem.transform.position += new Vector3(0, 0.33f, 0);
            }


        }

    }

    public void setDragPosition(Vector3 value)
    {
        this.dragPosition = value;
    }

   private bool shouldSkipPostionSet()
    {
        // True only for a planet part that exists and reports being in position; such parts keep
        // their place.
        if (oldGrabbedItem.GetComponent<PlannetPartController>() != null && oldGrabbedItem.GetComponent<PlannetPartController>().getIsInPosition())
        {
            return true;
        }

        return false;
    }

}
