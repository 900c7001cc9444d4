/*
 * Flies its object from where it starts to dropPoint, spawns the prefab named by setPrefabName
 * there, then flies back to the start and destroys its parent object. Nothing is spawned if drops
 * are ignored or the name is "None", and the name must be set before arrival unless drops are
 * ignored. The setters can change the item, speed, leaving or dropping at any time during the
 * flight.
 */
using UnityEngine;

public class DeliveryController : MonoBehaviour
{
    public Vector3 dropPoint;

    private Vector3 originalPosition;
    private string prefabName;
    private float speed = 2f;
    private bool isLeaving;
    private bool ignoreDrop;

    // Use this for initialization
    void Start()
    {
        originalPosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isLeaving)
        {
            moveToPosition(dropPoint);
            // This exact match works because moveToPosition snaps onto the target once it is
            // within 0.01.
            if (transform.position == dropPoint)
            {
                // Drop the item on the desk and go back
                if (!ignoreDrop && !prefabName.Equals("None"))
                {
                    GameObject item = Instantiate(Resources.Load("Prefabs/" + prefabName)) as GameObject;
                    item.transform.position = dropPoint;
                }
                isLeaving = true;
            }
        }
        else
        {
            moveToPosition(originalPosition);
            if (transform.position == originalPosition)
            {
                // Destroys the parent, not this object, so the whole delivery goes; this object
                // must therefore have a parent.
                Destroy(transform.parent.gameObject);
            }
        }
    }

    void moveToPosition(Vector3 position)
    {
        // The snap stops the last step from falling just short. At the default speed of 2 and 0.02
        // s frames, each step is 0.04.
        if (Vector3.Distance(transform.position, position) < 0.01f)
        {
            transform.position = position;
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, position, Time.deltaTime * speed);
        }
    }

    public void setPrefabName(string name)
    {
        prefabName = name;
    }

    public void setSpeed(float value)
    {
        speed = value;
    }

    public void setIsLeaving(bool value)
    {
        isLeaving = value;
    }

    public void setIgnoreDrop(bool value)
    {
        ignoreDrop = value;
    }
}
