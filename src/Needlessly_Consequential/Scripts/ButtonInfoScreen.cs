/*
 * Drives one of a pair of left/right push buttons that page an info screen through four views: an
 * introduction or tinted first panel, then three camera feeds labelled with their location. A hard
 * enough tentacle hit starts a dip-and-return animation and moves currentScreen one step. Going
 * right wraps 4 to 1 and going left wraps 1 to 4. The new value is then copied into otherButton,
 * so both buttons page from the same position. A button flagged isRight also asks a RadioModel, if
 * one exists, to change its song at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonInfoScreen : MonoBehaviour
{
    public ButtonInfoScreen otherButton;
    public bool isRight;
    public GameObject introductionPanels;
    public GameObject panel1;
    public GameObject panel2;
    public GameObject panel3;
    public GameObject camera1;
    public GameObject camera2;
    public GameObject camera3;
    public Text cameraString;
    public Text additionalInfo;
    public AudioClip pressed;
    private AudioSource audioSource;
    private Vector3 originalPosition;
    private Vector3 pushedPosition;
    private bool isBeingPushed;
    private bool isComingBack;
    /// <summary>
    /// Screen index, kept within 1..4. It is public so the paired button can overwrite it after its
    /// own press.
    /// </summary>
    public int currentScreen;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        originalPosition = transform.position;
        pushedPosition = transform.position + new Vector3(0f, -0.12f, 0f);
        currentScreen = 1;

        // Only a button flagged isRight makes this call.
        if(isRight && GameObject.Find("RadioModel") != null){
            GameObject.Find("RadioModel").GetComponent<RadioController>().changeSong(2);
        }
    }

    void Update()
    {
        if(isBeingPushed){
            moveToPosition(transform.position, pushedPosition, 0.75f);
            
            if(transform.position == pushedPosition){
                isBeingPushed = false;
                isComingBack = true;
            }
        }

        if(isComingBack){
            moveToPosition(transform.position, originalPosition, 0.75f);
            
            if(transform.position == originalPosition){
                isBeingPushed = false;
                isComingBack = false;
            }
        }
    }

    /// <summary>
    /// Needs a relative speed above 2.2 and no animation in progress, so hits during the dip or the
    /// return are ignored.
    /// </summary>
    void OnCollisionEnter(Collision collision) {
        if(collision.relativeVelocity.magnitude > 2.2f && collision.transform.tag.Equals("Tentacle") 
           && !isComingBack && !isBeingPushed){
            isBeingPushed = true;
            audioSource.PlayOneShot(pressed, 1.5f);
            
            // Example: the right button at screen 4 increments to 5, which wraps to 1. The left
            // button at 1 decrements to 0, which wraps to 4.
            if(isRight){
                currentScreen++;
                if(currentScreen > 4){
                    currentScreen = 1;
                }
            } else {
                currentScreen--;
                if(currentScreen < 1){
                    currentScreen = 4;
                }
            }
            // Keeps the partner in step; otherwise its next press would page from a stale index.
            otherButton.currentScreen = currentScreen;

            // During a started, unpaused level the first panel's Image colour is changed;
            // otherwise the introductionPanels group is switched instead. Screens 2 and 4 make the
            // opposite change in the same two cases.
            if(currentScreen == 1){
                if(GameManager.instance.isLevelStarted && !GameManager.instance.isLevelPaused){
                    panel1.GetComponent<Image>().color = new Color(255f, 255f, 255f, 255f);
                } else {
                    introductionPanels.SetActive(true);
                }
                panel2.SetActive(false);
                panel3.SetActive(false);
                camera2.SetActive(false);
                camera1.SetActive(false);
                camera3.SetActive(false);
            } else if (currentScreen == 2){
                if(GameManager.instance.isLevelStarted && !GameManager.instance.isLevelPaused){
                    panel1.GetComponent<Image>().color = new Color(255f, 255f, 255f, 0f);
                } else {
                    introductionPanels.SetActive(false);
                }
                panel2.SetActive(true);
                panel3.SetActive(true);
                camera2.SetActive(false);
                camera1.SetActive(true);
                cameraString.text = "Camera_1";
                additionalInfo.text = "Right_Corridor";
            } else if (currentScreen == 3){
                // Screen 3 does not touch panel1 or introductionPanels. It is reachable only from
                // screen 2 or screen 4, and both of those set them.
                panel2.SetActive(true);
                panel3.SetActive(true);
                camera1.SetActive(false);
                camera2.SetActive(true);
                camera3.SetActive(false);
                cameraString.text = "Camera_2";
                additionalInfo.text = "Left_Corridor";
            } else if (currentScreen == 4){
                if(GameManager.instance.isLevelStarted && !GameManager.instance.isLevelPaused){
                    panel1.GetComponent<Image>().color = new Color(255f, 255f, 255f, 0f);
                } else {
                    introductionPanels.SetActive(false);
                }
                panel2.SetActive(true);
                panel3.SetActive(true);
                camera1.SetActive(false);
                camera2.SetActive(false);
                camera3.SetActive(true);
                cameraString.text = "Camera_3";
                additionalInfo.text = "Right_Desk";
            }
        }
    }

    /// <summary>
    /// Same step-then-snap move. At 0.75 units per second each leg of the 0.12 dip takes about 0.16
    /// s.
    /// </summary>
    private void moveToPosition(Vector3 currentPosition, Vector3 position, float speed){
        if(Vector3.Distance(currentPosition, position) < 0.01f){
            transform.position = position;
        } else {
            transform.position = Vector3.MoveTowards(transform.position, position, Time.deltaTime * speed);
        }
    }
}
