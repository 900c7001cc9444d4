using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ScoreScreenTests : HostTest
{
	/// <summary>
	/// Holds Space for exactly one step and lets go on the next, so each call is a single separate
	/// press.
	/// </summary>
	static void Press()
	{
		EngineHost.SetKey(KeyCode.Space, true);
		EngineHost.Step();
		EngineHost.SetKey(KeyCode.Space, false);
		EngineHost.Step();
	}

	// The AI helper and the game manager with its score screen.
	static void Manager()
	{
		var ai = Obj("AIHelper", "AIHelper");
		Add<AudioSource>(ai);
		Add<AIHelper>(ai, a => { a.voiceLines = new AudioClip[8]; a.subtitles = new string[8]; a.subtitleText = Add<Text>(Obj("Subtitles")); });
		Add<GameManager>(Obj("GameManager"), g => g.scoreScreen = ScoreScreen());
	}

	// Level7_Space: the manager, the clock, the last planet part with its hologram and the tool screen.
	static void BuildSpace()
	{
		Manager();
		var clock = Obj("SpaceClock");
		Add<Text>(clock);
		Add<SpaceClock>(clock);
		var part = Obj("PlanetPart5");
		Add<MeshRenderer>(part);
		Add<Rigidbody>(part, r => r.useGravity = false);
		Add<BoxCollider>(part);
		Add<PlannetPartController>(part);
		Add<MeshRenderer>(Obj("PlanetPart5Hologram"));
		var tool = Obj("ToolScreenPanel");
		Add<RawImage>(Obj("ToolImage", parent: tool));
		Add<ToolScreenController>(tool);
	}

	[Fact]
	public void WinningSpaceLevelShowsScoreScreenThatSavesScoreAndGoesToMainMenu()
	{
		// An empty MainMenu scene gives the last key press a scene to load, so the test can check
		// the active scene's name.
		EngineHost.RegisterScene("MainMenu", () => { });
		Load("Level7_Space", BuildSpace);
		EngineHost.Run(19, 0.1f); // the level under way, past its opening timetable (its props are not built)
		// Set by hand, since this level builds no start button.
		GameManager.instance.isLevelStarted = true;
		var part = GameObject.Find("PlanetPart5").GetComponent<PlannetPartController>();
		part.additionalReleaseOptions(); // the tentacle lets the part go at its hologram
		for (int i = 0; i < 3; i++) part.increaseHitCount(); // three hammer hits: the planet is rebuilt, 19 s left
		EngineHost.Run(19.5f, 0.1f);
		Assert.True(GameManager.instance.isTimeUp);
		Assert.True(GameObject.Find("ScoreScreen").activeSelf);
		EngineHost.Step();
		// The default of 0 makes a score that was never saved fail the check.
		Assert.True(PlayerPrefs.GetFloat("Level7HighScore", 0) > 500000);

		EngineHost.Run(1.1f); // the screen's animation, then a key skips each count
		Press();
		Press();
		// Lets the grade appear before the third press, which leaves for the main menu.
		EngineHost.Run(2.1f);
		Assert.Equal("Excellent", PlayerPrefs.GetString("Level7PerformanceGrade", ""));
		Press();
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AKeyAfterTheShootingGallerysScoreGoesBackToTheMainMenu()
	{
		EngineHost.RegisterScene("MainMenu", () => { });
		Load("Level12_ShootingGallery", Manager);
		EngineHost.Step();
		GameManager.instance.endLevel(true, 1); // as the timetable does at 230 s
		EngineHost.Run(1.1f);
		Press();
		Press();
		EngineHost.Run(2.1f);
		Press();
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void InhabitantIsPulledTowardItsPlanetAndTurnedUpright()
	{
		var planet = Add<PlanetController>(Obj("Planet"), null);
		Add<Rigidbody>(planet.gameObject, r => r.isKinematic = true);
		// With the planet at the origin and the inhabitant at x = 3, upright means its up axis
		// points along +x, away from the planet.
		var man = Obj("Inhabitant", position: new Vector3(3, 0, 0));
		Add<Rigidbody>(man, r => r.useGravity = false);
		Add<PlanetInhabitantController>(man, p => p.planetController = planet);
		EngineHost.Run(0.5f);
		Assert.True(man.transform.position.x < 3f);
		Assert.True(Vector3.Distance(man.transform.up, Vector3.right) < 0.01f);
		Assert.Empty(EngineHost.Errors);
	}
}
