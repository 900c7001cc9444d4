/*
 * Fires a laser shot prefab from the gun's rest position when shoot is called, and animates a
 * recoil. The gun jumps back by (0, -0.5, -3.2) at 20.7 units per second and returns at 6.3.
 * Meanwhile a "Covers" object spins 8.82 degrees about X every frame until the gun is home. shoot
 * is ignored during recoil or return, or once the game has ended or time is up, so shots are
 * spaced by the full animation.
 */
using UnityEngine;

public class SpaceShipGun : MonoBehaviour
{
    public AudioClip laserShotSound;
    private Vector3 originalPosition;
    private Vector3 recoilPosition;
    private AudioSource audioSource;
    private GameObject covers;
    private bool isRecoil;
    private bool isComingBack;
    private bool isRotatingCovers;
    private Object laserShotPrefab;

    void Start()
    {
        covers = GameObject.Find("Covers");
        laserShotPrefab = Resources.Load("Prefabs/LaserShot");
        audioSource = GetComponent<AudioSource>();
        originalPosition = transform.position;
        // The recoil offset is about 3.24 units long, so the kick takes about 0.16 s and the
        // return about 0.51 s.
        recoilPosition = transform.position + new Vector3(0f, -0.5f, -3.2f);
    }

    void Update()
    {
        if(isRotatingCovers){
            // Turns a fixed number of degrees per frame, so the spin speed follows the frame rate.
            covers.transform.Rotate(8.82f, 0, 0);
        }

        if(isRecoil){
            moveToPosition(transform.position, recoilPosition, 20.7f);

            if(transform.position == recoilPosition){
                isRecoil = false;
                isComingBack = true;
            }
        }

        if(isComingBack){
            moveToPosition(transform.position, originalPosition, 6.3f);

            if(transform.position == originalPosition){
                isRecoil = false;
                isComingBack = false;
                isRotatingCovers = false;
            }
        }
    }

    private void moveToPosition(Vector3 currentPosition, Vector3 position, float speed){
        if(Vector3.Distance(currentPosition, position) < 0.01f){
            transform.position = position;
        } else {
            transform.position = Vector3.MoveTowards(transform.position, position, Time.deltaTime * speed);
        }
    }

    public void shoot(){
        if(isRecoil == false && isComingBack == false && !GameManager.instance.isGameEnded && !GameManager.instance.isTimeUp){
            audioSource.PlayOneShot(laserShotSound, 3f * PlayerPrefs.GetFloat("SFXVolume", 1f));
            isRecoil = true;
            isRotatingCovers = true;
            // Spawned at originalPosition, the rest point, not at the recoiling gun's current
            // position.
            GameObject newShot = Instantiate(laserShotPrefab, originalPosition, Quaternion.identity) as GameObject;
        }
    }
}
