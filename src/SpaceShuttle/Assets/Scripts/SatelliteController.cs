/*
 * The first activation only enables its object, detaches it from its parent while keeping its
 * world position, and plays its AudioSource.
 */
using UnityEngine;

public class SatelliteController : MonoBehaviour {
    private bool isActivated;

    public void activateSatellite() {
        if (!isActivated) {
            isActivated = true;
            gameObject.SetActive(true);
            transform.parent = null;
            GetComponent<AudioSource>().Play();
        }
    }
}
