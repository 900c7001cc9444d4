/*
 * Moves a meteor toward BigPlanet with a small random spin and raises a warning on start. When it
 * is destroyed, by a beam or when the game ends, it records its closest distance to the planet and
 * breaks into physics-driven child pieces. It then drifts for 20 seconds before removal. Hitting
 * the planet while play continues sets off the explosion and ends the level.
 */
using UnityEngine;

public class MeteorController : MonoBehaviour {

    private GameObject planet;
    private WarningIcon warningPanel;
    private float randomX;
    private float randomY;
    private float randomZ;
    private AudioSource audioSource;
    public AudioClip destroySound;
    public AudioClip planetExplosion;
    private bool isShrinking;
    /// <summary>
    /// Holds the pieces split off in partMeteor; the array is sized for four children.
    /// </summary>
    private GameObject[] allChildren = new GameObject[4];

    // Use this for initialization
    void Start () {
        planet = GameObject.Find("BigPlanet");
        warningPanel = GameObject.Find("MeteorScreenPanel").GetComponent<WarningIcon>();
        audioSource = GetComponent<AudioSource>();

        // Per-frame spin in degrees, between -0.1 and 0.1 on each axis.
        randomX = Random.Range(-0.1f, 0.1f);
        randomY = Random.Range(-0.1f, 0.1f);
        randomZ = Random.Range(-0.1f, 0.1f);

        int i = 0;
        foreach (Transform child in transform) {
            allChildren[i] = child.gameObject;
            i++;
        }

        warningPanel.activateWarningPanel();
    }

    // Update is called once per frame
    void Update() {
        if (planet != null) {
            if (!isShrinking) {
                MoveMeteor();
            }
        }

        if (isShrinking) {
            // After destruction it drifts in local space each frame instead of homing on the
            // planet.
            transform.Translate(0, 0.01f, 0.22f);
        }

        // The isShrinking check makes destroyMeteor run only once from here.
        if ((GameManager.instance.isGameEnded || GameManager.instance.isTimeUp) && !isShrinking) {
            destroyMeteor();
        }
    }

    void MoveMeteor() {
        // moving & rotating towards planet
        transform.position = Vector3.MoveTowards(transform.position, planet.transform.position, 15 * Time.deltaTime);
        transform.Rotate(new Vector3(randomX, randomY, randomZ));
    }

    public void destroyMeteor() {
        float distance = Vector3.Distance(transform.position, planet.transform.position);
        // Keeps the smallest distance in scoreFactor1; for example, meteors destroyed at 12 and
        // then 8 units leave 8.
        if (distance < GameManager.instance.scoreFactor1) {
            GameManager.instance.scoreFactor1 = distance;
        }
        audioSource.PlayOneShot(destroySound, 3f * PlayerPrefs.GetFloat("SFXVolume", 1f));
        transform.localScale = new Vector3(3.5f, 3.5f, 3.5f);
        partMeteor();
        warningPanel.notifyAboutMeteorDestroy();
        isShrinking = true;
        // Removal is delayed so the pieces can float apart first.
        Destroy(gameObject, 20f);
    }

    void partMeteor() {
        gameObject.GetComponent<Collider>().enabled = false;
        // The parent stops colliding and simulating. Each child gets its own box collider and a
        // gravity-free rigidbody, with drag 4 slowing the scattering pieces.
        gameObject.GetComponent<Rigidbody>().isKinematic = true;
        foreach(GameObject child in allChildren) {
            child.AddComponent<BoxCollider>();
            child.AddComponent<Rigidbody>();
            child.GetComponent<Rigidbody>().useGravity = false;
            child.GetComponent<Rigidbody>().drag = 4f;
            child.GetComponent<Rigidbody>().angularDrag = 0.3f;
        }
    }

    void OnCollisionEnter(Collision collision) {
        if (collision.gameObject == planet) {
            // Only while play continues, this plays the three particle systems under
            // ExplosionEffect, splits the meteor, plays a loud sound and ends the level through
            // GameManager.
            if (!GameManager.instance.isGameEnded && !GameManager.instance.isTimeUp) {
                GameObject explosion = GameObject.Find("ExplosionEffect");
                explosion.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
                explosion.transform.GetChild(1).GetComponent<ParticleSystem>().Play();
                explosion.transform.GetChild(2).GetComponent<ParticleSystem>().Play();
                partMeteor();
                audioSource.PlayOneShot(destroySound, 18f * PlayerPrefs.GetFloat("SFXVolume", 1f));
                GameManager.instance.endLevel(false, 1);
            }
        }
    }
}
