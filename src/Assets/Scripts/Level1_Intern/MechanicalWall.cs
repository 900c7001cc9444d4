/*
 * Animates a five-piece wall, a Central piece plus four corners, between closed and open poses.
 * Start records four targets per piece from its starting spot: index 0 a slight outward nudge, 1
 * pushed about one unit along z, 2 spread about eight units diagonally, and 3 the start itself.
 * The public methods only set mode flags and play a sound. Update then moves the pieces every
 * frame for whichever mode is set, clearing that flag and updating isClosed when the motion
 * finishes. open plays a staged three-phase sequence with steam, while the other modes move all
 * pieces together.
 */
using UnityEngine;
using System.Collections;

public class MechanicalWall : MonoBehaviour {
	
	public GameObject Central;
	public GameObject UpperLeft;
	public GameObject UpperRight;
	public GameObject DownRight;
	public GameObject DownLeft;
	
	public AudioClip mechanicalSoundLong;
	public AudioClip mechanicalSoundQuiet;
	public AudioClip mechanicalSoundMedium;
	public AudioClip mechanicalSoundFast;
	
	/// <summary>
	/// Base factor in every Lerp and Slerp. At 60 fps, t ≈ 1.1/60 ≈ 0.018, so each frame closes
	/// about 1.8% of the remaining gap.
	/// </summary>
	private float speed;
	private bool isClosed;
	private bool isOpening;
	/// <summary>
	/// Only meaningful while isOpening: open sets phaseOne, and Update advances to phaseTwo and
	/// then phaseThree.
	/// </summary>
	private bool phaseOne, phaseTwo, phaseThree;
	private bool isClosing;
	private bool isFastOpen;
	private bool isOpenExceptRight;
	/// <summary>
	/// Make each corner's quiet sound, and the steam on the upper-right step, play once per phase
	/// one; they are cleared on entering phase two and in open.
	/// </summary>
	private bool URplayed, DRplayed, DLplayed;
	private AudioSource audioSource;
	private Object steamBig;
	private Object steamLong;
	
	private Vector3[] upperLeftPositions;
	private Vector3[] upperRightPositions;
	private Vector3[] downRightPositions;
	private Vector3[] downLeftPositions;
	private Vector3[] centralPositions;
	
	/// <summary>
	/// openExceptRight sends UpperRight here, 1.8 along x and 1.5 along z, instead of to its spread
	/// target.
	/// </summary>
	private Vector3 openUpperRight;
	
	/// <summary>
	/// Restored exactly at the end of closing.
	/// </summary>
	private Quaternion centralOriginalRotation;

