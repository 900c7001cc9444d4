/*
 * Chases the HologramDevice object each frame and ends the level with code 1 if it gets within one
 * unit while not stunned. Strong tentacle hits stun it for four seconds and add their impact speed
 * to scoreFactor2.
 */
using UnityEngine;

public class BugController : MonoBehaviour
{
    public AudioClip hitSound;
    private GameObject target;
    private float speed;
    private AudioSource audioSource;
    private bool isStunned;
    private float stunTime;


    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        target = GameObject.Find("HologramDevice");
        // A nonzero difficulty setting gives 0.4 units per second; otherwise the speed is 0.25.
        if (PlayerPrefs.GetInt("DifficultySetting", 0) != 0)
        {
            speed = 0.4f;
        } else
        {
            speed = 0.25f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Distance is measured before this frame's move, so the checks below use last frame's
        // position. Once the bug is under 2.5 units away, its speed stays at 0.2 for the rest of
        // its life.
        float distance = Vector3.Distance(target.transform.position, transform.position);
        if (distance < 2.5)
        {
            speed = 0.2f;
        }
        // Coordinate systems are a bit different
        float moveValue = speed * Time.deltaTime;

        // Move towards the hologram model (player)
        transform.position = Vector3.MoveTowards(transform.position, target.transform.position, moveValue);

        // Left direction is negative
        if(transform.position.x > target.transform.position.x)
        {
            moveValue = moveValue * -1;
        }

        // At 0.4 units/s and 60 fps the step is about 0.0067, so the bug turns about 1 degree per
        // frame. The sign flip when the bug is right of the target makes RotateTowards turn away
        // instead.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, target.transform.rotation, moveValue * 150f);

        if (distance <= 1 && !isStunned)
        {
            GameManager.instance.endLevel(false, 1);
            Destroy(gameObject);
        }

        // Enemy is hit, unstun it to continue attack
        if (Time.time - stunTime >= 4f)
        {
            isStunned = false;
        }
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.transform.tag.Contains("Tentacle"))
        {
            if (collision.relativeVelocity.magnitude > 2f)
            {
                if (!GameManager.instance.isGameEnded && !GameManager.instance.isTimeUp)
                {
                    GameManager.instance.scoreFactor2 += collision.relativeVelocity.magnitude;
                    audioSource.PlayOneShot(hitSound, 0.2f * PlayerPrefs.GetFloat("SFXVolume", 1));
                }
                isStunned = true;
                stunTime = Time.time;

            }
        }
    }
}
