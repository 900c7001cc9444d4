/*
 * A UFO that hops between objects tagged BugSpawnPoint in four stages, firing bursts of LaserShot
 * at each stop. If it finishes its fourth stop without being shot down, it ends the level. Update
 * spins it and moves it toward currentTarget, then hands each stop to a coroutine that shoots and
 * picks the next target. A spawn point's collider marks it free: picking it disables the collider,
 * and arriving or being shot down re-enables it. A Bullet-tagged collision or killUfo stops it and
 * lets it fall under gravity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UfoInvaderController : MonoBehaviour
{
    public AudioClip gettingHit;
    public AudioClip laserShotSound;

    private AudioSource audioSource;
    private Rigidbody rb;
    /// <summary>
    /// Sorted by name so that stage index ranges refer to fixed points; selection reaches index 11,
    /// so twelve or more tagged points are required.
    /// </summary>
    private GameObject[] moveTargets;
    /// <summary>
    /// Counts completed stops and picks the stage range in selectNewTarget.
    /// </summary>
    private int movesCounter;
    private GameObject currentTarget;
    private bool isMovingToPoint;
    private bool isShooting;
    /// <summary>
    /// Ensures only one shooting coroutine runs per stop, although Update sees isShooting every
    /// frame.
    /// </summary>
    private bool isShootingCouroutine;
    private bool isShotDown;

    private Object laserShotPrefab;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();

        audioSource = GetComponent<AudioSource>();

        isMovingToPoint = true;
        movesCounter = 0;
        moveTargets = GameObject.FindGameObjectsWithTag("BugSpawnPoint");
        System.Array.Sort(moveTargets, compareTargetsByName);
        laserShotPrefab = Resources.Load("Prefabs/LaserShot");
        selectNewTarget();
    }

    // Update is called once per frame
    void Update()
    {
        if (!isShotDown)
        {
            // Spins 350 degrees per second about world up through its own centre.
            transform.RotateAround(transform.position, Vector3.up, Time.deltaTime * 350);
            if (isMovingToPoint && currentTarget != null)
            {   
                moveToPosition(gameObject, currentTarget, 3f);
                // Exact equality works because moveToPosition snaps to the target once within
                // 0.01.
                if(transform.position == currentTarget.transform.position)
                {
                    isMovingToPoint = false;
                    isShooting = true;
                    movesCounter++;
                    // Frees the reached point again so later picks can use it.
                    currentTarget.GetComponent<Collider>().enabled = true;
                }
            }

            if (isShooting)
            {
                // After the fourth arrival movesCounter is 4 and the final attack runs; after
                // arrivals one to three, the normal burst runs.
                if (movesCounter >= 4)
                {
                    if (!isShootingCouroutine)
                    {
                        isShootingCouroutine = true;
                        StartCoroutine(delayBeforeDeathShot());
                    }
                }
                else
                {
                    if (!isShootingCouroutine)
                    {
                        isShootingCouroutine = true;
                        StartCoroutine(waitBeforeMoving());
                    }
                }
            }
        }
    }

    private void moveToPosition(GameObject gameObject, GameObject target, float speed)
    {
        if (Vector3.Distance(gameObject.transform.position, target.transform.position) < 0.01f)
        {
            gameObject.transform.position = target.transform.position;
        }
        else
        {
            // Travel is 3 units per second, and rotation toward the target's rotation is limited
            // to 3 degrees per second.
            gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, target.transform.position, Time.deltaTime * speed);
            gameObject.transform.rotation = Quaternion.RotateTowards(gameObject.transform.rotation, target.transform.rotation, Time.deltaTime * speed);
        }
    }

    private void selectNewTarget()
    {
        int minTargetId;
        int maxTargetId;

        // Random.Range with ints excludes max, so each stage draws from three points; e.g.
        // movesCounter 2 picks index 6, 7 or 8, and 3 or more picks 9 to 11.
        if(movesCounter == 0)
        {
            minTargetId = 0;
            maxTargetId = 3;
        }
        else if(movesCounter == 1)
        {
            minTargetId = 3;
            maxTargetId = 6;
        }
        else if(movesCounter == 2)
        {
            minTargetId = 6;
            maxTargetId = 9;
        }
        else
        {
            minTargetId = 9;
            maxTargetId = 12;
        }

        int targetId = getNewTargetId(minTargetId, maxTargetId, 0);

        // With no free point, currentTarget is null and Update neither moves nor arrives, so the
        // UFO stays where it is.
        if(targetId == -1)
        {
            Debug.Log("NO TARGET");
            currentTarget = null; 
        }
        else
        {
            currentTarget = moveTargets[targetId];
        }
    }

    /// <summary>
    /// Draws up to 15 random indexes with replacement, returning -1 if all of them were taken. A
    /// free pick is claimed by disabling its collider.
    /// </summary>
    private int getNewTargetId(int min, int max, int iterationId)
    {
        if(iterationId >= 15)
        {
            return -1;
        }

        int targetId = Random.Range(min, max);
        if(!moveTargets[targetId].GetComponent<Collider>().enabled)
        {
            iterationId++;
            return getNewTargetId(min, max, iterationId);
        }
        else
        {
            moveTargets[targetId].GetComponent<Collider>().enabled = false;
            return targetId;
        }
    }

    private int compareTargetsByName(GameObject x, GameObject y)
    {
        // String comparison orders names as text, so with the same prefix a name ending in 10
        // sorts before one ending in 2.
        return x.name.CompareTo(y.name);
    }

    /// <summary>
    /// Each stop lasts 2 s: three shots at 0.6, 0.8 and 1.0 s, then a 1 s pause. The next target is
    /// chosen only if the UFO was not shot down meanwhile.
    /// </summary>
    IEnumerator waitBeforeMoving()
    {
        yield return new WaitForSeconds(0.6f);
        shotLaser();
        yield return new WaitForSeconds(0.2f);
        shotLaser();
        yield return new WaitForSeconds(0.2f);
        shotLaser();
        yield return new WaitForSeconds(1f);
        if (!isShotDown)
        {
            selectNewTarget();
            isMovingToPoint = true;
            isShooting = false;
            isShootingCouroutine = false;
        }
    }

    /// <summary>
    /// After a 1.5 s grace period the level ends through endLevel(false, 1). One shot is fired,
    /// RedCanvas is shown if present, and then 20 more shots follow 0.05 s apart.
    /// </summary>
    IEnumerator delayBeforeDeathShot()
    {
        yield return new WaitForSeconds(1.5f);
        if (!isShotDown)
        {
            GameManager.instance.endLevel(false, 1);
            audioSource.PlayOneShot(laserShotSound, PlayerPrefs.GetFloat("SFXVolume", 1.0f));
            GameObject laserShot = Instantiate(laserShotPrefab, transform.position, Quaternion.identity) as GameObject;
            if(GameObject.Find("RedCanvas") != null && GameObject.Find("RedCanvas").GetComponent<Canvas>() != null)
            {
                GameObject.Find("RedCanvas").GetComponent<Canvas>().enabled = true;
            }

            for (int i = 0; i < 20; i++)
            {
                yield return new WaitForSeconds(0.05f);
                shotLaser();
            }
        }
    }

    private void shotLaser()
    {
        // Once shot down this does nothing, so coroutines still running stop firing.
        if (!isShotDown)
        {
            audioSource.PlayOneShot(laserShotSound, PlayerPrefs.GetFloat("SFXVolume", 1.0f));
            GameObject laserShot = Instantiate(laserShotPrefab, transform.position, Quaternion.identity) as GameObject;
        }
    }

    void OnCollisionEnter(Collision target)
    {
        if (target.gameObject.tag.Equals("Bullet"))
        {
            killUfo();
        }
    }

    public bool getIsShotDown()
    {
        return isShotDown;
    }

    /// <summary>
    /// Public entry point besides the Bullet collision: enables gravity with a small mass so it
    /// falls, and frees its current target point. The Light found on it or its children is switched
    /// off.
    /// </summary>
    public void killUfo()
    {
        rb.useGravity = true;
        rb.mass = 0.1f;
        isShotDown = true;
        audioSource.Stop();
        if(currentTarget != null)
        {
            currentTarget.GetComponent<Collider>().enabled = true;
        }
        gameObject.GetComponentInChildren<Light>().enabled = false;

        audioSource.PlayOneShot(gettingHit, 50.0f*PlayerPrefs.GetFloat("SFXVolume", 1.0f));
    }
}
