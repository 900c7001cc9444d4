/*
 * Drives a timed intro-then-info sequence on a board. Once the main background's first animator
 * layer has played through once, the intro text and three images are activated one by one. Once
 * GameManager.instance reports the level started, each intro element that is active gets its
 * "Hide" animator bool set, and then the info panels are activated in turn. Update polls both
 * conditions every frame, and the two bool latches let each coroutine start at most once. Panels
 * may be left unassigned because they are null-checked, but the intro objects and background must
 * be assigned.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class InfoBoardController : MonoBehaviour {

	public GameObject mainBackground;
	public GameObject introductionText;
	public GameObject introductionImage1;
	public GameObject introductionImage2;
	public GameObject introductionImage3;

	public GameObject leftPanelInfo;
	public GameObject middlePanelInfo;
	public GameObject rightPanelInfo;

	//Intern
	public GameObject additionalPanel1;
	public GameObject additionalPanel2;


	/// <summary>
	/// mainBackgroundAnim is polled by Update, and the four intro animators are driven by
	/// hideIntroductionAndShowInfo, so each of those objects needs an Animator component.
	/// </summary>
	private Animator mainBackgroundAnim;
	private Animator introductionTextAnim;
	private Animator introductionImage1Anim;
	private Animator introductionImage2Anim;
	private Animator introductionImage3Anim;
	private Animator leftPanelInfoAnim;

	/// <summary>
	/// Latches that flip to true once and are never reset here, so each coroutine runs at most once
	/// for this component.
	/// </summary>
	private bool isIntroductionStarted;
	private bool isIntroductionHidden;


	
	void Start ()
	{
		mainBackgroundAnim = mainBackground.GetComponent<Animator> ();
		introductionTextAnim = introductionText.GetComponent<Animator> ();
		introductionImage1Anim = introductionImage1.GetComponent<Animator> ();
		introductionImage2Anim = introductionImage2.GetComponent<Animator> ();
		introductionImage3Anim = introductionImage3.GetComponent<Animator> ();

		// Everything stays hidden until a coroutine activates it: the intro items in
		// showIntroduction and the panels in hideIntroductionAndShowInfo.
		introductionText.SetActive (false);
		introductionImage1.SetActive (false);
		introductionImage2.SetActive (false);
		introductionImage3.SetActive (false);

		if (leftPanelInfo != null)
			leftPanelInfo.SetActive (false);
		if (middlePanelInfo != null)
			middlePanelInfo.SetActive (false);
		if (rightPanelInfo != null)
			rightPanelInfo.SetActive (false);

		if (additionalPanel1 != null)
			additionalPanel1.SetActive (false);
		if (additionalPanel2 != null)
			additionalPanel2.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () 
	{

		// normalizedTime counts whole loops plus a fraction, so > 1 means the current layer-0
		// state has passed one full length, for example 1.02 just after a one-second clip
		// finishes.
		if (mainBackgroundAnim.GetCurrentAnimatorStateInfo (0).normalizedTime > 1 && !isIntroductionStarted)
		{
			isIntroductionStarted = true;
			StartCoroutine ("showIntroduction");
		}

		// Independent of the intro check, so the level can start while showIntroduction is still
		// waiting between steps.
		if (GameManager.instance != null && GameManager.instance.isLevelStarted && isIntroductionHidden == false)
		{
			isIntroductionHidden = true;
			StartCoroutine ("hideIntroductionAndShowInfo");
		}
	}

	/// <summary>
	/// Cumulative timeline: text hides at 0 s, image1 at 0.5, image2 at 0.8, image3 at 1.1, left
	/// panel shows at 2.6, middle at 2.9, right at 3.2, then each assigned additional panel 0.3 s
	/// after the previous step.
	/// </summary>
	IEnumerator hideIntroductionAndShowInfo()
	{
		// Only elements that showIntroduction has already activated get the Hide flag; ones it
		// never reached just stay inactive.
		if (introductionTextAnim.gameObject.activeSelf)
			introductionTextAnim.SetBool ("Hide", true);

		yield return new WaitForSeconds (0.5f);
		if (introductionImage1Anim.gameObject.activeSelf)
			introductionImage1Anim.SetBool ("Hide", true);
		yield return new WaitForSeconds (0.3f);
		if (introductionImage2Anim.gameObject.activeSelf)
			introductionImage2Anim.SetBool ("Hide", true);
		yield return new WaitForSeconds (0.3f);
		if (introductionImage3Anim.gameObject.activeSelf)
			introductionImage3Anim.SetBool ("Hide", true);
		yield return new WaitForSeconds (1.5f);
		if (leftPanelInfo != null)
			leftPanelInfo.SetActive (true);
		yield return new WaitForSeconds (0.3f);
		if (middlePanelInfo != null)
			middlePanelInfo.SetActive (true);
		yield return new WaitForSeconds (0.3f);
		if (rightPanelInfo != null)
			rightPanelInfo.SetActive (true);

		//Intern Specific
		if (additionalPanel1 != null)
		{
			yield return new WaitForSeconds (0.3f);
			additionalPanel1.SetActive (true);
		}
		
		if (additionalPanel2 != null)
		{
			yield return new WaitForSeconds (0.3f);
			additionalPanel2.SetActive (true);
		}
	}

	/// <summary>
	/// In "MainMenu" the intro always plays, with the text at 1.1 s and images at 3.2, 3.7 and 4.2
	/// s. In other scenes it starts after 5.1 s, or 34.1 s in "Level1_Intern", and each step is
	/// skipped once the level has started.
	/// </summary>
	IEnumerator showIntroduction()
	{
		if (SceneManager.GetActiveScene().name.Equals ("MainMenu")) {
			yield return new WaitForSeconds (1.1f);
			introductionText.SetActive (true);
			yield return new WaitForSeconds (2.1f);
			introductionImage1.SetActive (true);
			yield return new WaitForSeconds (0.5f);
			introductionImage2.SetActive (true);
			yield return new WaitForSeconds (0.5f);
			introductionImage3.SetActive (true);
		} else {
			if (SceneManager.GetActiveScene().name.Equals ("Level1_Intern")) {
				yield return new WaitForSeconds (29);
			}
		
			//Intern
			yield return new WaitForSeconds (5.1f);

			// The check is repeated before every step because the level can start during any wait.
			// A null GameManager.instance also skips the step.
			if (GameManager.instance != null && GameManager.instance.isLevelStarted == false)
				introductionText.SetActive (true);
			yield return new WaitForSeconds (2.1f);

			if (GameManager.instance != null && GameManager.instance.isLevelStarted == false)
				introductionImage1.SetActive (true);
			yield return new WaitForSeconds (0.5f);
			if (GameManager.instance != null && GameManager.instance.isLevelStarted == false)
				introductionImage2.SetActive (true);
			yield return new WaitForSeconds (0.5f);
			if (GameManager.instance != null && GameManager.instance.isLevelStarted == false)
				introductionImage3.SetActive (true);
		}
	}
}
