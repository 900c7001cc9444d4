using UnityEngine;

public abstract class GrabbaleController : MonoBehaviour
{
    // Default is false
    public bool isRotating;

    // Default is false
    public bool isBeingUsed;

    // Retains target orientation at any given time
    protected Quaternion targetRotation;

    // DEFAULT: Start is called before the first frame update
    void Start()
    {

    }

    // DEFAULT: Update is called once per frame
    void Update()
    {

    }

    // Sets rotation towards target and true rotation flag
    public void startRotatingTowards(Quaternion target)
    {
        // This only records the target and sets the flag. Each subclass's Update decides how to
        // turn and when to clear isRotating.
        targetRotation = target;
        isRotating = true;
    }

    public abstract void pickupSound();

    public abstract void additionalReleaseOptions();

    public abstract void additionalPickupOptions();
}