	// Use this for initialization
	void Start () 
	{
		speed = 1.1f;
		isClosed = true;
		audioSource = gameObject.GetComponent<AudioSource> ();
		steamBig = Resources.Load ("Prefabs/SteamParticle");
		steamLong = Resources.Load ("Prefabs/steamLong");
		
		centralPositions = new Vector3[] {Central.transform.position + new Vector3 (-0.15f, 0.15f, 0),
										Central.transform.position + new Vector3 (0, 0, 1.0f),
										Central.transform.position + new Vector3 (-8.15f, 8.15f, 1.0f),
										Central.transform.position
		};
		
		upperLeftPositions = new Vector3[] {UpperLeft.transform.position + new Vector3 (-0.15f, 0.15f, 0),
										UpperLeft.transform.position + new Vector3 (0f, 0f, 1.0f),
										UpperLeft.transform.position + new Vector3 (-8.15f, 8.15f, 1.0f),
										UpperLeft.transform.position
		};
		
		upperRightPositions = new Vector3[] {UpperRight.transform.position + new Vector3 (0.15f, 0.15f, 0),
										UpperRight.transform.position + new Vector3 (0.15f, 0.15f, 1.0f),
										UpperRight.transform.position + new Vector3 (8.15f, 8.15f, 1.0f),
										UpperRight.transform.position
		};
		
		downRightPositions = new Vector3[] {DownRight.transform.position + new Vector3 (0.15f, -0.15f, 0),
										DownRight.transform.position + new Vector3 (0.15f, -0.15f, 1.0f),
										DownRight.transform.position + new Vector3 (8.15f, -8.15f, 1.0f),
										DownRight.transform.position
		};
		
		downLeftPositions = new Vector3[] {DownLeft.transform.position + new Vector3 (-0.35f, -0.15f, 0),
										DownLeft.transform.position + new Vector3 (-0.35f, -0.15f, 1.0f),
										DownLeft.transform.position + new Vector3 (-8.35f, -8.15f, 1.0f),
										DownLeft.transform.position
		};
		
		openUpperRight = UpperRight.transform.position + new Vector3 (1.8f, 0, 1.5f);
		centralOriginalRotation = Central.transform.rotation;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (isOpening)
		{
			if(phaseOne)
			{	
				Central.transform.rotation = Quaternion.Slerp (Central.transform.rotation, Quaternion.Euler (Central.transform.rotation.eulerAngles.x, Central.transform.rotation.eulerAngles.y, -180), Time.deltaTime * speed * 1.2f);
				// rotation.z is the quaternion component, not an angle. For a pure z rotation, |z|
				// ≥ 0.9992 means at least about 175° turned. The inequality check stops UpperRight
				// moving once it has snapped onto its target.
				if (Mathf.Abs (Central.transform.rotation.z) >= 0.9992f && (UpperRight.transform.position != upperRightPositions[0]))
				{
					if (URplayed == false)
					{
						URplayed = true;
						audioSource.PlayOneShot (mechanicalSoundQuiet, PlayerPrefs.GetFloat("SFXVolume", 1f));
						
						GameObject GO = (GameObject) Instantiate (steamBig, Central.transform.position, Quaternion.Euler (new Vector3(180, 0, 0)));
						GameObject GOU = (GameObject) Instantiate (steamLong, Central.transform.position + new Vector3 (-3, 0, 0), Quaternion.Euler (new Vector3(180, 0, 0)));
						GameObject GOR = (GameObject) Instantiate (steamLong, Central.transform.position + new Vector3 (3, 0, 0), Quaternion.Euler (new Vector3(180, 0, 0)));
						GameObject GOD = (GameObject) Instantiate (steamLong, Central.transform.position + new Vector3 (0, -3, 0), Quaternion.Euler (new Vector3(180, 0, 90)));
						GameObject GOL = (GameObject) Instantiate (steamLong, Central.transform.position + new Vector3 (0, 3, 0), Quaternion.Euler (new Vector3(180, 0, 90)));
						Destroy (GO, 2);
						Destroy (GOU, 2);
						Destroy (GOR, 2);
						Destroy (GOD, 2);
						Destroy (GOL, 2);
					}
					
					moveToPositionSmoothly (UpperRight, upperRightPositions[0]);
				}
				// Chained: DownRight starts once UpperRight is within 0.05, and DownLeft once
				// DownRight is. moveToPositionSmoothly snaps each piece within 0.01, after which
				// the Equals checks skip it.
				if (Vector3.Distance (UpperRight.transform.position, upperRightPositions[0]) < 0.05f)
				{
					if (!DownRight.transform.position.Equals (downRightPositions[0]))
					{
						if (DRplayed == false)
						{
							DRplayed = true;
							audioSource.PlayOneShot (mechanicalSoundQuiet, PlayerPrefs.GetFloat("SFXVolume", 1f));
						}
						moveToPositionSmoothly (DownRight, downRightPositions[0]);
					}
				}
				if (Vector3.Distance (DownRight.transform.position, downRightPositions[0]) < 0.05f)
				{
					if (!DownLeft.transform.position.Equals (downLeftPositions[0]))
					{
						if (DLplayed == false)
						{
							DLplayed = true;
							audioSource.PlayOneShot (mechanicalSoundQuiet, PlayerPrefs.GetFloat("SFXVolume", 1f));
						}
						moveToPositionSmoothly (DownLeft, downLeftPositions[0]);
						
						//Phase switch triger
						if (Vector3.Distance (DownLeft.transform.position, downLeftPositions[0]) < 0.02f)
						{
							phaseOne = false;
							phaseTwo = true;
							
							URplayed = false;
							DRplayed = false;
							DLplayed = false;
							audioSource.PlayOneShot (mechanicalSoundMedium, PlayerPrefs.GetFloat("SFXVolume", 1f));
						}
					}
				}
			}
			
			if (phaseTwo)
			{
				// Vector3.Slerp treats positions as vectors from the world origin, so pieces
				// travel on arcs around it rather than in straight lines.
				UpperRight.transform.position = Vector3.Slerp (UpperRight.transform.position, upperRightPositions[1], Time.deltaTime * speed);
				UpperLeft.transform.position = Vector3.Slerp (UpperLeft.transform.position, upperLeftPositions[1], Time.deltaTime * speed);
				DownLeft.transform.position = Vector3.Slerp (DownLeft.transform.position, downLeftPositions[1], Time.deltaTime * speed);
				DownRight.transform.position = Vector3.Slerp (DownRight.transform.position, downRightPositions[1], Time.deltaTime * speed);
				Central.transform.position = Vector3.Slerp (Central.transform.position, centralPositions[1], Time.deltaTime * speed);
				
				//Phase switch trigger
				if (Vector3.Distance (Central.transform.position, centralPositions[1]) < 0.03f)
				{
					phaseTwo = false;
					phaseThree = true;
					audioSource.PlayOneShot (mechanicalSoundFast, PlayerPrefs.GetFloat("SFXVolume", 1f));
				}
			}
			
			if (phaseThree)
			{
				UpperRight.transform.position = Vector3.Lerp (UpperRight.transform.position, upperRightPositions[2], Time.deltaTime * speed);
				UpperLeft.transform.position = Vector3.Lerp (UpperLeft.transform.position, upperLeftPositions[2], Time.deltaTime * speed);
				DownLeft.transform.position = Vector3.Lerp (DownLeft.transform.position, downLeftPositions[2], Time.deltaTime * speed);
				DownRight.transform.position = Vector3.Lerp (DownRight.transform.position, downRightPositions[2], Time.deltaTime * speed);
				Central.transform.position = Vector3.Lerp (Central.transform.position, centralPositions[2], Time.deltaTime * speed);
				
				//Phase switch trigger
				if (Vector3.Distance (Central.transform.position, centralPositions[2]) < 0.01f)
				{
					phaseThree = false;
					isOpening = false;
					isClosed = false;
				}
			}
			
		}
		
		if(isClosing)
		{
			// Factor is 1.5 × speed, and moveToPosition snaps within 0.01, which lets the == test
			// below succeed once every piece is home.
			moveToPosition (Central, centralPositions[3], 1.5f);
			moveToPosition (UpperRight, upperRightPositions[3], 1.5f);
			moveToPosition (UpperLeft, upperLeftPositions[3], 1.5f);
			moveToPosition (DownRight, downRightPositions[3], 1.5f);
			moveToPosition (DownLeft, downLeftPositions[3], 1.5f);
			
			if (Central.transform.position == centralPositions[3] &&
			    UpperLeft.transform.position == upperLeftPositions[3] &&
			    UpperRight.transform.position == upperRightPositions[3] &&
			    DownRight.transform.position == downRightPositions[3] &&
			    DownLeft.transform.position == downLeftPositions[3])
			{
				// The rotation is restored only after all five pieces sit at their start
				// positions.
				Central.transform.rotation = Quaternion.Slerp (Central.transform.rotation, Quaternion.Euler (Central.transform.rotation.eulerAngles.x, Central.transform.rotation.eulerAngles.y, centralOriginalRotation.eulerAngles.z), Time.deltaTime * speed * 2);
				// For a pure z rotation, a quaternion z of 0.005 or less is within about 0.6° of
				// zero. The exact stored rotation is then assigned.
				if (Mathf.Abs (Central.transform.rotation.z) <= 0.005f)
				{
					isClosing = false;
					Central.transform.rotation = centralOriginalRotation;
					isClosed = true;
				}
			}
		}
		
		if (isFastOpen)
		{
			Central.transform.rotation = Quaternion.Slerp (Central.transform.rotation, Quaternion.Euler (Central.transform.rotation.eulerAngles.x, Central.transform.rotation.eulerAngles.y, -180), Time.deltaTime * speed);
			// A looser test than in open: 0.9 is about 128° for a pure z rotation, so the pieces
			// start spreading while Central is still turning.
			if (Mathf.Abs (Central.transform.rotation.z) >= 0.9f)
			{
				moveToPosition (Central, centralPositions[2], 0.3f);
				moveToPosition (UpperRight, upperRightPositions[2], 0.3f);
				moveToPosition (UpperLeft, upperLeftPositions[2], 0.3f);
				moveToPosition (DownRight, downRightPositions[2], 0.3f);
				moveToPosition (DownLeft, downLeftPositions[2], 0.3f);
				
				if (Central.transform.position == centralPositions[2] && 
				    UpperLeft.transform.position == upperLeftPositions[2] && 
				    UpperRight.transform.position == upperRightPositions[2] && 
				    DownRight.transform.position == downRightPositions[2] && 
				    DownLeft.transform.position == downLeftPositions[2])
				{
					isFastOpen = false;
					isClosed = false;
				}
			}	
		}
		
		if (isOpenExceptRight)
		{
			Central.transform.rotation = Quaternion.Slerp (Central.transform.rotation, Quaternion.Euler (Central.transform.rotation.eulerAngles.x, Central.transform.rotation.eulerAngles.y, -180), Time.deltaTime * speed);
			if (Mathf.Abs (Central.transform.rotation.z) >= 0.9f)
			{
				// Same as the fast open except UpperRight heads to openUpperRight, and the other
				// pieces move at 0.2 rather than 0.3.
				moveToPosition (Central, centralPositions[2], 0.2f);
				moveToPosition (UpperRight, openUpperRight, 0.3f);
				moveToPosition (UpperLeft, upperLeftPositions[2], 0.2f);
				moveToPosition (DownRight, downRightPositions[2], 0.2f);
				moveToPosition (DownLeft, downLeftPositions[2], 0.2f);
				
				if (Central.transform.position == centralPositions[2] && 
				    UpperLeft.transform.position == upperLeftPositions[2] && 
				    UpperRight.transform.position == openUpperRight && 
				    DownRight.transform.position == downRightPositions[2] && 
				    DownLeft.transform.position == downLeftPositions[2])
				{
					isOpenExceptRight = false;
					isClosed = false;
				}
			}		
		}
	}
	
