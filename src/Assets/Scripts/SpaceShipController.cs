using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Phases run in order: approach, turn toward the target, advance while firing, then recoil after
/// the final shot. Ten bullet hits shoot it down.
/// </summary>
public class SpaceShipController : MonoBehaviour {

	public AudioClip hit;
	public AudioClip destroySound;
	public AudioClip laserShotSound;

	// Movement variables
	Vector3 entranceTarget;
	Quaternion targetRotation; // Angle at the spawn, heading to the girl
	Quaternion recoilRotation; // Shock rotation
	Vector3 targetPosition; // The final destination of the core

	bool isPhase1; // Translating to the target spot (x1.5 speed until it entered)
	bool isPhase2; // Rotation to aim at the target
	bool isPhase3; // Translation to the final target (x1 speed)
	bool isPhase4; // Destroyed
	bool isShotDown; // Destroyed
	bool isReached;

	int health;

	// Shooting variable
	GameObject shootingSpot1; // Left cannon of the core
	GameObject shootingSpot2; // Right cannon of the core
	bool spot1LastUsed; // To alternate the laser shot

	float startTime;

	AudioSource audioSource;
	Object laserShotPrefab;

	// Use this for initialization
	void Start () {
		// Target is the closest position before shooting the bullets
		entranceTarget = new Vector3 (2.05f, 0.56f, 5.17f);
		// Target angle before the first phase ends
		targetRotation = Quaternion.Euler(new Vector3(265.322f, 48.881f, 51.327f));
		// Target angle on shot down
		recoilRotation = Quaternion.Euler(new Vector3(259.494f, 191.18f, -78.96899f));
		// Target final position
		targetPosition = new Vector3(2.05f, 0.5f, -3.02f);

		isPhase1 = true; // Trigger the movement 1
		health = 10; // 10 for normal
		
		laserShotPrefab = Resources.Load("Prefabs/LaserShot");
		audioSource = GetComponent<AudioSource>();

		// Get the shoorting positions
		foreach (Transform t in transform)
		{
			if (t.gameObject.name.Equals("Spot1"))
			{
				shootingSpot1 = t.gameObject;
			}
			if (t.gameObject.name.Equals("Spot2"))
			{
				shootingSpot2 = t.gameObject;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Move in order to simulate the floating of the object in space
		if (!isShotDown)
		{
			// Adds sin(t*1.5)/500 each frame, at most 0.002 units, for a bobbing motion.
			transform.position = new Vector3(transform.position.x, transform.position.y + Mathf.Sin(Time.time * 1.5f) / 500.0f, transform.position.z);
			
			// Move to the entrance position
			if (isPhase1)
			{
				moveToPosition(gameObject, entranceTarget, 1.0f);

				// MoveTowards lands exactly on the target, so this comparison is reached.
				if (transform.position == entranceTarget)
				{
					isPhase1 = false;
					isPhase2 = true;
					// Later used for scoreFactor2. Before this point startTime is 0.
					startTime = Time.time;
				}
			}
			
			// Turn to face the planet
			if (isPhase2)
			{
				// Moves 0.9*deltaTime of the remaining angle each frame, so it eases in. It snaps
				// under 1.2 degrees.
				transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, 0.9f * Time.deltaTime);
				
				if (Quaternion.Angle(transform.rotation, targetRotation) < 1.2f)
				{
					transform.rotation = targetRotation;
					isPhase1 = false;
					isPhase2 = false;
					isPhase3 = true;
					StartCoroutine(shootingSeries());
				}
			}
			
			// Move to the destination while still shooting
			if (isPhase3)
			{
				moveToPosition(gameObject, targetPosition, 0.85f);
				if (transform.position == targetPosition && !isReached)
				{
					isReached = true;
					// Also ends the self-restarting shootingSeries.
					StopAllCoroutines();
					StartCoroutine(delayedDeathShot());
				}
			}
			
			if (isPhase4)
			{
				transform.rotation = Quaternion.Lerp(transform.rotation, recoilRotation, 5.9f * Time.deltaTime);
			}
		}
	}

	void moveToPosition (GameObject gameObject, Vector3 target, float speed) {
		float distance = Vector3.Distance(gameObject.transform.position, target);

		// Phase1 properies
		if (isPhase1)
		{
			// With speed 1.0: between 3.2 and 2.2 it drops to about 0.71 and the collider turns
			// on. Below 2.2 it drops to 0.5. At exactly 2.2 neither branch applies.
			if (distance < 3.2f && distance > 2.2f) {
				speed /= 1.4f;
				GetComponent<Collider>().enabled = true;
			}
			else if (distance < 2.2f) {
				speed /= 2.0f;

				// This forces the collider of the spaceship to hit the head of the girl
				isPhase2 = true;
				transform.Translate(Vector3.right * speed * Time.deltaTime);
			}
		}

		gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, target, Time.deltaTime * speed);
	}

