/*
 * An egg that spawns red or green, grows while a laser of its own colour keeps hitting it, and
 * explodes once its x scale reaches 170. It adds itself to the EggPanel on LeftPanelMask when it
 * spawns and removes itself when it explodes. setIsHit must be called repeatedly, because growth
 * stops 1.5 seconds after the last call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InfestedShell : MonoBehaviour
{
    public AudioClip explode;
    public AudioClip spawnSound;
    public Material red;
    public Material green;

    private bool isLaserHit;
    private bool isExploded;
    private float lastTimeHit;
    private AudioSource audioSource;
    private bool isRed;

    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        if (!GameManager.instance.isGameEnded && !GameManager.instance.isTimeUp)
        {
            audioSource.PlayOneShot(spawnSound, 8f * PlayerPrefs.GetFloat("SFXVolume", 1));
        }

        if (GameObject.Find("LeftPanelMask") != null)
        {
            GameObject.Find("LeftPanelMask").GetComponent<EggPanel>().addEggs(1);
        }
            

        // The integer overload of Range excludes the upper bound, so values run from 1 to 7: 4 to
        // 7 give red (4 chances in 7) and 1 to 3 give green.
        int color = Random.Range(1, 8);
        if (color > 3)
        {
            GetComponent<Renderer>().material = red;
            isRed = true;
        } else
        {
            GetComponent<Renderer>().material = green;
            isRed = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time - lastTimeHit > 1.5f && isLaserHit)
        {
            audioSource.Stop();
            isLaserHit = false;
        }

        if (isLaserHit)
        {
            // Growth is 0.25 per axis per frame, so each unit of scale takes four frames of
            // continuous hits.
            transform.localScale += new Vector3(0.25f, 0.25f, 0.25f);
        }

        // isExploded stops this block from running again during the two seconds the object
        // lingers, which lets the explosion clip play with the mesh hidden.
        if (transform.localScale.x >= 170 && !isExploded)
        {
            isExploded = true;
            audioSource.Stop();
            if (!GameManager.instance.isGameEnded && !GameManager.instance.isTimeUp)
            {
                audioSource.PlayOneShot(explode, 15f);
            }
            gameObject.GetComponent<MeshRenderer>().enabled = false;
            Destroy(this.gameObject, 2f);
            if (GameObject.Find("LeftPanelMask") != null)
            {
                GameObject.Find("LeftPanelMask").GetComponent<EggPanel>().addEggs(-1);
            }
        }
    }

    // Setter for state of egg
    public void setIsHit(bool value, bool isRed)
    {
        // Only a laser matching the egg's current colour counts, and the hum starts only on the
        // change from not hit to hit.
        if (((this.isRed && isRed) || (!this.isRed && !isRed)))
        {
            if (!isLaserHit && value)
            {
                if (!GameManager.instance.isGameEnded && !GameManager.instance.isTimeUp)
                {
                    // Start egg wiggling
                    audioSource.Play();
                }
            }
            isLaserHit = value;
            lastTimeHit = Time.time;
        }

    }

    public void setColor(int id)
    {
        StartCoroutine(delayedColorChange(id));
    }
   
    // Delay is neccesary for material change effect
    IEnumerator delayedColorChange(int id)
    {
        yield return new WaitForSeconds(0.1f);
        // An id of 1 means red; any other id means green.
        if (id == 1)
        {
            this.GetComponent<Renderer>().material = red;
            isRed = true;
        }
        else
        {
            this.GetComponent<Renderer>().material = green;
            isRed = false;
        }
    }
}