	/// <summary>
	/// Lerp by deltaTime × speed × speedModifier, snapping within 0.01 so callers can test exact
	/// arrival with ==. For example, modifier 1.5 at 60 fps gives t ≈ 0.0275.
	/// </summary>
	private void moveToPosition (GameObject gameObject, Vector3 position, float speedModifier)
	{
		if (Vector3.Distance (gameObject.transform.position, position) < 0.01f)
		{
			gameObject.transform.position = position;
		}
		else 
		{
			gameObject.transform.position = Vector3.Lerp (gameObject.transform.position, position, Time.deltaTime * speed * speedModifier);
		}
	}
	
	/// <summary>
	/// Same snap rule, but uses Slerp with t = deltaTime × speed, so the path arcs around the world
	/// origin.
	/// </summary>
	private void moveToPositionSmoothly (GameObject gameObject, Vector3 position)
	{
		if (Vector3.Distance (gameObject.transform.position, position) < 0.01f)
		{
			gameObject.transform.position = position;
		}
		else 
		{
			gameObject.transform.position = Vector3.Slerp (gameObject.transform.position, position, Time.deltaTime * speed);
		}
	}
	
	public void open()
	{
		// isClosed stays true through all three opening phases, so calling this again mid-opening
		// restarts from phase one.
		if (isClosed && !isClosing)
		{
			audioSource.PlayOneShot (mechanicalSoundLong, PlayerPrefs.GetFloat("SFXVolume", 1f));
			isOpening = true;
			phaseOne = true;
			phaseTwo = false;
			phaseThree = false;
			URplayed = DRplayed = DLplayed = false;
			isClosing = false;
			isFastOpen = false;
			isOpenExceptRight = false;
		}
	}
	
