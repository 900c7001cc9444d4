using UnityEngine;

public class TentacleColliderIgnore : MonoBehaviour
{
    private Collider mycollider;
    

    // Start is called before the first frame update
    void Start()
    {
        mycollider = GetComponent<Collider>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The first contact with a Tentacle-tagged collider turns off collisions between that pair for
    /// good. The Stay handler covers pairs already touching.
    /// </summary>
    void OnCollisionEnter(Collision target)
    {
        if (target.gameObject.tag.Equals("Tentacle") && mycollider != null)
        {
            Physics.IgnoreCollision(target.collider, mycollider);
        }
    }

    void OnCollisionStay(Collision target)
    {
        if (target.gameObject.tag.Equals("Tentacle") && mycollider != null)
        {
            Physics.IgnoreCollision(target.collider, mycollider);
        }
    }
}
