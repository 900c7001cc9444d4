/*
 * Builds a small Level1_Intern scene and drives its pause canvas with Escape and the canvas's
 * buttons, then runs the loading screen through its timed progress to a key press. Level gives the
 * canvas its children in a fixed order: backdrop, options panel, pause panel. Shown indexes into
 * that order. The confirmation canvas's second child holds the question text. Each Step advances
 * the engine host one frame, so checks after a scene load or a panel change follow at least one
 * Step.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Pausing a level (GameManager on Escape, PauseCanvas) and the loading screen.
public class PauseLoadingTests : HostTest
{
	// A level as the pause canvas and the in-game options look it up: GameManager, AI helper, RadioModel, and the
	// pause canvas (0 backdrop, 1 options panel, 2 pause panel) with its confirmation canvas (1/0: the question).
	internal static PauseCanvas Level()
	{
		// MainMenu is registered empty so the exit confirmation has a scene to load.
		EngineHost.RegisterScene("MainMenu", () => { });
		PauseCanvas canvas = null;
		Load("Level1_Intern", () =>
		{
			GameObject ai = Obj("AIHelper", "AIHelper"), canvasObj = Obj("PauseCanvas"), confirmation = Obj("ConfirmationCanvas");
			Add<AudioSource>(ai);
			Add<AIHelper>(ai, h => { h.voiceLines = new[] { Clip() }; h.subtitles = new[] { "Hello" }; h.subtitleText = Add<Text>(Obj("Subtitle")); });
			Add<GameManager>(Obj("GameManager"));
			MenuTests.Radio("RadioModel");
			// Creation order fixes the child indexes: Backdrop 0, OptionsPanel 1, PausePanel 2.
			Obj("Backdrop", parent: canvasObj);
			GameObject options = Obj("OptionsPanel", parent: canvasObj), widgets = Obj("Widgets");
			// Both panels get an Animator because the tests read their slide flags from it.
			Add<Animator>(options);
			Add<Animator>(Obj("PausePanel", parent: canvasObj));
			Add<OptionsInGameController>(options, o =>
			{
				o.radioSlider = Add<Slider>(widgets);
				o.aiSlider = Add<Slider>(widgets);
				o.sfxSlider = Add<Slider>(widgets);
				o.scrollSlider = Add<Slider>(widgets);
				o.aiSubtitles = Add<Toggle>(widgets);
				o.fullscreenToggle = Add<Toggle>(widgets);
				o.cursorLock = Add<Toggle>(widgets);
				o.tentacleZControl = Add<Toggle>(widgets);
				o.keyboardDropdown = OptionsTests.Dropdown(widgets, 3);
			});
			// Title is created first, so the Box holding the Question is child 1, the path the
			// tests read the question from.
			Obj("Title", parent: confirmation);
			Add<Text>(Obj("Question", parent: Obj("Box", parent: confirmation)));
			canvas = Add<PauseCanvas>(canvasObj, c => { c.optionsPanel = options; c.confirmationCanvas = confirmation; });
		});
		// A step lets the components start before the canvas is returned.
		EngineHost.Step();
		return canvas;
	}

	static void Escape()
	{
		// The key is held for one frame and released for the next, so each call is a single press
		// and the next Escape starts from a released key.
		EngineHost.SetKey(KeyCode.Escape, true);
		EngineHost.Step();
		EngineHost.SetKey(KeyCode.Escape, false);
		EngineHost.Step();
	}

	static bool Shown(PauseCanvas c, int child) => c.transform.GetChild(child).gameObject.activeSelf;

	[Fact]
	public void EscapePausesAndShowsThePanelResumeRestartAndExitConfirmThenAct()
	{
		PauseCanvas c = Level();
		GameManager first = GameManager.instance;
		EngineHost.Step();
		Assert.False(Shown(c, 0) || Shown(c, 1) || Shown(c, 2) || c.confirmationCanvas.activeSelf);

		Escape();
		Assert.True(first.isLevelPaused);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Cursor.visible);
		Assert.True(Shown(c, 0) && Shown(c, 2));
		// Opening options sets the pause panel's isSlideRight and the options panel's isSlideLeft;
		// calling options again clears both.
		c.options();
		EngineHost.Step();
		Assert.True(Shown(c, 1));
		Assert.True(c.transform.GetChild(2).GetComponent<Animator>().GetBool("isSlideRight") && c.transform.GetChild(1).GetComponent<Animator>().GetBool("isSlideLeft"));
		c.options();
		Assert.False(c.transform.GetChild(2).GetComponent<Animator>().GetBool("isSlideRight") || c.transform.GetChild(1).GetComponent<Animator>().GetBool("isSlideLeft"));
		c.resumeGame();
		EngineHost.Step();
		Assert.False(first.isLevelPaused || Cursor.visible);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Shown(c, 0) || Shown(c, 1) || Shown(c, 2));

		Escape();
		// One question text is reused for both confirmations, reading restart here and exit later,
		// and confirmedAction acts on whichever was asked last.
		c.restartGameConfirmation();
		Assert.True(c.confirmationCanvas.activeSelf);
		Text question = c.confirmationCanvas.transform.GetChild(1).GetChild(0).GetComponent<Text>();
		Assert.Contains("restart", question.text);
		c.hideConfirmation();
		Assert.False(c.confirmationCanvas.activeSelf);
		c.restartGameConfirmation();
		c.confirmedAction();
		EngineHost.Step();
		// The reload destroys the first GameManager, which Unity's == reports as null, and time
		// runs again at scale 1.
		Assert.True(first == null);
		Assert.Equal("Level1_Intern", SceneManager.GetActiveScene().name);
		Assert.Equal(1f, Time.timeScale);

		// The old canvas went with the reloaded scene, so the new one is looked up by name.
		EngineHost.Step();
		c = GameObject.Find("PauseCanvas").GetComponent<PauseCanvas>();
		Escape();
		c.endGameConfirmation();
		Assert.Contains("exit", c.confirmationCanvas.transform.GetChild(1).GetChild(0).GetComponent<Text>().text);
		c.confirmedAction();
		EngineHost.Step();
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void LoadingScreenLoadsBuildIndex3ShowsProgressAndEntersOnAKeyOnceLoaded()
	{
		foreach (string scene in new[] { "MainMenu", "Level2_ShakerLaser", "Level3_Robbery" }) EngineHost.RegisterScene(scene, () => { });
		// Only Level1_Intern builds a Desk, so finding it shows which scene the loading screen
		// opened.
		EngineHost.RegisterScene("Level1_Intern", () => Obj("Desk"));
		Slider bar = null;
		GameObject done = null, image = null;
		Load("LoadingScreen", () =>
		{
			image = Obj("LoadingImage");
			Add<Image>(image);
			Add<CanvasRenderer>(image);
			Add<LoadingImage>(image);
			done = Obj("LoadingDone");
			done.SetActive(false);
			bar = Add<Slider>(Obj("ProgressBar"));
			Add<LoadingScreenController>(Obj("LoadingScreen"), l => { l.progressBar = bar; l.loadingDoneText = done; });
		});
		// Two steps let the loading image fade in fully.
		EngineHost.Step();
		EngineHost.Step();
		Assert.Equal(1f, image.GetComponent<CanvasRenderer>().GetAlpha()); // faded in
		Assert.Equal(255f, image.GetComponent<Image>().color.a);
		// At 0.6 s the bar is part way and the done text still hidden; by 1.1 s the bar is full
		// and the text shown, yet the scene changes only after a key.
		EngineHost.Run(0.6f);
		Assert.InRange(bar.value, 0.1f, 0.89f);
		Assert.False(done.activeSelf);
		EngineHost.Run(0.5f);
		Assert.Equal(1f, bar.value);
		Assert.True(done.activeSelf);
		Assert.Equal("LoadingScreen", SceneManager.GetActiveScene().name);
		// Two steps after Space goes down, Level1_Intern is the active scene.
		EngineHost.SetKey(KeyCode.Space, true);
		EngineHost.Step();
		EngineHost.Step();
		Assert.Equal("Level1_Intern", SceneManager.GetActiveScene().name);
		Assert.NotNull(GameObject.Find("Desk"));
		Assert.Empty(EngineHost.Errors);
	}
}
