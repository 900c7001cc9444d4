/*
 * Makes a grabbable rattle sound while it is shaken, and spooks a scene object named "Stalker" if
 * the shaking lasts long enough. While held, it follows its parent each frame and measures
 * horizontal movement since the last frame. Above 0.1 units, it plays the rattle at a volume
 * proportional to that movement, and after rattleDuration seconds of sustained shaking it calls
 * setSpooked. When movement stops, a check delayed by 1.1 s turns the per-frame volume fade back
 * on. Its two colliders are split into head and handle by order, and release restores a heavy body
 * with both enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RattleController : GrabbaleController
{
    public AudioClip rattleSound;
    private Collider handlerCollider;
    private Collider headCollider;
    private Vector3 currentPosition;
    private Vector3 lastPosition;
    private AudioSource audioSource;
    private bool isDecreasingVolume;
    private StalkerController stalker;
    private float rattleDuration;
    private float startTime;
    private float movedDistance;
    private bool preparingSoundDecrease;

    // Start is called before the first frame update
    void Start()
    {
        isDecreasingVolume = true;
        rattleDuration = 2f;
        audioSource = GetComponent<AudioSource>();
        int i = 0;
        // The first Collider returned becomes the head and any later one the handle, so component
        // order on the object decides which is which.
        foreach(Collider component in gameObject.GetComponents<Collider>()){
            if(i == 0){
                headCollider = component;
                i++;
            } else {
                handlerCollider = component;
            }
        }

        if(GameObject.Find("Stalker")){
            stalker = GameObject.Find("Stalker").GetComponent<StalkerController>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Fades by 0.01 per frame, so from full volume the sound stops after about 100 frames; the
        // fade speed follows the frame rate.
        if(isDecreasingVolume){
            audioSource.volume = audioSource.volume - 0.01f;
            if(audioSource.volume <= 0){
                audioSource.Stop();
            }
        }

        // Handled for one frame only, since the flag is cleared at once. The body becomes
        // non-kinematic and light, with no angular drag and only the head collider active.
        if(isRotating){
            isRotating = false;
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            handlerCollider.enabled = false;
            headCollider.enabled = true;
            gameObject.GetComponent<Rigidbody>().angularDrag = 0f;
            gameObject.GetComponent<Rigidbody>().mass = 0.1f;
        } else if(isBeingUsed){
            // Snaps to the parent each frame, so all movement comes from whatever holds it.
            transform.position = transform.parent.transform.position;
            currentPosition = transform.position;
            if(currentPosition != lastPosition){
                Vector3 movingVector = currentPosition - lastPosition;
                // Only horizontal movement counts, because the vertical part is dropped before
                // measuring.
                movingVector.y = 0;
                movedDistance = movingVector.magnitude;
                
                if(movedDistance > 0.1f){
                    // startTime is reset only when shaking begins while the fade is on, so
                    // continuous shaking keeps the earlier start and the check below measures how
                    // long shaking has lasted. Example: shaking that starts at 10.0 s spooks the
                    // stalker from 12.0 s on.
                    if(isDecreasingVolume){
                        startTime = Time.time;
                    }
                    if(rattleDuration - (Time.time - startTime) <= 0f){
                        // Looks the stalker up again in case it did not exist at Start.
                        if(!stalker && GameObject.Find("Stalker")){
                            stalker = GameObject.Find("Stalker").GetComponent<StalkerController>();
                        }
                        if(stalker) stalker.setSpooked();
                    }
                    if(!audioSource.isPlaying){
                        audioSource.Play();
                    }
                    
                    // Volume scales with movement per frame. Since this branch needs more than 0.1
                    // units, the value set is always above 1.4.
                    audioSource.volume = movedDistance * 14f;
                    isDecreasingVolume = false;
                    
                } else if(!preparingSoundDecrease){
                    
                    // Only one delayed check is pending at a time. After 1.1 s it turns the fade
                    // back on only if the latest measured movement is under 0.11.
                    preparingSoundDecrease = true;
                    StartCoroutine(delayedSoundDecrease());
                }
            }
            lastPosition = currentPosition;
        }
    }

    public override void pickupSound()
    {
        
    }

    void OnCollisionEnter(Collision collision) {
        if(collision.gameObject.tag == "Tentacle"){
            if(isBeingUsed) {
                // While held, collisions between the head and the touching tentacle collider are
                // ignored. When the rattle is not held, that pair is re-enabled.
                Physics.IgnoreCollision(headCollider, collision.collider);
            } else {
                Physics.IgnoreCollision(headCollider, collision.collider, false);
            }
        }
    }

    /// <summary>
    /// GetComponent&lt;Collider&gt;() returns the first collider, the head, so both colliders end
    /// up enabled. A mass of 9999 with slight angular drag makes the released rattle hard to push,
    /// and the volume fade restarts.
    /// </summary>
    public override void additionalReleaseOptions(){
        gameObject.GetComponent<Collider>().enabled = true;
        handlerCollider.enabled = true;
        gameObject.GetComponent<Rigidbody>().angularDrag = 0.05f;
        gameObject.GetComponent<Rigidbody>().mass = 9999f;
        isDecreasingVolume = true;
    }
    
    public override void additionalPickupOptions(){
        
    }

    IEnumerator delayedSoundDecrease()
    {
        yield return new WaitForSeconds(1.1f);
        preparingSoundDecrease = false;
        if(movedDistance < 0.11f){
            isDecreasingVolume = true;
        }
    }
}
