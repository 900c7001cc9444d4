/*
 * On its first collision the bullet drops all Rigidbody constraints and spawns BulletImpactEffect
 * at its position. The effect is pinned there through ParticlePistolShot and destroyed after one
 * particle system duration. Later collisions do nothing.
 */
using UnityEngine;

public class PistolBulletController : MonoBehaviour
{
    private Object impactEffect;
    private bool isFirstCollision;

    // Start is called before the first frame update
    void Start()
    {
        impactEffect = Resources.Load("Prefabs/BulletImpactEffect");
        isFirstCollision = true;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnCollisionEnter(Collision collision)
    {
        if (isFirstCollision)
        {
            transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            GameObject impactEffectCopy = (GameObject)Instantiate(impactEffect, transform.position, Quaternion.identity);
            // The position is copied at impact, so the effect stays put while the freed bullet
            // tumbles away.
            impactEffectCopy.GetComponent<ParticlePistolShot>().postionToFollow = transform.position;
            Destroy(impactEffectCopy, impactEffectCopy.GetComponent<ParticleSystem>().main.duration);
            isFirstCollision = false;
        }
    }
}
