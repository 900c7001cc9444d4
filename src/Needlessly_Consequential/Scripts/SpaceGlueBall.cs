/*
 * A fired glue blob that sticks to the first object it touches, unless that object is a tentacle,
 * the floor, the glue gun or another blob. On contact it freezes its body, becomes a child of that
 * object, turns off its collider and rescales so its world size stays the same. Sticking to a
 * planet part that is already in position adds to that part's glue count. A blob that falls below
 * y = -5 is destroyed, and every frame it exists above that it adds 0.001 to GameManager's
 * scoreFactor3.
 */
using UnityEngine;

public class SpaceGlueBall : MonoBehaviour
{
    public AudioClip spawnSound;
    private AudioSource audioSource;
    private bool isStuck;
    private Vector3 originalScale;

    void Start()
    {
        // Captured before any parenting, so it is the world size to keep after sticking.
        originalScale = transform.lossyScale;
        audioSource = GetComponent<AudioSource>();

        if(!GameManager.instance.isGameEnded && !GameManager.instance.isTimeUp)
            audioSource.PlayOneShot(spawnSound, PlayerPrefs.GetFloat("SFXVolume", 1f));
    }

    void Update()
    {
        if(transform.position.y < -5){
            Destroy(gameObject);
        } else {
            GameManager.instance.scoreFactor3+=0.001f;
        }
    }

    void OnCollisionEnter(Collision collision) {
        // isStuck makes this run once per blob, and the collider is disabled right after.
        if(!isStuck && !collision.gameObject.tag.Equals("Tentacle") && 
           !collision.gameObject.tag.Equals("Floor") && !collision.gameObject.GetComponent<SpaceGlueController>()
           && !collision.gameObject.GetComponent<SpaceGlueBall>())
        {
            isStuck = true;
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            gameObject.transform.parent = collision.gameObject.transform;
            gameObject.GetComponent<Collider>().enabled = false;
            // The parent's scale is divided out. Example: a blob 0.2 wide on a parent scaled 2
            // gets a local scale of 0.1.
            transform.localScale = new Vector3(originalScale.x / transform.parent.localScale.x, 
                                                originalScale.y / transform.parent.localScale.y, 
                                                 originalScale.z / transform.parent.localScale.z);
            if(collision.gameObject.GetComponent<PlannetPartController>() != null && collision.gameObject.GetComponent<PlannetPartController>().getIsInPosition())
            {
                collision.gameObject.GetComponent<PlannetPartController>().increaseGlued();
            }
        }
    }
}
