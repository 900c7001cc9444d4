/*
 * Tracks a planet's health, starting at 60, on a panel that shows the number. Hits remove health,
 * at most once every 1.5 seconds and never below zero. Each increase adds 20. Both flash the image
 * red or green for 1.1 seconds. Reaching zero health fails the level. Once setPanelMusicTimer is
 * called, a 225-second countdown stores health in scoreFactor1 and ends the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class PanelMusicPlanet : MonoBehaviour {

	float health;

	bool isCooldown;

	RawImage img;

	Text text;

	Color originalColor;
	bool isTakingDamage;
	bool isIncreaseHealth;

	float startTime;
	float levelTime;

	bool canValidate;

	// Use this for initialization
	void Start () {
		health = 60.0f;

		img = GetComponentInChildren<RawImage>();
		text = GetComponentInChildren<Text>();
		text.text = health.ToString();

		originalColor = img.color;

		levelTime = 225.0f;
	}
	
	// Update is called once per frame
	void Update () {
		if (health <= 0.0f)
		{
			GameManager.instance.endLevel(false, 2);
		}
		
		if (isTakingDamage)
		{
			Color lerpedColor = Color.Lerp(originalColor, Color.red, Mathf.PingPong(Time.time, 1f));
			img.color = lerpedColor;
		}

		if (isIncreaseHealth)
		{
			Color lerpedColor = Color.Lerp(originalColor, Color.green, Mathf.PingPong(Time.time, 1f));
			img.color = lerpedColor;
		}

		// Check the time limit for the puzzle of the Planet
		float time = levelTime - (Time.time - startTime);
		// canValidate is set only by setPanelMusicTimer and cleared on the first validation, so
		// each timer start ends the level at most once.
		if (time <= 0.0f)
		{
			validateResult();
		}
	}

	void validateResult()
	{
		if (canValidate)
		{
			GameManager.instance.scoreFactor1 = health;
			canValidate = false;
			// Starting from 60 with no damage, ten increases give 260 and a win, while nine give
			// 240 and a loss.
			if (health >= 250.0f)
			{
				GameManager.instance.endLevel(true, 1);
			}
			else
			{
				GameManager.instance.endLevel(false, 1);
			}
		}
		
	}

	public void setPanelMusicTimer()
	{
		canValidate = true;
		startTime = Time.time;
	}

	public void increaseHealth()
	{
		health += 20.0f;
		text.text = health.ToString();
		isIncreaseHealth = true;
		StartCoroutine(turnOffPingPong());
	}

	public void decreaseHealth(int value)
	{
		// A hit that lands during the cooldown is dropped entirely, not queued.
		if (!isCooldown)
		{
			isTakingDamage = true;
			StartCoroutine(turnOffPingPong());
			
			isCooldown = true;
			StartCoroutine(damageCooldown());

			health -= value;
			if (health < 0.0f)
			{
				health = 0.0f;
			}
			text.text = health.ToString();
		}
	}

	IEnumerator damageCooldown()
	{
		yield return new WaitForSeconds(1.5f);
		isCooldown = false;
	}

	/// <summary>
	/// Clears both flash flags, so whichever coroutine finishes first stops any flash in progress.
	/// </summary>
	IEnumerator turnOffPingPong()
	{
		yield return new WaitForSeconds(1.1f);

		isTakingDamage = false;
		isIncreaseHealth = false;
		img.color = originalColor;
	}
}
