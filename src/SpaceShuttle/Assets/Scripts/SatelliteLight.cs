/*
 * Makes a light pulse once activated. activatePulseLight waits one second and enables the light;
 * after that, each Update sets its range with PingPong over time, rising from 0 to 1.5 and back
 * every three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
    
public class SatelliteLight : MonoBehaviour {
    private bool isActivated;
    private float distance;
    private float speed;
    private Light pulseLight;
    
    // Use this for initialization
    void Start() {
        distance = 1.5f;
        speed = 1f;
        pulseLight = GetComponent<Light>();
    }
    
    // Update is called once per frame
    void Update() {
        if (isActivated) {
            pulseLight.range = Mathf.PingPong(Time.time * speed, distance);
        }
    }

    public void activatePulseLight() {
        StartCoroutine("delayedActivation");
    }

    private IEnumerator delayedActivation() {
        yield return new WaitForSeconds(1f);
        isActivated = true;
        pulseLight.enabled = true;
    }
}
