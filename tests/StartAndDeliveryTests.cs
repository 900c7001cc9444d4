/*
 * Runs Level1_Intern's timetable and its parts: the AI helper's voice lines and subtitles, the
 * delivery drone that brings the bugs, the trash that returns items as deliveries, and the covered
 * start button. The delivery prefab is registered as a resource whose drone carries the
 * DeliveryOrigin tag. Delivery therefore finds it by tag and returns null once it has gone. Level1
 * registers the prefabs before loading the scene and keeps the scene's AIHelper in a field for the
 * tests.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartAndDeliveryTests : HostTest
{
	/// <summary>
	/// Drop point handed to the drone; the bugs are expected to land exactly there.
	/// </summary>
	static readonly Vector3 drop = new Vector3(-9.13f, 3.88f, -5.47f);
	AIHelper ai;

	static GameObject Delivery() => GameObject.FindGameObjectWithTag("DeliveryOrigin");

	static void DeliveryPrefab()
	{
		var delivery = Obj("Delivery");
		Add<DeliveryController>(Obj("Drone", "DeliveryOrigin", delivery), d => d.dropPoint = drop);
		EngineHost.RegisterResource("Prefabs/Delivery", delivery);
	}

	// Level 1 as GameManager looks it up: the AI's voice, four bug spawn points and the prefabs it loads.
	void Level1(System.Action extra = null)
	{
		DeliveryPrefab();
		EngineHost.RegisterResource("Prefabs/Bug", Obj("Bug"));
		EngineHost.RegisterResource("Prefabs/Bugs", Obj("Bugs"));
		Load("Level1_Intern", () =>
		{
			Add<GameManager>(Obj("GameManager"));
			var go = Obj("AIHelper", "AIHelper");
			// The voice source starts at 0.4, so a saved AI volume v plays at 0.4 × v: 0.5 gives
			// 0.2, and 2 gives 0.8.
			Add<AudioSource>(go, a => a.volume = 0.4f);
			ai = Add<AIHelper>(go, a => { a.voiceLines = new AudioClip[10]; a.subtitles = new string[10]; a.subtitleText = Add<Text>(Obj("Subtitle")); });
			for (int i = 0; i < 10; i++) { ai.voiceLines[i] = Clip(2); ai.subtitles[i] = "line " + i; }
			// Four spawn points tagged BugSpawnPoint.
			for (int i = 0; i < 4; i++) Obj("BugSpawn" + i, "BugSpawnPoint");
			// extra adds a test's own objects inside the same scene build.
			extra?.Invoke();
		});
		EngineHost.Step();
	}

	[Fact]
	public void TimetableVoiceLinePlaysAtItsVolumeTimesTheSavedOneWithItsSubtitleWhileItLasts()
	{
		PlayerPrefs.SetFloat("AIVolume", 0.5f);
		Level1();
		GameManager.instance.startLevel();
		EngineHost.Run(53.5f, 0.1f); // level time 50: line 3
		var voice = ai.GetComponent<AudioSource>();
		Assert.True(voice.isPlaying);
		Assert.Same(ai.voiceLines[3], voice.clip);
		Assert.Equal(0.2f, voice.volume, 4);
		PlayerPrefs.SetFloat("AIVolume", 2f); // the slider at its top
		ai.setVolume();
		Assert.Equal(0.8f, voice.volume, 4);
		Assert.True(ai.subtitleText.enabled);
		Assert.Equal("line 3", ai.subtitleText.text);

		// Two seconds later the line has ended and its subtitle is hidden.
		EngineHost.Run(2f, 0.1f);
		Assert.False(ai.subtitleText.enabled);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void SubtitleStaysHiddenWhenOffAndOptionsApplyToTheLinePlaying()
	{
		PlayerPrefs.SetInt("AISubtitles", 0);
		Level1();
		ai.playAudio(2);
		EngineHost.Step();
		var voice = ai.GetComponent<AudioSource>();
		Assert.True(voice.isPlaying);
		Assert.False(ai.subtitleText.enabled);

		// What the in-game options do after the subtitles toggle and the AI volume slider.
		PlayerPrefs.SetInt("AISubtitles", 1);
		ai.setSubtitles();
		PlayerPrefs.SetFloat("AIVolume", 0.5f);
		ai.setVolume();
		Assert.True(ai.subtitleText.enabled);
		Assert.Equal(0.2f, voice.volume, 4);

		// 1.5 s plus 0.6 s puts the check 2.1 s after the first playAudio, so silence then shows
		// the second call did not restart the line.
		EngineHost.Run(1.5f);
		ai.playAudio(2); // the same line still playing is not said again from its start
		EngineHost.Run(0.6f);
		Assert.False(voice.isPlaying);
	}

	[Fact]
	public void Level1DeliveryBringsTheBugsAndRemovesItself()
	{
		Level1();
		GameManager.instance.startLevel();
		EngineHost.Run(103.3f, 0.1f); // level time 100: the delivery comes
		Assert.NotNull(Delivery());
		Assert.Null(GameObject.Find("Bugs(Clone)"));

		// 1.5 s later the bugs sit at the drop point, and both the drone and the delivery clone
		// are gone.
		EngineHost.Run(1.5f, 0.1f);
		Assert.True(GameObject.Find("Bugs(Clone)").transform.position == drop);
		Assert.Null(Delivery());
		Assert.Null(GameObject.Find("Delivery(Clone)"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TrashedUnknownItemComesBackAsADeliveryOfNothing()
	{
		DeliveryPrefab();
		var trash = Obj("Trash");
		Add<ItemDestroy>(trash);
		var junk = Obj("Stapler", "Grabbable");
		EngineHost.Step();
		// A touching Grabbable that is no known item is destroyed and a delivery is sent in its
		// place, which leaves within 1.5 s.
		EngineHost.ContactStay(trash, junk);
		EngineHost.Run(0.2f, 0.1f);
		Assert.Null(GameObject.Find("Stapler"));
		Assert.NotNull(Delivery());

		EngineHost.Run(1.5f, 0.1f);
		Assert.Null(Delivery());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TentacleHitStartsTheLevelOnlyWithTheCoverOpenThenTheCoverShuts()
	{
		GameObject cover = null, button = null;
		Level1(() =>
		{
			cover = Obj("Cover");
			Add<Rigidbody>(cover, r => r.useGravity = false);
			Add<BoxCollider>(cover);
			Add<ButtonCover>(cover);
			button = Obj("StartButton");
			Add<AudioSource>(button);
			Add<StartButton>(button, b => { b.cover = cover; b.pressed = Clip(1); });
		});
		var tentacle = Obj("TentacleEnd", "Tentacle");
		var hit = new Vector3(0, 0, 3);
		// With the cover shut, a tentacle hit at (0, 0, 3) does not start the level even after 3.1
		// s.
		EngineHost.Contact(button, tentacle, hit);
		EngineHost.Run(3.1f, 0.1f);
		Assert.False(GameManager.instance.isLevelStarting || GameManager.instance.isLevelStarted);

		cover.transform.rotation = Quaternion.Euler(-60f, 0f, 0f); // the tentacle lifts the lid
		EngineHost.Step();
		EngineHost.Contact(button, tentacle, hit);
		EngineHost.Run(3.1f, 0.1f);
		// Once the level starts, the cover is shut again and made inert: identity rotation,
		// collider off, kinematic body.
		Assert.True(GameManager.instance.isLevelStarted);
		Assert.True(cover.transform.rotation == Quaternion.identity);
		Assert.False(cover.GetComponent<Collider>().enabled);
		Assert.True(cover.GetComponent<Rigidbody>().isKinematic);
		Assert.Empty(EngineHost.Errors);
	}
}
