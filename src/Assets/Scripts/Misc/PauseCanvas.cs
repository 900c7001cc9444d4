/*
 * Drives the pause menu. Update shows children 0 and 2 only while GameManager reports the level
 * paused, and clears the options state and confirmation dialog once it is not. Restart and exit
 * share one confirmation dialog: each request method records which action is pending and sets the
 * dialog text, and confirmedAction runs that action. options toggles the options panel and slides
 * the pause panel and the options panel with matching animator flags.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PauseCanvas : MonoBehaviour {

	public GameObject optionsPanel;

	private Animator animatorPausePanel;
	private Animator animatorOptions;
	private bool isOptionPanelOpen = false;

	public GameObject confirmationCanvas;
	private Text confirmationText;
	private string confirmationStatus = string.Empty;

	// Use this for initialization
	void Start () {
		// Child 2 holds the pause panel and child 1 the options panel, so the hierarchy order must
		// match these indices.
		animatorPausePanel = gameObject.transform.GetChild(2).transform.gameObject.GetComponentInChildren<Animator>();
		animatorOptions = gameObject.transform.GetChild(1).transform.gameObject.GetComponentInChildren<Animator>();
		confirmationText = confirmationCanvas.transform.GetChild(1).GetChild(0).GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		gameObject.transform.GetChild(0).transform.gameObject.SetActive(GameManager.instance.isLevelPaused);
		gameObject.transform.GetChild(2).transform.gameObject.SetActive(GameManager.instance.isLevelPaused);

		if (!GameManager.instance.isLevelPaused) {
			isOptionPanelOpen = false;
			confirmationCanvas.SetActive(GameManager.instance.isLevelPaused);
		}

	}
	public void restartGameConfirmation() {
		confirmationStatus = "restart";
		confirmationCanvas.SetActive(true);
		confirmationText.text = "Are you sure you want to restart the level? All progress will be lost.";
	}

	private void restartGame() {
		GameManager.instance.restartLevel();
	}

	public void endGameConfirmation() {
		confirmationStatus = "endGame";
		confirmationCanvas.SetActive(true);
		confirmationText.text = "If you exit the game you will have to restart this level from start. Are you sure?";
	}

	private void endGame() {
		GameManager.instance.exitToMainMenu();
	}

	/// <summary>
	/// An empty or unknown status does nothing. Hiding the dialog does not clear the status, so it
	/// keeps the last requested action.
	/// </summary>
	public void confirmedAction() {
		if (confirmationStatus.Equals("restart")) {
			restartGame();
		} else if (confirmationStatus.Equals("endGame")) {
			endGame();
		}
	}

	public void hideConfirmation() {
		confirmationCanvas.SetActive(false);
	}

	public void options() {
		isOptionPanelOpen = !isOptionPanelOpen;
		animatorPausePanel.SetBool("isSlideRight", isOptionPanelOpen);
		optionsPanel.GetComponent<OptionsInGameController>().setOptionsActive(isOptionPanelOpen);
		animatorOptions.SetBool("isSlideLeft", isOptionPanelOpen);
	}

	public void resumeGame() {
		GameManager.instance.pauseGame();
	}
}
