/*
 * Builds level 1 scenes, starts them and advances the engine host's clock in fixed steps. It then
 * checks bug spawning by difficulty, the time-up win with its saved score, a bug's loss or
 * tentacle stun, the joystick-led city health and the info board. Intern assembles the office that
 * three tests share, while the other two build their own scene inside Level; every test ends by
 * requiring EngineHost.Errors to be empty.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Level1Tests : LevelTest
{
	// The intern's office: the hologram, four bug spawn points at the given distances from it, the bug prefab and the bug ending.
	void Intern(params float[] spawnDistances)
	{
		Level("Level1_Intern", () =>
		{
			Obj("HologramDevice");
			// Spawn points lie on the x axis, so each distance is measured from the hologram at
			// the origin.
			foreach (float x in spawnDistances) Obj("BugSpawnPoint", "BugSpawnPoint", null, new Vector3(x, 0f, 0f));
			GameObject bug = Obj("Bug", "Bug");
			Add<BoxCollider>(bug);
			Add<AudioSource>(bug);
			Add<BugController>(bug, b => b.hitSound = Clip());
			EngineHost.RegisterResource("Prefabs/Bug", bug);
			// Starts inactive; the loss test checks that the bug ending's first child gets
			// switched on.
			Obj("Bug", null, Obj("EndGameBug")).SetActive(false);
			Add<Canvas>(Obj("RedCanvas"));
			Prefab("Delivery", g => Add<DeliveryController>(Obj("Drone", null, g)));
			Prefab("Bugs");
		});
	}

	[Theory]
	[InlineData(0, 4)]
	[InlineData(1, 6)]
	public void BugsSpawnOnTheTimetableMoreOnHard(int difficulty, int bugs)
	{
		// The InlineData pairs difficulty 0 with four bugs and 1 with six; it is set before the
		// level starts.
		PlayerPrefs.SetInt("DifficultySetting", difficulty);
		Intern(12f, 13f, 14f, 15f);
		StartLevel();
		// Nothing has spawned by 16.5 s; by 37.5 s the timetable has spawned the full count and
		// the level is still running.
		EngineHost.Run(16.5f, 0.1f);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Bug"));
		EngineHost.Run(21f, 0.1f);
		Assert.Equal(bugs, GameObject.FindGameObjectsWithTag("Bug").Length);
		Assert.False(gm.isGameEnded);
		Assert.Empty(EngineHost.Errors);
	}

	[Theory]
	[InlineData(100f, true)]
	[InlineData(62f, false)] // the first bug reaches the hologram at 262 s
	public void TheLevelIsWonWhenItsTimeIsUpAndShowsItsSavedScoreUnlessLostBefore(float spawnDistance, bool won)
	{
		Intern(spawnDistance, spawnDistance + 1f, spawnDistance + 2f, spawnDistance + 3f);
		StartLevel();
		// 269.5 s is still short of time up, yet the 62-unit run has already ended.
		EngineHost.Run(269.5f, 0.1f);
		Assert.False(gm.isTimeUp);
		Assert.Equal(!won, gm.isGameEnded);
		// At 271 s a won run has time up, the score screen on and 500 stored as the level's high
		// score; a lost run leaves 0.
		EngineHost.Run(1.5f, 0.1f);
		Assert.Equal(won, gm.isTimeUp);
		Assert.Equal(won, gm.scoreScreen.activeSelf);
		Assert.Equal(won ? 500f : 0f, PlayerPrefs.GetFloat("Level1HighScore", 0));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void BugReachingTheHologramLosesTheLevelUnlessStunnedByATentacleHitWhichScores()
	{
		// The first spawn point is only 1.6 units from the hologram, so its bug reaches it long
		// before the others could.
		Intern(1.6f, 12f, 13f, 14f);
		GameObject tentacle = Obj("TentacleEnd", "Tentacle");
		StartLevel();
		EngineHost.Run(17.2f, 0.1f);
		GameObject bug = GameObject.FindGameObjectWithTag("Bug");
		// A contact with vector (0, 0, 1) does not score, while one with (0, 0, 3) raises
		// scoreFactor2 to 3 and stuns the bug.
		EngineHost.Contact(bug, tentacle, new Vector3(0f, 0f, 1f));
		Assert.Equal(0f, gm.scoreFactor2);
		EngineHost.Contact(bug, tentacle, new Vector3(0f, 0f, 3f));
		Assert.Equal(3f, gm.scoreFactor2);
		// 3.5 s later the stunned bug is alive within 1 unit of the hologram; one second more and
		// it is gone, ending the level with endId 1.
		EngineHost.Run(3.5f, 0.1f);
		Assert.True(bug && Vector3.Distance(bug.transform.position, Vector3.zero) < 1f && !gm.isGameEnded);
		EngineHost.Run(1f, 0.1f);
		Assert.True(!bug && gm.isGameEnded && gm.endId == 1);
		Assert.True(GameObject.Find("EndGameBug").transform.GetChild(0).gameObject.activeSelf);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void JoystickLeadsTheRedLightCityHealsUnderItFadesAwayPanelShowsItAndZeroLoses()
	{
		CityController city = null;
		Slider bar = null;
		RawImage dial = null;
		Level("Level1_Intern", () =>
		{
			// The light is 3 units above the joystick and the city sits at the same radius turned
			// -18 degrees about z, near (0.93, 2.85, 0), so the light starts off the city.
			GameObject light = Obj("RedLight", null, Obj("Joystick"), new Vector3(0f, 3f, 0f));
			Add<JoystickController>(light.transform.parent.gameObject);
			city = Add<CityController>(Obj("City", null, null, Quaternion.Euler(0f, 0f, -18f) * new Vector3(0f, 3f, 0f)), c => c.redLight = light);
			GameObject panel = Obj("CityPanel");
			Add<RawImage>(Obj("Background", null, panel));
			Obj("Bar", null, panel);
			dial = Add<RawImage>(Obj("Dial", null, panel));
			bar = Add<Slider>(Obj("Slider"));
			Add<CityPanelController>(panel, p =>
			{
				p.City = city.gameObject;
				(p.happy, p.medium, p.sad, p.healthBar, p.Fill) = (new Texture(), new Texture(), new Texture(), bar, Add<Image>(Obj("Fill")));
			});
		});
		var panelController = GameObject.Find("CityPanel").GetComponent<CityPanelController>();
		StartLevel();
		EngineHost.Run(2f, 0.1f);
		// Off the light the city loses 0.031 per step: 20 steps of 0.1 s leave 99.38, the slider
		// shows 0.9938 and the dial stays happy.
		Assert.Equal(100f - 20 * 0.031f, city.heath, 3);
		Assert.Equal(city.heath / 100f, bar.value, 5);
		Assert.Same(panelController.happy, dial.texture);

		// Holding Horizontal for a second leads the light onto the city, which heals to 100;
		// released, health falls again.
		EngineHost.SetAxis("Horizontal", 1f);
		EngineHost.Run(1f, 0.1f);
		Assert.Equal(100f, city.heath);
		EngineHost.SetAxis("Horizontal", 0f);
		EngineHost.Run(2f, 0.1f);
		Assert.True(city.heath < 100f);

		// At 0.5 health the dial turns sad and Said(2) holds with the level running; five seconds
		// later health and bar are 0 and the level ends with endId 2.
		city.heath = 0.5f;
		EngineHost.Run(1f, 0.1f);
		Assert.Same(panelController.sad, dial.texture);
		Assert.True(Said(2) && !gm.isGameEnded);
		EngineHost.Run(5f, 0.1f);
		Assert.True(city.heath == 0f && bar.value == 0f && gm.isGameEnded && gm.endId == 2);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void InfoBoardShowsTheIntroductionThenTheLevelsPanelsOnceStarted()
	{
		InfoBoardController board = null;
		Level("Level1_Intern", () =>
		{
			// Introduction parts get an Animator because the test reads their Hide parameter.
			GameObject Part(string name) { GameObject go = Obj(name); Add<Animator>(go); return go; }
			board = Add<InfoBoardController>(Obj("InfoBoard"), b =>
			{
				(b.mainBackground, b.introductionText, b.introductionImage1, b.introductionImage2, b.introductionImage3) =
					(Part("Background"), Part("Text"), Part("Image1"), Part("Image2"), Part("Image3"));
				(b.leftPanelInfo, b.middlePanelInfo, b.rightPanelInfo, b.additionalPanel1, b.additionalPanel2) =
					(Obj("Left"), Obj("Middle"), Obj("Right"), Obj("Extra1"), Obj("Extra2"));
			});
		});
		// No StartLevel yet: at 34 s neither introduction nor panels show; by 40 s the text and
		// third image are up.
		EngineHost.Run(34f, 0.1f);
		Assert.False(board.introductionText.activeSelf || board.leftPanelInfo.activeSelf);
		EngineHost.Run(6f, 0.1f);
		Assert.True(board.introductionText.activeSelf && board.introductionImage3.activeSelf);

		StartLevel();
		// One step after the start the text's animator has Hide set; within five seconds the third
		// image's has too and all five panels are active.
		EngineHost.Step();
		Assert.True(board.introductionText.GetComponent<Animator>().GetBool("Hide"));
		EngineHost.Run(5f, 0.1f);
		Assert.True(board.introductionImage3.GetComponent<Animator>().GetBool("Hide"));
		foreach (GameObject panel in new[] { board.leftPanelInfo, board.middlePanelInfo, board.rightPanelInfo, board.additionalPanel1, board.additionalPanel2 })
			Assert.True(panel.activeSelf);
		Assert.Empty(EngineHost.Errors);
	}
}