	/// <summary>
	/// Each cycle waits 1.2 s, fires 10 shots 0.05 s apart, pauses 0.8 s, then starts again. That
	/// is about 2.5 s per cycle.
	/// </summary>
	IEnumerator shootingSeries () {
		yield return new WaitForSeconds(1.2f);
		
		// Shot 10 Laser bullets
		for (int i = 0; i < 10; i++)
		{
			yield return new WaitForSeconds(0.05f);
			shotLaser();
		}
		
		yield return new WaitForSeconds(0.8f);
		StartCoroutine(shootingSeries());
	}

	// Used to add the sound to the particle effect and control the direction
	void shotLaser () {
		if (!isShotDown)
		{
			Vector3 spot;
			// The first shot comes from Spot1, then the cannons alternate.
			if (spot1LastUsed)
			{
				spot = shootingSpot2.transform.position;
			}
			else
			{
				spot = shootingSpot1.transform.position;
			}
			spot1LastUsed = !spot1LastUsed;

			audioSource.PlayOneShot(laserShotSound, 8.0f * PlayerPrefs.GetFloat("SFXVolume", 1.0f));
			GameObject laser = Instantiate(laserShotPrefab, spot, Quaternion.identity) as GameObject;
		}
	}

	IEnumerator delayedDeathShot()
	{
		yield return new WaitForSeconds(2.0f);
		
		// Shooting the core down during the 2 s wait cancels the final shot.
		if (!isShotDown)
		{
			isPhase3 = false;
			isPhase4 = true;

			audioSource.PlayOneShot(laserShotSound, 25.0f * PlayerPrefs.GetFloat("SFXVolume", 1.0f));
			GameObject laser = Instantiate(laserShotPrefab, transform.position, Quaternion.identity) as GameObject;

			GameManager.instance.endLevel(false, 2);

			// Showing the gameover red screen
			if (GameObject.Find("RedCanvas") != null && GameObject.Find("RedCanvas").GetComponent<Canvas>() != null)
			{
				GameObject.Find("RedCanvas").GetComponent<Canvas>().enabled = true;
			}
		}
	}

	void OnCollisionEnter(Collision target)
	{
		// Check if a bullet hit
		if (target.gameObject.tag.Equals("Bullet"))
		{
			health -= 1;
			audioSource.PlayOneShot(hit, 25.0f * PlayerPrefs.GetFloat("SFXVolume", 1.0f));
		}

		// Checked on any collision, not just bullets. isShotDown makes this run once.
		if (health <= 0 && !isShotDown)
		{
			GetComponent<Rigidbody>().useGravity = true;
			isShotDown = true;
			
			foreach (ParticleSystem particleSystem in gameObject.GetComponentsInChildren<ParticleSystem>())
			{
				// Existing particles finish, but no new loop starts.
				particleSystem.loop = false;
			}
			
			audioSource.Stop();
			audioSource.PlayOneShot(destroySound, 5.0f * PlayerPrefs.GetFloat("SFXVolume", 1.0f));

			// Time since the level started
			GameManager.instance.scoreFactor2 = Time.time - startTime;
		}
	}
}
