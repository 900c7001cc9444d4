/*
 * Runs the meteor warning display. activateWarningPanel plays the beep clip, finds the enabled
 * object tagged "Meteor" nearest the object named "BigPlanet", and starts a warning icon that
 * blinks every 0.45 s. While the panel is active, Update writes that meteor's distance minus 17 to
 * a text under "MeteorScreenDistance". notifyAboutMeteorDestroy picks the next nearest meteor. If
 * none is left, it stops the beep, shows the radar image and plays the all-clear sound. Audio is
 * stopped and zeroed whenever the game has ended or time is up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WarningIcon : MonoBehaviour
{
    public Texture warning;
    public Texture empty;
    public Texture radar;
    public AudioClip Beeping;
    public AudioClip MeteorsGone;
    private GameObject currentMeteor;
    private GameObject distanceScreen;
    private GameObject planet;
    private Text distanceText;
    private RawImage img;
    private bool isChangeCooldown;
    private string currentTexture;
    private bool isWarningPanel;
    private AudioSource audioSource;

    void Start()
    {
        planet = GameObject.Find("BigPlanet");
        distanceScreen = GameObject.Find("MeteorScreenDistance");
        distanceText = distanceScreen.GetComponentInChildren<Text>();
        img = gameObject.transform.GetComponentInChildren<RawImage>();
        audioSource = GetComponent<AudioSource>();
        // Starts as empty rather than null. The first blink step finds it is not "empty" and sets
        // the empty image, and the next step sets the warning.
        currentTexture = string.Empty;
    }

    void Update()
    {
        if (isWarningPanel)
        {
            if (!isChangeCooldown)       
            {
                StartCoroutine(changeCooldown());

                if (currentTexture.Equals("empty"))
                {
                    setTexture("warning");
                }
                else
                {
                    setTexture("empty");
                }
            }

            // 17 is subtracted from the centre-to-centre distance, and the text is updated only
            // when the result is not negative. Example: a meteor 25 units away reads "08.0".
            if(currentMeteor != null && planet != null && (Vector3.Distance(planet.transform.position, currentMeteor.transform.position) - 17f) >= 0)
            {
                distanceText.text = (Vector3.Distance(planet.transform.position, currentMeteor.transform.position) - 17f).ToString("00.0");
            }
        }

        if(GameManager.instance.isGameEnded || GameManager.instance.isTimeUp)
        {
            // Volume is zeroed as well as stopped, and nothing in this class sets it back.
            audioSource.Stop();
            audioSource.volume = 0;
        }
    }

    public void setTexture(string texName)
    {
        currentTexture = texName;

        if (texName.Equals("warning"))
        {
            img.texture = warning;
        }
        else if (texName.Equals("empty"))
        {
            img.texture = empty;
        } else if (texName.Equals("radar")){
            img.texture = radar;
        }
    }

    IEnumerator changeCooldown()
    {
        isChangeCooldown = true;
        yield return new WaitForSeconds(0.45f);
        isChangeCooldown = false;
    }

    public void activateWarningPanel(){
        // Repeated calls while active are ignored, so the beep does not restart and the current
        // target is kept.
        if(!isWarningPanel){
            audioSource.clip = Beeping;
            audioSource.Play();
            isWarningPanel = true;
            findClosestMeteor();
        }
    }

    public void notifyAboutMeteorDestroy(){
        if(GameManager.instance.isLevelStarted && !GameManager.instance.isLevelPaused && !GameManager.instance.isGameEnded){
            // Cleared first because findClosestMeteor only swaps in a closer meteor. The search
            // therefore starts fresh instead of comparing against the old target.
            currentMeteor = null;
            findClosestMeteor();
            if(currentMeteor == null){
                isWarningPanel = false;
                distanceText.text = "NO activity";
                setTexture("radar");
                audioSource.Stop();
                audioSource.PlayOneShot(MeteorsGone, 0.8f * PlayerPrefs.GetFloat("SFXVolume", 1f));
            }
        }
    }

    /// <summary>
    /// Keeps the enabled meteor nearest the planet centre. With none enabled, currentMeteor is left
    /// unchanged, which is null after notifyAboutMeteorDestroy clears it.
    /// </summary>
    private void findClosestMeteor(){
        GameObject[] meteors = GameObject.FindGameObjectsWithTag("Meteor");

        for(int i = 0; i < meteors.Length; i++){
            
            // Meteors whose collider is disabled are skipped.
            if(meteors[i].GetComponent<Collider>().enabled){

                if(currentMeteor == null){
                    currentMeteor = meteors[i];
                } else if(Vector3.Distance(planet.transform.position, meteors[i].transform.position) < 
                                        Vector3.Distance(planet.transform.position, currentMeteor.transform.position)){
                    currentMeteor = meteors[i];
                }
            }
        }
    }
}
