using UnityEngine;

// Simple script that sets flag that item has already been knocked of the table
// preventing duplicate points
public class KnockableDeskItem : MonoBehaviour
{
    private bool isKnockedOnFloor;

    // Start is called before the first frame update
    void Start()
    {
        isKnockedOnFloor = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // This functions increments the scoreboard and sets isKnockedOffFloor flag 
    public void OnCollisionEnter(Collision collision)
    {
        // The tag is matched by substring, so any tag containing "Floor" counts. The flag limits
        // this to one point per item.
        if (collision.gameObject.transform.tag.Contains("Floor") && !isKnockedOnFloor)
        {
            isKnockedOnFloor = true;
            GameManager.instance.scoreFactor3 += 1;
        }
    }
}