	/// <summary>
	/// No guard: this interrupts any mode, and pieces lerp back from wherever they are. open is
	/// refused until closing completes.
	/// </summary>
	public void close()
	{
		audioSource.PlayOneShot (mechanicalSoundMedium, PlayerPrefs.GetFloat("SFXVolume", 1f));
		isClosing = true;
		isFastOpen = false;
		isOpening = false;
		isOpenExceptRight = false;
	}
	
	public void fastOpen()
	{
		audioSource.PlayOneShot (mechanicalSoundFast, PlayerPrefs.GetFloat("SFXVolume", 1f));
		isFastOpen = true;
		isClosing = false;
		isOpening = false;
		isOpenExceptRight = false;
	}
	
	public void openExceptRight ()
	{
		audioSource.PlayOneShot (mechanicalSoundFast, PlayerPrefs.GetFloat("SFXVolume", 1f));
		isOpenExceptRight = true;
		isFastOpen = false;
		isClosing = false;
		isOpening = false;
	}
	
	/// <summary>
	/// False from the end of any opening mode until closing finishes, and still true while open's
	/// phases run.
	/// </summary>
	public bool getIsClosed ()
	{
		return isClosed;
	}
	
	public bool getIsOpening () {
		return isOpening;
	}
	
	public bool getIsOpenExceptRight ()
	{
		return isOpenExceptRight;
	}
	
	public bool getIsFastOpen ()
	{
		return isFastOpen;
	}
	
	/// <summary>
	/// Waits 12 s, then calls open only when the loaded level is named "Intern".
	/// </summary>
	IEnumerator delayedOpen ()
	{
		yield return new WaitForSeconds (12);
		
		if (Application.loadedLevelName == ("Intern"))
			open ();
	}
	
}
