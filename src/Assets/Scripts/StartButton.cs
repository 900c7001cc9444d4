/*
 * Starts the level once when the button is struck, then animates a short press. A collision from a
 * "Tentacle" or "Bullet" object faster than 1.5 counts only while the ButtonCover is open and the
 * level hasn't started; it closes the cover, plays the press sound, enables the inactive
 * Introduction object on Level8_NightShift, and calls GameManager.instance.startLevel. Update then
 * moves the button 0.07 along z and back, using two flags.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartButton : MonoBehaviour {

    public GameObject cover;
    public AudioClip pressed;

    private ButtonCover buttonCover;
    private AudioSource audioSource;

    /// <summary>
    /// isStarted is never reset, so the button can start the level only once per scene load.
    /// </summary>
    private bool isStarted, isBeingPushed, isComingBack;
    private Vector3 originalPosition, pushedPosition;

    void Start()
    {
        buttonCover = cover.GetComponent<ButtonCover>();
        audioSource = GetComponent<AudioSource>();

        originalPosition = transform.position;
        pushedPosition = transform.position + new Vector3(0f, 0f, 0.07f);

    }

    private void Update()
    {

        if (isBeingPushed)
        {
            // At 0.4 units per second the 0.07 travel takes about 0.18 seconds each way.
            moveToPosition(transform.position, pushedPosition, 0.4f);
            if (transform.position == pushedPosition)
            {
                isBeingPushed = false;
                isComingBack = true;
            }
        }

        if (isComingBack)
        {
            moveToPosition(transform.position, originalPosition, 0.4f);
            if (transform.position == originalPosition)
            {
                isBeingPushed = false;
                isComingBack = false;
            }
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (buttonCover.isOpen && !isStarted)
        {
            // Hitting with a certain speed is required.
            if (collision.relativeVelocity.magnitude > 1.5f)
            {
                if (collision.transform.tag.Equals("Tentacle") || collision.transform.tag.Equals("Bullet"))
                {
                    isStarted = true;
                    isBeingPushed = true;
                    buttonCover.closeCoverAndDisabe();
                    // Press sound at 1.5 times the "SFXVolume" preference.
                    audioSource.PlayOneShot(pressed, 1.5f * PlayerPrefs.GetFloat("SFXVolume", 1.0f));
                    if (SceneManager.GetActiveScene().name.Equals("Level8_NightShift"))
                    {
                        // On 8th level introduction is played, as instruction of the game. It waits inactive, which GameObject.Find does not see.
                        GameObject introduction = System.Array.Find(Resources.FindObjectsOfTypeAll<GameObject>(), g => g.name.Equals("Introduction"));
                        if (introduction != null) introduction.SetActive(true);
                    }
                    GameManager.instance.startLevel();
                }
            }
        }
    }

    void moveToPosition(Vector3 currentPosition, Vector3 position, float speed)
    {
        // Move the button smoothly.
        if (Vector3.Distance(currentPosition, position) < 0.01f)
        {
            // Snapping once within 0.01 lets the exact position checks in Update succeed and end
            // each phase.
            transform.position = position;
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, position, Time.deltaTime * speed);
        }
    }
}
