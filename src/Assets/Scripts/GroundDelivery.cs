/*
 * Drives a delivery object through a sequence of moves: first to EnterPoint, then to a randomly
 * claimed free SpawnPoint, and, once exitProcedure is called, to ExitPoint and onward. The boolean
 * flags act as a state machine checked in order each frame. A spawn point counts as taken while
 * its collider is disabled. On arrival the object also records how many points were already taken
 * into the shared score factor.
 */
using UnityEngine;

public class GroundDelivery : MonoBehaviour {

    private GameObject[] deliveryPoints;
    private GameObject enterPoint;
    private GameObject exitPoint;
    private GameObject selectedDeliveryPoint;
    private bool isEntering;
    private bool isMovingToPoint;
    private bool isExiting;
    private bool isGoingOut;

    // Use this for initialization
    void Start () {
        deliveryPoints = GameObject.FindGameObjectsWithTag("SpawnPoint");
        enterPoint = GameObject.Find("EnterPoint");
        exitPoint = GameObject.Find("ExitPoint");
        isEntering = true;
    }
	
	// Update is called once per frame
	void Update () {
        if (isEntering) {
            moveToPosition(gameObject, enterPoint.transform.position, 1.3f);

            // moveToPosition snaps within 0.01 units, so this equality is reached.
            if (transform.position == enterPoint.transform.position) {
                isEntering = false;
                // Counting happens before claiming, so the point about to be claimed is not
                // included.
                checkTakenDeliverySpots();
                int deliveryPointId = getDeliveryPoint(0);
                // -1 means no free point was found, so the object leaves at once.
                if (deliveryPointId == -1) {
                    exitProcedure();
                }
                else {
                    selectedDeliveryPoint = deliveryPoints[deliveryPointId];
                    isMovingToPoint = true;
                }
            }
        }
        else if (isMovingToPoint) {
            moveToPosition(gameObject, selectedDeliveryPoint.transform.position, 1.3f);
            if (transform.position == selectedDeliveryPoint.transform.position) {
                isMovingToPoint = false;
            }
        }
        else if (isExiting) {
            moveToPosition(gameObject, exitPoint.transform.position, 1.3f);
            if (transform.position == exitPoint.transform.position) {
                isExiting = false;
                isGoingOut = true;
            }
        }
        else if (isGoingOut) {
            // Moves 0.05 units along local x each frame, not scaled by frame time, with no further
            // state change.
            gameObject.transform.Translate(0.05f, 0, 0);
        }
	}

    void checkTakenDeliverySpots() {
        int deliveredCount = 0;
        foreach (GameObject deliveryPoint in deliveryPoints) {
            // A disabled collider marks the point as taken; scoreFactor1 is only ever raised, so
            // it keeps the highest count seen.
            if (!deliveryPoint.GetComponent<Collider>().enabled) {
                deliveredCount++;
            }
        }

        if (deliveredCount > GameManager.instance.scoreFactor1) {
            GameManager.instance.scoreFactor1 = deliveredCount;
        }
    }

    /// <summary>
    /// The parameter hides the component's own gameObject property; the object passed in is the one
    /// moved.
    /// </summary>
    void moveToPosition(GameObject gameObject, Vector3 position, float speed) {
        if (Vector3.Distance(gameObject.transform.position, position) < 0.01f) {
            gameObject.transform.position = position;
        }
        else {
            gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, position, Time.deltaTime * speed);
        }
    }

    /// <summary>
    /// Picks a random index 0, 1 or 2 (the int overload excludes 3), so only the first three
    /// SpawnPoint objects found are used. On a taken point it recurses and returns -1 after 15
    /// tries. Claiming a point means disabling its collider.
    /// </summary>
    int getDeliveryPoint(int iterationId) {
        if (iterationId >= 15) {
            return -1;
        }

        int pointNumber = Random.Range(0, 3);

        if (!deliveryPoints[pointNumber].GetComponent<Collider>().enabled) {
            iterationId++;
            return getDeliveryPoint(iterationId);
        }
        else {
            deliveryPoints[pointNumber].GetComponent<Collider>().enabled = false;
            return pointNumber;
        }
    }

    public void exitProcedure() {

        if (selectedDeliveryPoint != null) {
            // Frees the claimed point for a later delivery. Clearing the other two flags is needed
            // because Update checks them before isExiting.
            selectedDeliveryPoint.GetComponent<Collider>().enabled = true;
        }
        
        isExiting = true;
        isMovingToPoint = false;
        isEntering = false;
    }
}
