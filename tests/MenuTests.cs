/*
 * Builds the main menu scene with its camera, panels, projector, displayer, radio and five
 * animated buttons, and registers the delivery and item prefabs. The tests call the controller's
 * public methods and read Animator bools, the camera position, lights, volumes and the active
 * scene. Delivery timing is checked by counting objects under each item's tag. The level selection
 * button and the radio are also tested alone, using PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The main menu's buttons, its deliveries, the credits, the level selection info and the radio.
public class MenuTests : HostTest
{
	/// <summary>
	/// Each item is registered as a prefab named and tagged with this string, so delivered items
	/// can be counted by tag.
	/// </summary>
	static readonly string[] items = { "PistolWithLaser", "Hammer", "LaserBeamPistol", "Sprayer" };

	/// <summary>
	/// Every song is a 30 s clip, so songs do not end during the menu tests.
	/// </summary>
	internal static RadioController Radio(string name = "Radio")
	{
		GameObject r = Obj(name);
		Add<AudioSource>(r);
		return Add<RadioController>(r, c =>
		{
			c.staticSound = Clip();
			c.song1 = c.song2 = c.song3 = c.song4 = c.song5 = c.song6 = c.song7 = c.song8 = c.song9 = c.song10 = c.song11 = c.song12 = c.forestChill = Clip(30f);
		});
	}

	/// <summary>
	/// Animated objects get an Animator so B can read its bools.
	/// </summary>
	static GameObject Anim(string name, GameObject parent = null)
	{
		GameObject g = Obj(name, parent: parent);
		Add<Animator>(g);
		return g;
	}

	static bool B(GameObject g, string name) => g.GetComponent<Animator>().GetBool(name);
	static string Label(GameObject button) => button.GetComponentInChildren<Text>().text;

	// The MainMenu scene as its controller looks it up; items come by delivery (each item prefab tagged with its name).
	static MainMenuController Menu()
	{
		GameObject delivery = Obj("Delivery");
		// Deliveries drop at this point, where the delivered hammer is later found.
		Add<DeliveryController>(Obj("DeliveryOrigin", "DeliveryOrigin", delivery), d => d.dropPoint = new Vector3(-9.13f, 2.88f, -6.47f));
		EngineHost.RegisterResource("Prefabs/Delivery", delivery);
		foreach (string item in items) EngineHost.RegisterResource("Prefabs/" + item, Obj(item, item));
		MainMenuController menu = null;
		Load("MainMenu", () =>
		{
			GameObject cam = Obj("Main Camera", "MainCamera"), cover = Obj("CoverPanel"), projector = Obj("Projector"), displayer = Obj("Displayer");
			Add<Camera>(cam);
			Add<AudioSource>(cam, a => a.volume = 0.7f);
			Add<MainCameraController>(cam);
			Add<Image>(cover);
			Add<CoverPanel>(cover);
			Add<AudioSource>(projector);
			Add<ProjectorController>(projector, p => p.projectorStarting = p.projectorMid = p.projectorEnding = Clip());
			Add<AudioSource>(displayer, a => a.clip = Clip(60f));
			Add<DisplayerController>(displayer, d =>
			{
				d.slideSwitchSound = Clip();
				d.slideBackground = Obj("SlideBackground");
				d.slides = new[] { Obj("Slide1"), Obj("Slide2"), Obj("Slide3") };
				d.slideBackground.SetActive(false);
				foreach (GameObject s in d.slides) s.SetActive(false);
			});
			// The buttons are in this order, so index 1 is Level Selection, 2 is Options and 3 is
			// Credits.
			GameObject[] buttons = new[] { "Start Game", "Level Selection", "Options", "Credits", "Quit" }.Select(n =>
			{
				GameObject b = Anim(n);
				Add<Text>(Obj("Text", parent: b));
				Add<AudioSource>(b);
				Add<Button>(b, x => x.fadeSound = x.comeBackSound = x.BottomSound = Clip(0.1f));
				return b;
			}).ToArray();
			GameObject panel = Anim("MainPanel"), main = Obj("MainMenuController");
			Add<MainPanel>(panel);
			Obj("LevelImage");
			Add<AudioSource>(main, a => a.clip = Clip());
			menu = Add<MainMenuController>(main, m =>
			{
				m.optionsSwitchSound = Clip();
				m.mainPanel = panel;
				m.levelSelectionPanel = Anim("LevelSelectionPanel");
				m.OptionsPanelAudio = Anim("OptionsPanelAudio");
				m.OptionsPanelVideo = Anim("OptionsPanelVideo");
				m.OptionsPanelGameplay = Anim("OptionsPanelGameplay");
				m.levelSelectionInfo = Anim("LevelSelectionInfo");
				m.titlePanel = Anim("Title");
				m.buttons = buttons;
				// camera and mainCamera are the same object.
				m.camera = m.mainCamera = cam;
				m.mainLight = Add<Light>(Obj("MainLight"));
				m.projectorLight = Add<Light>(Obj("ProjectorLight"), l => l.enabled = false);
				m.radio = Radio().gameObject;
				m.Projector = projector;
				m.Displayer = displayer;
				m.projectorWheel1 = Add<ProjectorWheel>(Obj("Wheel1")).gameObject;
				m.projectorWheel2 = Add<ProjectorWheel>(Obj("Wheel2")).gameObject;
				m.coverPanel = cover;
			});
		});
		// These scenes are registered with empty builds, so loading a level id only switches the
		// active scene.
		foreach (string scene in new[] { "Level1_Intern", "Level3_Robbery", "Level7_Space" }) EngineHost.RegisterScene(scene, () => { });
		EngineHost.Step();
		return menu;
	}

	[Fact]
	public void LevelSelectionAndOptionsMoveCameraButtonsAndPanelsAndPressedAgainGoBack()
	{
		MainMenuController m = Menu();
		EngineHost.Step();
		Assert.False(m.coverPanel.activeSelf);
		Assert.Equal(1f, m.radio.GetComponent<AudioSource>().volume); // the menu tunes song 2 (song 10 was at 0.3)
		Assert.Equal(65f, Camera.main.fieldOfView);
		Vector3 home = m.camera.transform.position;

		// loadGame toggles level selection; after 3 s the camera has moved and the panels have
		// changed.
		m.loadGame();
		EngineHost.Run(3f);
		Assert.Equal("LoadGame", m.getCurrentState());
		Assert.True(Vector3.Distance(new Vector3(0.91f, 2f, -7.49f), m.camera.transform.position) < 0.05f);
		Assert.True(B(m.buttons[1], "isMovingBottom"));
		Assert.Equal("Back", Label(m.buttons[1]));
		// Every button other than Level Selection fades right.
		Assert.All(new[] { 0, 2, 3, 4 }, i => Assert.True(B(m.buttons[i], "isFadingRight")));
		Assert.True(B(m.mainPanel, "Options") && B(m.titlePanel, "isAway") && B(m.levelSelectionPanel, "isSlideIn") && B(m.levelSelectionInfo, "isSlideIn"));

		m.loadGame();
		EngineHost.Run(3f);
		Assert.Equal("Normal", m.getCurrentState());
		Assert.True(Vector3.Distance(home, m.camera.transform.position) < 0.05f);
		Assert.False(B(m.buttons[1], "isMovingBottom"));
		Assert.Equal("Level Selection", Label(m.buttons[1]));
		Assert.All(new[] { 0, 2, 3, 4 }, i => Assert.False(B(m.buttons[i], "isFadingRight")));
		Assert.False(B(m.mainPanel, "Options") || B(m.titlePanel, "isAway") || B(m.levelSelectionPanel, "isSlideIn") || B(m.levelSelectionInfo, "isSlideIn"));
		// After leaving level selection, LevelImage can no longer be found.
		Assert.Null(GameObject.Find("LevelImage"));

		m.options();
		EngineHost.Run(3f);
		Assert.Equal("Options", m.getCurrentState());
		Assert.True(Vector3.Distance(new Vector3(-2.37f, -0.06f, -7.69f), m.camera.transform.position) < 0.05f);
		Assert.True(B(m.OptionsPanelVideo, "isSlideIn") && B(m.buttons[2], "isMovingBottom"));
		// Changing the options type plays the switch sound and swaps which options panel slides
		// in.
		m.changeOptionsType("OptionsAudio");
		Assert.True(m.GetComponent<AudioSource>().isPlaying);
		Assert.False(B(m.OptionsPanelVideo, "isSlideIn"));
		Assert.True(B(m.OptionsPanelAudio, "isSlideIn"));
		m.changeOptionsType("OptionsGameplay");
		Assert.False(B(m.OptionsPanelAudio, "isSlideIn"));
		Assert.True(B(m.OptionsPanelGameplay, "isSlideIn"));
		m.options();
		EngineHost.Run(3f);
		Assert.Equal("Normal", m.getCurrentState());
		Assert.False(B(m.OptionsPanelGameplay, "isSlideIn") || B(m.mainPanel, "Options") || B(m.buttons[2], "isMovingBottom"));
		Assert.True(Vector3.Distance(home, m.camera.transform.position) < 0.05f);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void StartGameAndLevelIdsLoadTheirScenesOtherIdsNothingQuitAndLinkCallApplication()
	{
		// Id 0 goes through StartGame, and ids 2 and 11 leave MainMenu active.
		foreach (var (id, scene) in new[] { (0, "Level1_Intern"), (1, "Level1_Intern"), (3, "Level3_Robbery"), (6, "Level7_Space"), (2, "MainMenu"), (11, "MainMenu") })
		{
			// The host is reset so each pair starts from a fresh menu.
			EngineHost.Reset();
			MainMenuController m = Menu();
			if (id == 0) m.StartGame(); else m.loadLevel(id);
			EngineHost.Step();
			Assert.Equal(scene, SceneManager.GetActiveScene().name);
			// Only the last pair also checks quit and the link call.
			if (id != 11) continue;
			m.quit();
			m.indieGoGo();
			Assert.True(EngineHost.quitRequested);
			Assert.StartsWith("https://", EngineHost.openedURL);
		}
	}

	[Fact]
	public void DeliveriesBringTheirItemsToTheDeskAtTheirSecondsOnce()
	{
		Menu();
		int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;
		float at = 0f;
		int total = 0;
		// Deliveries are due at 5, 25, 55, 75, 95 and 115 s.
		foreach (var (second, item) in new[] { (5, "PistolWithLaser"), (25, "Hammer"), (55, "LaserBeamPistol"), (75, "Sprayer"), (95, "PistolWithLaser"), (115, "PistolWithLaser") })
		{
			// Runs to half a second before each delivery; at marks where the previous check window
			// ended (second + 1.5).
			EngineHost.Run(second - 0.5f - at, 0.1f);
			Assert.Equal(total, items.Sum(Count));
			int before = Count(item);
			EngineHost.Run(2f, 0.1f);
			at = second + 1.5f;
			// Each delivery adds exactly one item, of the expected tag.
			Assert.Equal(++total, items.Sum(Count));
			Assert.Equal(before + 1, Count(item));
		}
		Assert.Equal(new Vector3(-9.13f, 2.88f, -6.47f), GameObject.FindGameObjectWithTag("Hammer").transform.position);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void CreditsRunTheProjectorAndSlidesAndGoingBackRestoresLightsVolumesAndRadio()
	{
		MainMenuController m = Menu();
		AudioSource radio = m.radio.GetComponent<AudioSource>(), ambient = m.mainCamera.GetComponent<AudioSource>(), projector = m.Projector.GetComponent<AudioSource>();
		DisplayerController d = m.Displayer.GetComponent<DisplayerController>();
		m.credits();
		Assert.Equal("Credits", m.getCurrentState());
		Assert.True(B(m.buttons[3], "isMovingBottomAndMaximize") && B(m.mainPanel, "Credits"));
		// At 3.8 s the main light is off, the ambient volume and intensity are dimmed, the radio
		// is stopped and the projector is running.
		EngineHost.Run(3.8f, 0.05f);
		Assert.False(m.mainLight.enabled);
		Assert.Equal(0.005f, ambient.volume);
		Assert.Equal(0.01f, RenderSettings.ambientIntensity);
		Assert.False(radio.isPlaying);
		Assert.True(m.projectorLight.enabled && projector.isPlaying);
		// Slide 1 shows at 6 s and slide 2 at 10 s.
		EngineHost.Run(2.2f, 0.05f);
		Assert.True(d.slides[0].activeSelf && d.slideBackground.activeSelf);
		EngineHost.Run(4f, 0.05f);
		Assert.False(d.slides[0].activeSelf);
		Assert.True(d.slides[1].activeSelf);
		Assert.Null(GameObject.Find("Delivery(Clone)")); // none at 5 s during the credits
		Quaternion turned = m.projectorWheel1.transform.rotation;
		Assert.NotEqual(Quaternion.identity, turned);

		// Calling credits again returns to Normal within 1.5 s and restores lights, volumes and
		// the radio. The projector wheel keeps its turned rotation.
		m.credits();
		EngineHost.Run(1.5f, 0.05f);
		Assert.Equal("Normal", m.getCurrentState());
		Assert.False(B(m.buttons[3], "isMovingBottomAndMaximize") || B(m.mainPanel, "Credits"));
		Assert.False(d.slides[1].activeSelf || d.slideBackground.activeSelf || d.GetComponent<AudioSource>().isPlaying || projector.isPlaying);
		Assert.True(m.mainLight.enabled);
		Assert.False(m.projectorLight.enabled);
		Assert.Equal(0.7f, ambient.volume);
		Assert.Equal(1f, RenderSettings.ambientIntensity);
		Assert.True(radio.isPlaying);
		Assert.Equal(turned, m.projectorWheel1.transform.rotation);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void LevelButtonShowsNameBestScoreAndGradeFromPrefsAndExitClearsThem()
	{
		// The button named Level6 displays the values stored under these Level7 keys.
		PlayerPrefs.SetFloat("Level7HighScore", 1234f);
		PlayerPrefs.SetString("Level7PerformanceGrade", "A");
		GameObject image = Obj("LevelImage"), info = Obj("LevelInfo");
		RawImage raw = Add<RawImage>(image);
		Text[] texts = new[] { "Name", "Score", "Grade" }.Select(n => Add<Text>(Obj(n, parent: info))).ToArray();
		var texture = new Texture();
		LevelSelectionButton Level(string name) =>
			Add<LevelSelectionButton>(Obj(name), b => { b.levelImage = image; b.levelInfo = info; b.levelTexture = texture; });
		LevelSelectionButton six = Level("Level6"), one = Level("Level1");
		EngineHost.Step();
		// The image is hidden so that the pointer enter has to show it.
		image.SetActive(false);

		six.OnPointerEnter(new PointerEventData(null));
		Assert.True(image.activeSelf);
		Assert.Same(texture, raw.texture);
		Assert.Equal(new[] { "Level Name: Spaaaaace", "Best Score: 1234", "Performance Grade: A" }, texts.Select(t => t.text));
		six.OnPointerExit(new PointerEventData(null));
		// On exit the labels keep their prefixes with empty values.
		Assert.Equal(new[] { "Level Name: ", "Best Score: ", "Performance Grade: " }, texts.Select(t => t.text));
		one.OnPointerEnter(new PointerEventData(null));
		// Level1 has no stored values, so the score reads 0 and the grade is empty.
		Assert.Equal(new[] { "Level Name: The First Day", "Best Score: 0", "Performance Grade: " }, texts.Select(t => t.text));
	}

	[Fact]
	public void HardTentacleHitTunesStaticThenAnotherSongSoftOrOtherHitsDoNot()
	{
		Random.InitState(3); // the next song then is song 4, not song 3, whose loudness is song 10's
		// RadioVolume 0.5 halves song 10's 0.3 loudness to the 0.15 asserted.
		PlayerPrefs.SetFloat("RadioVolume", 0.5f);
		RadioController radio = Radio();
		AudioSource audio = radio.GetComponent<AudioSource>();
		GameObject tentacle = Obj("Tentacle", "Tentacle");
		EngineHost.Step();
		Assert.Equal(0.15f, audio.volume, 3); // song 10 at its own loudness times RadioVolume
		// A tentacle contact at 5 units/s and a stapler contact at 9 leave the volume unchanged.
		EngineHost.Contact(radio.gameObject, tentacle, new Vector3(0f, 0f, 5f));
		EngineHost.Contact(radio.gameObject, Obj("Stapler"), new Vector3(0f, 0f, 9f));
		EngineHost.Run(1.5f);
		Assert.Equal(0.15f, audio.volume, 3);
		// A tentacle contact at 7 units/s changes the song and its volume.
		EngineHost.Contact(radio.gameObject, tentacle, new Vector3(0f, 0f, 7f));
		EngineHost.Run(1.5f);
		Assert.True(audio.isPlaying);
		Assert.NotEqual(0.15f, audio.volume, 3);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void RadioStartsForestChillInTheRobberyLevel()
	{
		PlayerPrefs.SetFloat("RadioVolume", 0.5f);
		RadioController radio = null;
		Load("Level3_Robbery", () => radio = Radio("RadioModel"));
		EngineHost.Step();
		// With RadioVolume 0.5 the volume is 0.3; by the same product as song 10's, forest chill's
		// own loudness is 0.6.
		Assert.Equal(0.3f, radio.GetComponent<AudioSource>().volume, 3);
	}
}
