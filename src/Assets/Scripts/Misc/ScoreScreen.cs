/*
 * Scores a finished level and shows the result. Start uses the active scene's name to set the
 * factor labels and to compute scoreValue from GameManager's three score factors and the remaining
 * desk items. It clamps that score at 0 and stores it as the level's high score if it beats the
 * saved one. Update waits for the screen's intro animation, then counts the two factors and then
 * the score up in steps of 9 with a ticking sound. delayedStamp then stamps and saves a grade and
 * enables the key press that loads the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScoreScreen : MonoBehaviour {

	public Text pressAnyKey;
	public AudioClip stampSound;

	public Texture Excellent;
	public Texture AboveAvg;
	public Texture Average;
	public Texture BeloweAverage;
	public Texture Poor;

	private RawImage stamperGrade;
	private Animator animator;

	private Text textFactor1;
	private Text textFactor2;
	private Text textFactor3;
	private Text variableFactor1;
	private Text variableFactor2;
	private Text variableFactor3;
	private Text textFinalScore;
	private Text finalScore;
	private Text gradedScore;
	private Text dateEvaluation;
	private Text description;
	private string grade;
	private AudioSource audioSource;
	private float timer;
	/// <summary>
	/// This is the minimum time between count steps. At usual frame rates it is shorter than one
	/// frame, so the count advances by 9 every frame.
	/// </summary>
	private float countInterval = 0.005f;

	/// <summary>
	/// Both counting phases share this value: it runs up over the two factors, is reset to 0, and
	/// then runs up over the score.
	/// </summary>
	private float countedValue = 0;
	private float scoreValue;
	private bool factorsDisplayed = false;
	private bool scoreDisplayed = false;

	/// <summary>
	/// delayedStamp sets this flag. Until then, key presses only skip the counting and never change
	/// scenes.
	/// </summary>
	private bool evaluationDone = false;
	private bool showPressKey = false;

	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator>();
		audioSource = GetComponent<AudioSource>();

		stamperGrade = GetComponentInChildren<RawImage>();
		// The child order is fixed: 0, 2 and 4 are labels, 1, 3 and 5 their values, 6 and 7 the
		// score label and value, 9 the date and 10 the description.
		textFactor1 = transform.GetChild(0).GetComponent<Text>();
		textFactor2 = transform.GetChild(2).GetComponent<Text>();
		textFactor3 = transform.GetChild(4).GetComponent<Text>();
		variableFactor1 = transform.GetChild(1).GetComponent<Text>();
		variableFactor2 = transform.GetChild(3).GetComponent<Text>();
		variableFactor3 = transform.GetChild(5).GetComponent<Text>();
		textFinalScore = transform.GetChild(6).GetComponent<Text>();
		finalScore = transform.GetChild(7).GetComponent<Text>();
		dateEvaluation = transform.GetChild(9).GetComponent<Text>();
		description = transform.GetChild(10).GetComponent<Text>();

		dateEvaluation.text = System.DateTime.Now.ToString("yyyy/MM/dd");
		textFactor3.text = "Remaining items on desk:";
		// The default third row shows remaining items. Level7_Space overwrites both its label and
		// its value below.
		variableFactor3.text = calculateRemainingItems().ToString();
		if (SceneManager.GetActiveScene().name.Equals("Level1_Intern")) {
			textFactor1.text = "Lowest heat level:";
			textFactor2.text = "Bugs hit force value:";
			// The int cast drops the fraction of the percentage before scaling. Example:
			// scoreFactor1 40.7, scoreFactor2 300 and 7 remaining items give (300 + 7000) × 0.40 =
			// 2920, plus 500 = 3420.
			scoreValue = (GameManager.instance.scoreFactor2 + calculateRemainingItems() * 1000) * ((int)GameManager.instance.scoreFactor1 * 0.01f);
			scoreValue += 500;
			description.text = "Task description: heat level adjustments and bug managment";
		}

		if (SceneManager.GetActiveScene().name.Equals("Level2_ShakerLaser")) {
			textFactor1.text = "Infestation level:";
			textFactor2.text = "Shakers 3000 destroyed:";
			// The multiplier falls from 2 as the first factor rises. With 30 it is 1.7, so 7 items
			// and 2 destroyed give (3500 − 500) × 1.7 = 5100.
			scoreValue = (calculateRemainingItems() * 500 - GameManager.instance.scoreFactor2 * 250) * (2 - (int)GameManager.instance.scoreFactor1 * 0.01f);
			description.text = "Task description: infestation control services and renewable energy research";
		}

		if (SceneManager.GetActiveScene().name.Equals("Level3_Robbery")) {
			textFactor1.text = "Robots reached your desk:";
			textFactor2.text = "Reached criticaly low tree count:";
			// Example: 7 items, a first factor of 2 and a second of 1 give 1000 + 5040 − 2000 −
			// 500 = 3540.
			scoreValue = 1000 + (calculateRemainingItems() * 720 - GameManager.instance.scoreFactor1 * 1000) - GameManager.instance.scoreFactor2 * 500;
			description.text = "Task description: simple gardening.";
		}
		
		if (SceneManager.GetActiveScene().name.Equals("Level4_Squeeze")) {
			textFactor1.text = "Highest heat level:";
			textFactor2.text = "Reached criticaly high heat level:";
			// The multiplier is 0.3 when the first factor is 100 and reaches 0 at 130.
			scoreValue = (calculateRemainingItems() * 1000 - GameManager.instance.scoreFactor2 * 750) * (1.3f - (int)GameManager.instance.scoreFactor1 * 0.01f);
			description.text = "Task description: alternative power source research and technology restriction control.";
		}

		if (SceneManager.GetActiveScene().name.Equals("Level5_Drone")) {
			textFactor1.text = "Biggest count of Crystals at the same time:";
			textFactor2.text = "Collected Crystals:";
			// Example: 6 items, 4 collected and a peak of 3 crystals give 1200 + 2200 − 2250 =
			// 1150.
			scoreValue = calculateRemainingItems() * 200 + GameManager.instance.scoreFactor2 * 550 - (int)GameManager.instance.scoreFactor1 * 750;
			// The general check after the clamp uses the same Level5HighScore key, so this level
			// is compared twice.
			if (scoreValue > PlayerPrefs.GetFloat("Level5HighScore", 0)) {
				PlayerPrefs.SetFloat("Level5HighScore", (int)scoreValue);
				PlayerPrefs.Save();
			}
			
			description.text = "Task description: supply chain management and alien control in mechanical environment.";
		}

		if (SceneManager.GetActiveScene().name.Equals("Level7_Space")) {
			textFactor1.text = "Closest meteor distance:";
			textFactor2.text = "Time remaining:";
			textFactor3.text = "Glue used:";
			// Glue used shows scoreFactor3 directly. calculateRemainingItems has no entry for this
			// scene.
			variableFactor3.text = GameManager.instance.scoreFactor3.ToString("F0");
			// Example: a second factor of 60, 100 glue and a first factor of 12 give 900 − 100 +
			// 600 = 1400.
			scoreValue = GameManager.instance.scoreFactor2 * 15 - GameManager.instance.scoreFactor3 + (int)GameManager.instance.scoreFactor1 * 50;
			description.text = "Task description: construction of alternative energy sources and protection of company property.";
		}

		if (SceneManager.GetActiveScene().name.Equals("Level9_FlatEarth")) {
			textFactor1.text = "Planes crashed:";
			textFactor2.text = "Satellite closest to launching:";
			// The last term is a penalty of 1000 minus ten per unit of the second factor, so a
			// second factor of 100 removes it.
			scoreValue = calculateRemainingItems() * 750 - GameManager.instance.scoreFactor1 * 750
			 - (1000 - (int)GameManager.instance.scoreFactor2 * 10);
			description.text = "Task description: portal stress testing and flight control in restricted zone.";
		}

		if (SceneManager.GetActiveScene().name.Equals("Level10_TwoPlanets")) {
			textFactor1.text = "Triangular Planet infestation level:";
			textFactor2.text = "Red Planet infestation level:";
			scoreValue = calculateRemainingItems() * 700 - GameManager.instance.scoreFactor1*20 - (int)GameManager.instance.scoreFactor2 * 20;
			description.text = "Task description: Portal stress testing and flight control in restricted zone.";
		}

		if (SceneManager.GetActiveScene().name.Equals("Level11_Soundwave")) {
			textFactor1.text = "Happiness:";
			textFactor2.text = "Longest flawless playing combo:";
			// Example: 6 items, a first factor of 400 and a second of 5 give 900 + 800 + 1500 =
			// 3200.
			scoreValue = calculateRemainingItems() * 150 + GameManager.instance.scoreFactor1 * 2 + (int)GameManager.instance.scoreFactor2 * 300;
			description.text = "Task description: relaxation and anger management therapy";
		}

		if (SceneManager.GetActiveScene().name.Equals("Level12_ShootingGallery")) {
			textFactor1.text = "Boss life span:";
			textFactor2.text = "Total sleep time:";
			scoreValue = calculateRemainingItems() * 600 - GameManager.instance.scoreFactor1*10 - (int)GameManager.instance.scoreFactor2 * 10;
			description.text = "Task description: productivity increasing excercise and security assistant";
		}


		// Negative results clamp to 0. A scene not listed above leaves scoreValue at its initial
		// 0.
		if (scoreValue < 0) {
			scoreValue = 0;
		}
		// The key is the scene name up to the first underscore followed by HighScore, such as
		// Level3HighScore for Level3_Robbery.
		int index = SceneManager.GetActiveScene().name.IndexOf("_");
		string levelKey = string.Empty;
		if (index > 0) {
			levelKey = SceneManager.GetActiveScene().name.Substring(0, index);
			levelKey += "HighScore";
		}

		if (scoreValue > PlayerPrefs.GetFloat(levelKey, 0)) {
			// The stored best is truncated to an integer, while the comparison uses the unrounded
			// score.
			PlayerPrefs.SetFloat(levelKey, (int)scoreValue);
			PlayerPrefs.Save();
		}

	}
	
	// Update is called once per frame
	void Update () {

		// Escape does not advance. Each check below tests the scene that is still active this
		// frame, because LoadScene takes effect later, so only the current level's branch loads a
		// scene.
		if (Input.anyKey && evaluationDone && !Input.GetKey(KeyCode.Escape)) {
			//load next scene
			if (SceneManager.GetActiveScene().name.Equals("Level1_Intern")) {
				SceneManager.LoadScene("Level3_Robbery");
			}

			if (SceneManager.GetActiveScene().name.Equals("Level2_ShakerLaser")) {
				SceneManager.LoadScene("Level3_Robbery");
			}

			if (SceneManager.GetActiveScene().name.Equals("Level3_Robbery")) {
				SceneManager.LoadScene("Level7_Space");
			}

			if (SceneManager.GetActiveScene().name.Equals("Level4_Squeeze")) {
				SceneManager.LoadScene("Level5_Drone");
			}
			if (SceneManager.GetActiveScene().name.Equals("Level5_Drone")) {
				SceneManager.LoadScene("Level7_Space");
			}
			if (SceneManager.GetActiveScene().name.Equals("Level7_Space")) {
				if (SceneManager.GetActiveScene().name.Equals("Level8_NightShift")) {
					SceneManager.LoadScene("Level9_FlatEarth");
				}
			}
			if (SceneManager.GetActiveScene().name.Equals("Level9_FlatEarth")) {
				SceneManager.LoadScene("Level10_TwoPlanets");
			}
			if (SceneManager.GetActiveScene().name.Equals("Level10_TwoPlanets")) {
				SceneManager.LoadScene("Level11_Soundwave");
			}
			if (SceneManager.GetActiveScene().name.Equals("Level11_Soundwave")) {
				SceneManager.LoadScene("Level12_ShootingGallery");
			}
			// Level7_Space and Level12_ShootingGallery return to MainMenu and make the cursor
			// visible.
			if (SceneManager.GetActiveScene().name.Equals("Level7_Space") || SceneManager.GetActiveScene().name.Equals("Level12_ShootingGallery")) {
				Cursor.visible = true;
				SceneManager.LoadScene("MainMenu");
			}
		}

		if (showPressKey) {
			Color col = pressAnyKey.color;
			// Alpha rises by 0.005 per frame, so from 0 it takes 200 frames to become opaque.
			col.a += 0.005f;
			pressAnyKey.color = col;
		}
        
		// Counting starts only after the first animator layer's current state has played through
		// once and no transition is running.
		if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 && !animator.IsInTransition(0)) {
			
			// The ticking sound plays during both counting phases and stops when the score is
			// shown.
			if (!audioSource.isPlaying && !scoreDisplayed) {
				audioSource.Play();
			}
			timer += Time.deltaTime;
			if (timer >= countInterval && !factorsDisplayed) {
				countedValue += 9f;
				// Each factor shows the running count until the count passes it, then its
				// formatted final value. With factors 40 and 20, the second finishes on step 3
				// (27) and the first on step 5 (45).
				if (countedValue > GameManager.instance.scoreFactor1) {
					setVariableFactor(1);
				} else {
					variableFactor1.text = countedValue.ToString();
				}
				if (countedValue > GameManager.instance.scoreFactor2) {
					setVariableFactor(2);
				} else {
					variableFactor2.text = countedValue.ToString();
				}
				
				timer = 0;
				// When both factors are done, the count resets so the score phase starts from 0.
				if (countedValue > GameManager.instance.scoreFactor1 && countedValue > GameManager.instance.scoreFactor2) {
					countedValue = 0;
					factorsDisplayed = true;
				}
				// A key press skips straight to the final factor values.
				if (Input.anyKeyDown) {
					countedValue = 0;
					factorsDisplayed = true;
					setVariableFactor(1);
					setVariableFactor(2);
				}
			} else if (timer >= countInterval && !scoreDisplayed) {
				countedValue += 9f;
				// Example: a scoreValue of 3420 is passed on step 381 (3429), unless a key is
				// pressed first.
				if (countedValue > scoreValue || Input.anyKeyDown) {
					finalScore.text = scoreValue.ToString("F0");
					audioSource.Stop();
					// The score is passed to delayedStamp by name as its single argument.
					StartCoroutine("delayedStamp", scoreValue);
					scoreDisplayed = true;
				} else {
					finalScore.text = countedValue.ToString();
				}
				timer = 0;
			}
			
			
		}
		

	}

	/// <summary>
	/// Writes a factor's final text in the form the scene uses. Level1_Intern, Level2_ShakerLaser,
	/// Level4_Squeeze and Level10_TwoPlanets add a percent sign to the first factor, and
	/// Level10_TwoPlanets also to the second. Level9_FlatEarth shows its second factor with two
	/// decimals, and the rest show whole numbers. An unlisted scene keeps the last counted text.
	/// </summary>
	private void setVariableFactor(int id) {
		if (id == 1) {
			if (SceneManager.GetActiveScene().name.Equals("Level1_Intern")) {
				variableFactor1.text = GameManager.instance.scoreFactor1.ToString("F0") + "%";
			}
			if (SceneManager.GetActiveScene().name.Equals("Level2_ShakerLaser")) {
				variableFactor1.text = GameManager.instance.scoreFactor1.ToString("F0") + "%";
			}
			if (SceneManager.GetActiveScene().name.Equals("Level3_Robbery")) {
				variableFactor1.text = GameManager.instance.scoreFactor1.ToString("F0");
			}
			if (SceneManager.GetActiveScene().name.Equals("Level4_Squeeze")) {
				variableFactor1.text = GameManager.instance.scoreFactor1.ToString("F0") + "%";
			}
			if (SceneManager.GetActiveScene().name.Equals("Level5_Drone")) {
				variableFactor1.text = GameManager.instance.scoreFactor1.ToString("F0");
			}
			if (SceneManager.GetActiveScene().name.Equals("Level7_Space")) {
				variableFactor1.text = GameManager.instance.scoreFactor1.ToString("F0");
			}
			if (SceneManager.GetActiveScene().name.Equals("Level9_FlatEarth")) {
				variableFactor1.text = GameManager.instance.scoreFactor1.ToString("F0");
			}
			if (SceneManager.GetActiveScene().name.Equals("Level10_TwoPlanets")) {
				variableFactor1.text = GameManager.instance.scoreFactor1.ToString("F0") + "%";
			}
			if (SceneManager.GetActiveScene().name.Equals("Level11_Soundwave")) {
				variableFactor1.text = GameManager.instance.scoreFactor1.ToString("F0");
			}
			if (SceneManager.GetActiveScene().name.Equals("Level12_ShootingGallery")) {
				variableFactor1.text = GameManager.instance.scoreFactor1.ToString("F0");
			}
		} else {
			if (SceneManager.GetActiveScene().name.Equals("Level1_Intern")) {
				variableFactor2.text = GameManager.instance.scoreFactor2.ToString("F0");
			}
			if (SceneManager.GetActiveScene().name.Equals("Level2_ShakerLaser")) {
				variableFactor2.text = GameManager.instance.scoreFactor2.ToString("F0");
			}
			if (SceneManager.GetActiveScene().name.Equals("Level3_Robbery")) {
				variableFactor2.text = GameManager.instance.scoreFactor2.ToString("F0");
			}
			if (SceneManager.GetActiveScene().name.Equals("Level4_Squeeze")) {
				variableFactor2.text = GameManager.instance.scoreFactor2.ToString("F0");
			}
			if (SceneManager.GetActiveScene().name.Equals("Level5_Drone")) {
				variableFactor2.text = GameManager.instance.scoreFactor2.ToString("F0");
			}
			if (SceneManager.GetActiveScene().name.Equals("Level7_Space")) {
				variableFactor2.text = GameManager.instance.scoreFactor2.ToString("F0");
			}
			if (SceneManager.GetActiveScene().name.Equals("Level9_FlatEarth")) {
				variableFactor2.text = GameManager.instance.scoreFactor2.ToString("F2");
			}
			if (SceneManager.GetActiveScene().name.Equals("Level10_TwoPlanets")) {
				variableFactor2.text = GameManager.instance.scoreFactor2.ToString("F0") + "%";
			}
			if (SceneManager.GetActiveScene().name.Equals("Level11_Soundwave")) {
				variableFactor2.text = GameManager.instance.scoreFactor2.ToString("F0");
			}
			if (SceneManager.GetActiveScene().name.Equals("Level12_ShootingGallery")) {
				variableFactor2.text = GameManager.instance.scoreFactor2.ToString("F0");
			}
		}
	}

	/// <summary>
	/// Subtracts the whole part of scoreFactor3 from the scene's desk item total and floors the
	/// result at 0. Example: Level1_Intern starts at 9, so a factor of 3.8 gives 9 − 3 = 6. Scenes
	/// not listed, such as Level7_Space, start from 0.
	/// </summary>
	private int calculateRemainingItems() {
		int maxItems = 0;
		if (SceneManager.GetActiveScene().name.Equals("Level1_Intern")) {
			maxItems = 9;
		}

		if (SceneManager.GetActiveScene().name.Equals("Level2_ShakerLaser")) {
			maxItems = 8;
		}

		if (SceneManager.GetActiveScene().name.Equals("Level3_Robbery")) {
			maxItems = 7;
		}
		
		if (SceneManager.GetActiveScene().name.Equals("Level4_Squeeze")) {
			maxItems = 6;
		}

		if (SceneManager.GetActiveScene().name.Equals("Level5_Drone")) {
			maxItems = 8;
		}

		if (SceneManager.GetActiveScene().name.Equals("Level9_FlatEarth")) {
			maxItems = 8;
		}

		if (SceneManager.GetActiveScene().name.Equals("Level10_TwoPlanets")) {
			maxItems = 8;
		}

		if (SceneManager.GetActiveScene().name.Equals("Level11_Soundwave")) {
			maxItems = 8;
		}

		if (SceneManager.GetActiveScene().name.Equals("Level12_ShootingGallery")) {
			maxItems = 8;
		}

		int result = maxItems - (int)GameManager.instance.scoreFactor3;
		if (result < 0) {
			result = 0;
		}

		return result;
	}

	/// <summary>
	/// The stamp appears 2 seconds after the score. evaluationDone is set only after grading, so
	/// the next-scene key works from then, and the prompt starts fading in 2 seconds later.
	/// </summary>
	private IEnumerator delayedStamp(float score) {
		yield return new WaitForSeconds(2f);
		evaluatePerformance(score);
		evaluationDone = true;
		yield return new WaitForSeconds(2f);
		showPressKey = true;
	}

	private void evaluatePerformance(float score) {
		stamperGrade.enabled = true;
		// The volume scale is 12 times the saved SFX volume, so the default preference of 1 plays
		// at scale 12.
		audioSource.PlayOneShot(stampSound, 12f * PlayerPrefs.GetFloat("SFXVolume", 1));
		string grade = string.Empty;
		// The thresholds are inclusive lower bounds: 2500 and above is Excellent, 1200 Above
		// Average, 700 Average and 500 Below Average, and anything lower is Poor. A score of 1100
		// stamps Average.
		if (score >= 2500) {
			stamperGrade.texture = Excellent;
			grade = "Excellent";
		} else if (score >= 1200) {
			stamperGrade.texture = AboveAvg;
			grade = "Above Average";
		} else if (score >= 700) {
			stamperGrade.texture = Average;
			grade = "Average";
		} else if  (score >= 500) {
			stamperGrade.texture = BeloweAverage;
			grade = "Belowe Average";
		} else {
			stamperGrade.texture = Poor;
			grade = "Poor";
		}

		// This uses the same key prefix as Start: the scene name before the first underscore.
		int index = SceneManager.GetActiveScene().name.IndexOf("_");
		string levelKey = string.Empty;
		string performanceGradeKey = string.Empty;
		if (index > 0) {
			levelKey = SceneManager.GetActiveScene().name.Substring(0, index);
			performanceGradeKey = levelKey;
			performanceGradeKey += "PerformanceGrade";
			levelKey += "HighScore";
		}

		// Start has already saved this run's score if it was a new best. So this test passes when
		// the run matches or beats the stored best, and the grade is saved along with it.
		if (scoreValue >= PlayerPrefs.GetFloat(levelKey, 0)) {
			PlayerPrefs.SetString(performanceGradeKey, grade);
			PlayerPrefs.Save();
		}
	}
}
