/*
 * Shows the current tool or task image on a screen, chosen by name. setTexture maps a name to one
 * of seven textures and plays a change sound, louder for "glue", "hammer2" and "hammer1". While a
 * planet-parts image is shown, Update alternates planetParts1 and planetParts2 once per second
 * through a cooldown coroutine. This produces a blinking image until another name is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ToolScreenController : MonoBehaviour
{
    public Texture glue;
    public Texture hammer3;
    public Texture hammer2;
    public Texture hammer1;
    public Texture complete;
    public Texture planetParts1;
    public Texture planetParts2;
    public AudioClip changeSound;
    private RawImage img;
    private AudioSource audioSource;
    private bool isPlanetParts;
    private bool isChangeCooldown;
    private string currentTexture;

    void Start()
    {
        img = gameObject.transform.GetComponentInChildren<RawImage>();
        // Runs before audioSource is assigned, so the first image is set without a sound.
        setTexture("planetParts1");
        audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (isPlanetParts && !isChangeCooldown)
        {
            StartCoroutine(changeCooldown());

            if (currentTexture.Equals("planetParts1"))
            {
                setTexture("planetParts2");
            } else {
                setTexture("planetParts1");
            }
        }
    }

    public void setTexture(string texName)
    {
        // The blink itself stays silent. Switching to planetParts2 never plays, and switching to
        // planetParts1 plays only if the previous image was not planetParts2.
        if(audioSource != null && !texName.Equals("planetParts2") && (!texName.Equals("planetParts1") || !currentTexture.Equals("planetParts2"))){
            if(texName.Contains("hammer2") || texName.Contains("hammer1") || texName.Contains("glue")){
                audioSource.PlayOneShot(changeSound, 7.2f * PlayerPrefs.GetFloat("SFXVolume", 1f));
            } else {
                audioSource.PlayOneShot(changeSound, PlayerPrefs.GetFloat("SFXVolume", 1f));
            }
        }
        
        // Cleared first so that any name other than the two planet-parts images stops the
        // blinking. An unknown name changes only currentTexture.
        isPlanetParts = false;
        currentTexture = texName;

        if (texName.Equals("glue"))
        {
            img.texture = glue;
        } else if (texName.Equals("hammer3"))
        {
            img.texture = hammer3;
        } else if (texName.Equals("hammer2"))
        {
            img.texture = hammer2;
        } else if (texName.Equals("hammer1"))
        {
            img.texture = hammer1;
        } else if (texName.Equals("planetParts1"))
        {
            img.texture = planetParts1;
            isPlanetParts = true;
        }
        else if (texName.Equals("planetParts2"))
        {
            img.texture = planetParts2;
            isPlanetParts = true;
        } else if (texName.Equals("complete"))
        {
            img.texture = complete;
        }
    }

    /// <summary>
    /// Holds isChangeCooldown for one second, which sets the blink rate.
    /// </summary>
    IEnumerator changeCooldown()
    {
        isChangeCooldown = true;
        yield return new WaitForSeconds(1f);
        isChangeCooldown = false;
    }
}
