/*
 * Animates a push button that dips 0.12 units when a tentacle hits it hard enough and then springs
 * back. Each accepted press made while the level runs toggles the scene's mechanical wall between
 * open and closed. OnCollisionEnter starts the cycle by setting isBeingPushed. Update moves the
 * button down, switches to isComingBack when it arrives, and clears both flags once it is home.
 * While either flag is set, further hits are ignored, so one press cannot toggle the wall twice.
 */
using UnityEngine;

public class ButtonDoor : MonoBehaviour
{
    public AudioClip pressed;
    private AudioSource audioSource;
    private Vector3 originalPosition;
    private Vector3 pushedPosition;
    private bool isBeingPushed;
    private bool isComingBack;
    private MechanicalWall mechanicalWall;
    /// <summary>
    /// Holds "closed" or "open". It starts "closed" and flips on every press made while the level
    /// is started and not paused.
    /// </summary>
    private string currentState;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        originalPosition = transform.position;
        pushedPosition = transform.position + new Vector3(0f,-0.12f,0f);
        mechanicalWall = GameObject.Find("MechanicalWall").GetComponent<MechanicalWall>();
        currentState = "closed";
    }

    void Update()
    {
        if(isBeingPushed){
            moveToPosition(transform.position, pushedPosition, 0.6f);
            
            if(transform.position == pushedPosition){
                isBeingPushed = false;
                isComingBack = true;
            }
        }

        if(isComingBack){
            moveToPosition(transform.position, originalPosition, 0.6f);
            
            if(transform.position == originalPosition){
                isBeingPushed = false;
                isComingBack = false;
            }
        }
    }

        /// <summary>
        /// A press needs a tentacle hit faster than 1.5 with the button at rest. The sound plays
        /// even outside a running level, but the wall toggles only while the level is started and
        /// not paused.
        /// </summary>
        void OnCollisionEnter(Collision collision) {
        if(collision.relativeVelocity.magnitude > 1.5f && collision.transform.tag.Equals("Tentacle") 
           && !isComingBack && !isBeingPushed){
            isBeingPushed = true;
            audioSource.PlayOneShot(pressed, 1.5f);
            if(GameManager.instance.isLevelStarted && !GameManager.instance.isLevelPaused){
                if(currentState.Equals("closed")){
                    currentState = "open";
                    mechanicalWall.fastOpen();
                } else {
                    currentState = "closed";
                    mechanicalWall.close();
                }
            }
        }
    }

    /// <summary>
    /// Steps toward the target by at most Time.deltaTime * speed per frame and snaps exactly onto
    /// it within 0.01, so the equality checks in Update can become true. At 0.6 units per second
    /// the 0.12 dip takes about 0.2 s each way.
    /// </summary>
    private void moveToPosition(Vector3 currentPosition, Vector3 position, float speed){
        if(Vector3.Distance(currentPosition, position) < 0.01f){
            transform.position = position;
        } else {
            transform.position = Vector3.MoveTowards(transform.position, position, Time.deltaTime * speed);
        }
    }
}
