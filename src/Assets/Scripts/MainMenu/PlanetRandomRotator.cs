/*
 * Keeps a planet tumbling. Update applies one torque push with random x and y parts, then a
 * coroutine waits four seconds, draws new parts and re-arms the flag, so a fresh push lands every
 * four seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlanetRandomRotator : MonoBehaviour {

    private bool randomRotate;
    private float vertical;
    private float horizontal;

    // Use this for initialization
    void Start () {
        randomRotate = true;
        vertical = getRandomNumber();
        horizontal = getRandomNumber();
    }
	
	// Update is called once per frame
	void Update () {
        if (randomRotate)
        {
            gameObject.GetComponent<Rigidbody>().AddTorque(new Vector3(vertical, horizontal));
            randomRotate = false;
            StartCoroutine("rotatePlanetRandomly");
        }
	}

    IEnumerator rotatePlanetRandomly()
    {
        yield return new WaitForSeconds(4f);
        vertical = getRandomNumber();
        horizontal = getRandomNumber();
        randomRotate = true;
    }

    float getRandomNumber()
    {
        // This is the integer overload, so the result is a whole number from -10 to 9; the upper
        // bound is excluded.
        return Random.Range(-10, 10);
    }
}
