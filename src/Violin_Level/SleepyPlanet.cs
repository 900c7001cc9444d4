/*
 * Puts the planet to sleep when activateSleepyPlanet is called, showing the zSleep particles and
 * playing audio. The players then have 19 seconds before the level fails with code 3, and AIHelper
 * clip 4 plays once when under 7 seconds remain. A Bullet-tagged object, or one whose name
 * contains Hammer, wakes the planet. The next sleep is then scheduled for 15 to 24 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class SleepyPlanet : MonoBehaviour {

	bool isSleeping;
	bool canWarn; // Used for audio warning, otherwise it will repeat every frame
	GameObject zSleep;

	AudioSource audioSource;

	float startTime;

	// Use this for initialization
	void Start () {
		zSleep = GameObject.Find("zSleep");
		audioSource = GetComponent<AudioSource>();
		canWarn = true;

		GameManager.instance.scoreFactor1 = 0.0f; // Time sucessfully handled by the players
	}
	
	// Update is called once per frame
	void Update () {
		if (isSleeping && !GameManager.instance.isGameEnded && !GameManager.instance.isTimeUp)
		{
			float time =  19.0f - (Time.time - startTime);
			// canWarn is reset on each new sleep, so the warning plays once per sleep.
			if (time < 7.0f && canWarn) {
				canWarn = false;
				GameObject.Find("AIHelper").GetComponent<AIHelper>().playAudio(4);
			}
			if (time <= 0.0f)
			{
				GameManager.instance.endLevel(false, 3);
			}
		}
		
		if (GameManager.instance.isGameEnded || GameManager.instance.isTimeUp)
		{
			audioSource.volume = 0.0f;
		}

	}

	void OnCollisionEnter (Collision target) {
		if (target.gameObject.tag.Equals("Bullet") || target.gameObject.name.Contains("Hammer"))
		{
			if (isSleeping)
			{
				// scoreFactor1 keeps the longest time the planet stayed asleep before being woken.
				if ((Time.time - startTime) > GameManager.instance.scoreFactor1)
				{
					GameManager.instance.scoreFactor1 = (Time.time - startTime);
				}
				isSleeping = false;
				zSleep.GetComponent<ParticleSystem>().Stop();
				audioSource.Stop();

				// Wait before returning in the sleeping state
				StartCoroutine(nextSleepTime(Random.Range(15, 25)));
			}
		}
	}
	
	IEnumerator nextSleepTime (float time) {
		yield return new WaitForSeconds(time);
		activateSleepyPlanet();
	}

	public void activateSleepyPlanet()
	{
		// The guard stops a second call from restarting the countdown while the planet already
		// sleeps.
		if (!isSleeping)
		{
			isSleeping = true;
			canWarn = true;
			zSleep.GetComponent<ParticleSystem>().Play();
			audioSource.Play();
			startTime = Time.time;
		}
	}
}
