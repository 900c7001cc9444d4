/*
 * Pins this object to the target's position on every physics step.
 */
using UnityEngine;

public class TentacleJoint : MonoBehaviour
{
    public GameObject target;
    

    private void FixedUpdate()
    {
        transform.position = target.transform.position;
    }
}
