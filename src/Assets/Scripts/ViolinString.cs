using System.Text.RegularExpressions; // Used for parsing the object's name
using UnityEngine;

public class ViolinString : MonoBehaviour {

	public AudioClip stringSound; // The playing note when hit is done
	public float soundModifier; // Used for making certain strings louder than others to make sense

	PanelViolinStrings panelStrings; // Reference to the panel to send data

	int id; // Used by the panel comparaison

	AudioSource audioSource;

	// Use this for initialization
	void Start () {
		audioSource = GetComponent<AudioSource>();

		// An unset modifier of 0 would mute the string, so it defaults to 1.
		if (soundModifier == 0.0f) {
			soundModifier = 1.0f;
		}

		if (GameObject.Find("RightPanelMask") != null)
		{
			panelStrings = GameObject.Find("RightPanelMask").GetComponent<PanelViolinStrings>();
		}

		//The id is equal to the number in the name of the object. (String_1 -> 1)
		string charId = Regex.Match(gameObject.name, @"\d+").Value;
		id = int.Parse(charId);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnCollisionEnter(Collision collision)
	{
		// If we are touched by a bullet AND we are not already playing a sound
		if (collision.gameObject.tag.Contains("Bullet") || collision.gameObject.tag.Contains("Grabbable"))
		{
			// Hits are dropped while this source reports playing, and after the game ends or time
			// runs out.
			if (!audioSource.isPlaying && !GameManager.instance.isGameEnded && !GameManager.instance.isTimeUp)
			{
				audioSource.PlayOneShot(stringSound, soundModifier * PlayerPrefs.GetFloat("SFXVolume", 1.0f));
			
				// Send the input to the panel
				if (panelStrings == null && GameObject.Find("RightPanelMask") != null)
				{
					panelStrings = GameObject.Find("RightPanelMask").GetComponent<PanelViolinStrings>();
				}
			
				// Send the data to the panel
				if (panelStrings != null)
				{
					panelStrings.newNote(id);
				}
			}
		}
	}
}
