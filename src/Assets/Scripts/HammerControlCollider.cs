using UnityEngine;

public class HammerControlCollider : MonoBehaviour
{
    public GameObject target;

    private Collider hammerHeadCollider;
    private Collider collider;
    private HammerController hammerController;

    // Start is called before the first frame update
    void Start()
    {
        collider = gameObject.GetComponent<Collider>();
        hammerController = target.GetComponent<HammerController>();
        hammerHeadCollider = hammerController.getHammerHeadCollider();
    }

    // Update is called once per frame
    void Update()
    {
        // Copies only the target's position each frame, not its rotation.
        transform.position = target.transform.position;
    }

    void OnCollisionEnter(Collision collision)
    {
        // Anything this collider touches is ignored by it from then on, so each object collides
        // with it only once.
        Physics.IgnoreCollision(collider, collision.collider);
    }
}
