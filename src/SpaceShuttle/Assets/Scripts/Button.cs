/*
 * Drives one UI button's animator and sounds on request from other scripts. fadeRight and comeBack
 * do not animate at once: they only record a delay, a start time and a direction. FixedUpdate
 * later writes that direction to the isFadingRight animator flag once the delay has passed, and
 * plays comeBackSound whichever direction it is. The bottom-move methods set their animator flags
 * and play their sounds immediately.
 */
using UnityEngine;
using UnityEngine.UI;

public class Button : MonoBehaviour {
    public AudioClip fadeSound;
    public AudioClip comeBackSound;
    public AudioClip BottomSound;
    /// <summary>
    /// Overwritten in Start with the GameObject's name, so any value set in the Inspector is
    /// replaced.
    /// </summary>
    public string buttonName;

    private Animator anim;
    private Text text;
    private AudioSource audioSource;
    private float startTime;
    private float cooldownTime;
    private bool isOnCooldownMove;
    private bool isFade;

    // Use this for initialization
    void Start() {
        anim = GetComponent<Animator>();
        buttonName = gameObject.name;
        text = GetComponentInChildren<Text>();
        audioSource = GetComponent<AudioSource>();
    }

    private void FixedUpdate() {
        // Checked only in physics steps, so the flag changes on the first fixed step at or after
        // the delay; a delay of 0 applies on the next step. A second fadeRight or comeBack call
        // before then restarts the wait and replaces the direction.
        if (isOnCooldownMove && (Time.time - startTime) >= cooldownTime) {
            isOnCooldownMove = false;
            anim.SetBool("isFadingRight", isFade);
            if (audioSource != null) {
                audioSource.PlayOneShot(comeBackSound);
            }
        }
    }

    public void setButtonText(string value) {
        text.text = value;
    }

    public void fadeRight(float delayTime) {
        isOnCooldownMove = true;
        cooldownTime = delayTime;
        startTime = Time.time;
        isFade = true;
    }

    public void comeBack(float delayTime) {
        isOnCooldownMove = true;
        cooldownTime = delayTime;
        startTime = Time.time;
        isFade = false;
    }

    public void moveBottom() {
        anim.SetBool("isMovingBottom", true);
        if (audioSource != null) {
            audioSource.PlayOneShot(BottomSound);
        }
    }

    public void comeFromBottom() {
        anim.SetBool("isMovingBottom", false);
        if (audioSource != null) {
            audioSource.PlayOneShot(fadeSound);
        }
    }

    public void moveBottomAndMaximize() {
        anim.SetBool("isMovingBottomAndMaximize", true);
        if (audioSource != null) {
            audioSource.PlayOneShot(fadeSound);
        }
    }

    public void comeFromBottomAndMaximize() {
        anim.SetBool("isMovingBottomAndMaximize", false);
        if (audioSource != null) {
            audioSource.PlayOneShot(fadeSound);
        }
    }
}
