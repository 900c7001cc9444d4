/*
 * A homing beam. At start it locks onto the Meteor with an enabled collider that is nearest
 * BigPlanet, then each frame flies to a point 1.25 units above it and destroys it on contact. With
 * no target or planet it flies straight on a scene-dependent course and is removed after 50
 * seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LaserBeamController : MonoBehaviour {

    private GameObject target;
    private GameObject planet;
    private bool noTarget;
    private Vector3 offset;
    private float zSpeed;
    private float xSpeed;

    // Use this for initialization
    void Start () {
        planet = GameObject.Find("BigPlanet");
        GameObject[] meteors = GameObject.FindGameObjectsWithTag("Meteor");
        for (int i = 0; i < meteors.Length; i++) {
            // Meteors whose collider is disabled, as after partMeteor, are skipped.
            if (meteors[i].GetComponent<Collider>().enabled == true) {
                if (target == null) {
                    target = meteors[i];
                }
                else if (planet != null && Vector3.Distance(planet.transform.position, meteors[i].transform.position) < Vector3.Distance(planet.transform.position, target.transform.position)) {
                    target = meteors[i];
                }
            }
        }

        if (target == null || planet == null) {
            Destroy(gameObject, 50f);
            noTarget = true;
        }

        offset = new Vector3(0, 1.25f, 0);

        if (SceneManager.GetActiveScene().name.Equals("Level12_ShootingGallery")) {
            zSpeed = -0.9f;
            xSpeed = -0.1f;
        }
        else {
            zSpeed = 0.9f;
            xSpeed = 0;
        }
    }

    void Update() {
        // Destroyed objects compare equal to null in Unity, so losing the target switches the beam
        // to straight flight for good; nothing resets noTarget.
        if (target == null || planet == null) {
            noTarget = true;
        }

        // track the meteor target, rotate cross and move on
        if (!noTarget) {
            transform.position = Vector3.MoveTowards(transform.position, target.transform.position + offset, 70 * Time.deltaTime);
            // 500 degrees per call exceeds any possible angle between rotations, so the beam takes
            // the target's rotation at once.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, target.transform.rotation, 500f);
        }
        else {
            transform.rotation = Quaternion.identity;
            // Rotation was just set to identity, so local and world axes match; the step is per
            // frame, not scaled by time.
            transform.Translate(xSpeed, 0.09f, zSpeed);
        }
    }

    void OnCollisionEnter(Collision collision) {
        if (collision.gameObject == target) {
            target.GetComponent<MeteorController>().destroyMeteor();
            Destroy(gameObject);
        }
        else {
            // Non-target hits are ignored pair by pair so the beam passes through to its meteor.
            Physics.IgnoreCollision(GetComponent<Collider>(), collision.collider);
        }
    }
}
