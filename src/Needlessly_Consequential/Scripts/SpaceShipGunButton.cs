/*
 * Push button that dips 0.12 units when a tentacle strikes it faster than 1.5 and then springs
 * back. Each accepted press during a started, unpaused level asks the object named "Gun" to shoot.
 * The press sound uses the SFXVolume preference and is muted once the game has ended or time is
 * up. Presses are ignored while the button is still moving, and the gun applies its own check, so
 * a press may animate without firing.
 */
using UnityEngine;

public class SpaceShipGunButton : MonoBehaviour
{
    public AudioClip pressed;
    private AudioSource audioSource;
    private Vector3 originalPosition;
    private Vector3 pushedPosition;
    private bool isBeingPushed;
    private bool isComingBack;
    private SpaceShipGun spaceShipGun;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        spaceShipGun = GameObject.Find("Gun").GetComponent<SpaceShipGun>();
        originalPosition = transform.position;
        pushedPosition = transform.position + new Vector3(0f, -0.12f, 0f);
    }

    void Update()
    {
        if(isBeingPushed){
            moveToPosition(transform.position, pushedPosition, 0.7f);
            
            if(transform.position == pushedPosition){
                isBeingPushed = false;
                isComingBack = true;
            }
        }

        if(isComingBack){
            moveToPosition(transform.position, originalPosition, 0.7f);
            
            if(transform.position == originalPosition){
                isBeingPushed = false;
                isComingBack = false;
            }
        }
    }

    void OnCollisionEnter(Collision collision) {
        if(collision.relativeVelocity.magnitude > 1.5f && collision.transform.tag.Equals("Tentacle") 
           && !isComingBack && !isBeingPushed){
            isBeingPushed = true;

            if(!GameManager.instance.isGameEnded && !GameManager.instance.isTimeUp)
                audioSource.PlayOneShot(pressed, 1.5f * PlayerPrefs.GetFloat("SFXVolume", 1f));
            // The button still animates outside a running level, but it fires only while the level
            // is started and not paused.
            if(GameManager.instance.isLevelStarted && !GameManager.instance.isLevelPaused){
                spaceShipGun.shoot();
            }
        }
    }

    /// <summary>
    /// Same step-then-snap helper. At 0.7 units per second each leg of the 0.12 dip takes about
    /// 0.17 s.
    /// </summary>
    private void moveToPosition(Vector3 currentPosition, Vector3 position, float speed){
        if(Vector3.Distance(currentPosition, position) < 0.01f){
            transform.position = position;
        } else {
            transform.position = Vector3.MoveTowards(transform.position, position, Time.deltaTime * speed);
        }
    }
}
