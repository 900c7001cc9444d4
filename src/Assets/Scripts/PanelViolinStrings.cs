using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Compares the notes sent by ViolinString with four fixed four-note patterns. The shown pattern
/// alternates between its A and B textures once per second.
/// </summary>
public class PanelViolinStrings : MonoBehaviour {

	// The textures used to show the different patterns. Only showed one at a time.
	public Texture pattern1A;
	public Texture pattern1B;
	public Texture pattern2A;
	public Texture pattern2B;
	public Texture pattern3A;
	public Texture pattern3B;
	public Texture pattern4A;
	public Texture pattern4B;

	Texture textureA;
	Texture textureB;
	string currentTexture;

	// The pre-recorded sounds for the different pattens
	public AudioClip pattern1;
	public AudioClip pattern2;
	public AudioClip pattern3;
	public AudioClip pattern4;
	
	int[] currentTargetPattern;
	int patternIndex; // The current index of the pattern the players must play

	AudioSource audioSource; // Component reference reused
	RawImage img;
	
	bool isChangeCooldown;
	int goodPatternCount; // How many times the players made a perfect run,
	int comboCount; // How many times the players made a run at a sufficient score.

	// Reference to the panel controlling the planet at the end of the game.
	PanelMusicPlanet panelPlanet;

	// The targeted patterns
	int[] targetPattern1 = {1, 2, 3, 4}; 
	int[] targetPattern2 = {4, 3, 2, 1}; 
	int[] targetPattern3 = {5, 6, 7, 8}; 
	int[] targetPattern4 = {8, 7, 6, 5};

	// The current pattern being played
	int[] currentPattern = new int[4];

	// Use this for initialization
	void Start () {
		img = gameObject.transform.GetComponentInChildren<RawImage>();
		audioSource = GetComponent<AudioSource>();
		
		goodPatternCount = 0;
		patternIndex = 0;
		// The first pattern is always pattern 1. Later ones are random.
		setNewPattern(1);
		currentTexture = "textureB";

		comboCount = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (!isChangeCooldown)
		{
			// changeCooldown sets isChangeCooldown at once, so this toggle runs only once per
			// second.
			StartCoroutine(changeCooldown());
			// Alternate the texture once per cooldown
			if (currentTexture.Equals("textureA")) {
				currentTexture = "textureB";
				img.texture = textureB;
			} else {
				currentTexture = "textureA";
				img.texture = textureA;
			}
		}
	}

	void resetCurrentPattern ()
	{
		// Reset the player's guess pattern used for the comparaison
		for (int i = 0; i < currentPattern.Length; i++)
		{
			currentPattern[i] = 0;
		}

		patternIndex = 0;
	}

	public void setNewPattern(int id)
	{
		resetCurrentPattern();
		int number;
		if (id == 0) {
			// The integer overload excludes the max, giving 1 to 4.
			number = Random.Range(1, 5);
		} else {
			number = id;
		}

		if (number == 1) {
			currentTargetPattern = targetPattern1;
			textureA = pattern1A;
			textureB = pattern1B;
		} else if (number == 2) {
			currentTargetPattern = targetPattern2;
			textureA = pattern2A;
			textureB = pattern2B;
		} else if (number == 3) {
			currentTargetPattern = targetPattern3;
			textureA = pattern3A;
			textureB = pattern3B;
		} else {
			currentTargetPattern = targetPattern4;
			textureA = pattern4A;
			textureB = pattern4B;
		}
	}

	public void newNote(int id)
	{
		// resetCurrentPattern and setNewPattern return patternIndex to 0 between runs.
		currentPattern[patternIndex] = id;

		if (patternIndex == 0) {
			// Started only on the first note of a run. A matching note stops it at once.
			StartCoroutine("delayedPaternReset");
		}

		// Compare it with the pattern the player needs to follow
		if (currentPattern[patternIndex] == currentTargetPattern[patternIndex])
		{
			patternIndex++;
			StopCoroutine("delayedPaternReset");
		}
		
		// Otherwise reset the found pattern
		else
		{
			resetCurrentPattern();
		}

		// Check the run once it has ended: the whole pattern played, or reset by a wrong note
		if (patternIndex == currentTargetPattern.Length || patternIndex == 0)
		{
			// See how many mistakes the player made compared to the original pattern
			float count = 0.0f;
			for (int i = 0; i < currentPattern.Length; i++)
			{
				if (currentPattern[i] != currentTargetPattern[i])
				{
					count += 1.0f;
				}
			}

			// If the player made under 2 mistake and the game hasn't ended
			if (count < 2.0f && !GameManager.instance.isGameEnded && !GameManager.instance.isTimeUp)
			{
				comboCount += 1;

				// scoreFactor2 keeps the longest combo reached.
				if (comboCount > GameManager.instance.scoreFactor2)
				{
					GameManager.instance.scoreFactor2 = comboCount;
				}

				// Play the string pattern matching the solved one
				if (currentTargetPattern.Equals(targetPattern1))
				{
					audioSource.PlayOneShot(pattern1, PlayerPrefs.GetFloat("SFXVolume", 1.0f));
				}
				else if (currentTargetPattern.Equals(targetPattern2))
				{
					audioSource.PlayOneShot(pattern2, PlayerPrefs.GetFloat("SFXVolume", 1.0f));
				}
				else if (currentTargetPattern.Equals(targetPattern3))
				{
					audioSource.PlayOneShot(pattern3, PlayerPrefs.GetFloat("SFXVolume", 1.0f));
				}
				else if (currentTargetPattern.Equals(targetPattern4))
				{
					audioSource.PlayOneShot(pattern4, PlayerPrefs.GetFloat("SFXVolume", 1.0f));
				}

				// Set a new random pattern to find
				setNewPattern(0);
				
				// Increase the level of the planet 
				goodPatternCount += 1;
				// Fires once, on the second good pattern.
				if (goodPatternCount == 2)
				{
					GameManager.instance.setAllowLevelActions(true, true);
				}
				
				// Increase the control panel of the planet
				if (panelPlanet == null && GameObject.Find("LeftPanelMask") != null)
				{
					panelPlanet = GameObject.Find("LeftPanelMask").GetComponent<PanelMusicPlanet>();
				}
				
				if (panelPlanet != null)
				{
					panelPlanet.increaseHealth();
				}
			}
			else
			{
				// Reset the combo count
				comboCount = 0;
			}
		}
	}

	// Used to throttle the changing string frequency to be visible in the eyes
	IEnumerator changeCooldown()
	{
		isChangeCooldown = true;
		yield return new WaitForSeconds(1.0f);
		isChangeCooldown = false;
	}

	// Used to reset the input of the players after a few seconds
	IEnumerator delayedPaternReset()
	{
		yield return new WaitForSeconds(0.85f);
		resetCurrentPattern();
	}
}
