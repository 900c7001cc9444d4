/*
 * Tracks whether a tree is diseased and shows diseaseEffect while it is. A collision with an
 * object whose name contains "Sprayer" and whose GrabbaleController reports isBeingUsed cures it.
 * Each time a tree becomes diseased, the healthy trees tagged SpawnPoint are counted: one left
 * adds to GameManager's scoreFactor2, and none left ends the level.
 */
using UnityEngine;

public class TreeController : MonoBehaviour
{
    public GameObject diseaseEffect;
    private bool isDiseased;

    // Start is called before the first frame update
    void Start()
    {
        isDiseased = false;
        diseaseEffect.SetActive(false);
    }

    // Only the sprayer held by the tentacle cures the tree
    void OnCollisionEnter(Collision collision)
    {
        if (isDiseased && collision.gameObject.name.Contains("Sprayer"))
        {
            if (collision.gameObject.GetComponent<GrabbaleController>() != null && collision.gameObject.GetComponent<GrabbaleController>().isBeingUsed)
            {
                setIsDiseased(false);
            }
        }
    }

    public bool getIsDiseased()
    {
        return isDiseased;
    }

    public void setIsDiseased(bool value)
    {
        isDiseased = value;
        diseaseEffect.SetActive(value);

        if (isDiseased)
        {
            int healthyTrees = 0;
            // This tree's flag is already set, so it is not counted as healthy. Every SpawnPoint
            // object needs a TreeController. With three trees, infecting the second leaves one
            // healthy tree.
            GameObject[] trees = GameObject.FindGameObjectsWithTag("SpawnPoint");
            foreach (var tree in trees)
            {
                if (!tree.GetComponent<TreeController>().getIsDiseased())
                    healthyTrees++;
            }

            // Critically low tree count
            if (healthyTrees == 1)
            {
                GameManager.instance.scoreFactor2 += 1;
            }
            // All trees are diseased
            else if (healthyTrees == 0)
            {
                GameManager.instance.endLevel(false, 1);
            }
        }
    }
}
