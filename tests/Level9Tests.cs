using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Level 9 (flat earth): at 40 s the timetable launches a space shuttle, which the left panel times; the shuttle deploys
// its satellite at 1.1 and falls back, unless a meteor destroys it first.
public class Level9Tests : LevelTest
{
	Text panelText;

	void FlatEarth()
	{
		Manager();
		Add<BoxCollider>(Obj("Planet", "Planet"));
		// The six plane spawns are tagged "SpawnPoint" and the three shuttle spawns
		// "BugSpawnPoint", all at y 0.3.
		for (int i = 0; i < 6; i++) Obj("PlaneSpawn" + i, "SpawnPoint", null, new Vector3(i, 0f, 3f));
		for (int i = 0; i < 3; i++) Obj("ShuttleSpawn" + i, "BugSpawnPoint", null, new Vector3(i - 1f, 0.3f, 0f));
		Prefab("Plane");
		Prefab("SpaceShuttle", s =>
		{
			Add<BoxCollider>(s);
			// The shuttle is weightless with a mass of 250.
			Add<Rigidbody>(s, r => { r.useGravity = false; r.mass = 250f; });
			Add<AudioSource>(s, a => a.clip = Clip(5f));
			GameObject satellite = Obj("Satellite", null, s), light = Obj("PulseLight", null, s);
			// The satellite starts inactive and is switched on when deployed.
			satellite.SetActive(false);
			Add<BoxCollider>(satellite);
			Add<AudioSource>(satellite, a => a.clip = Clip(3f));
			Add<SatelliteController>(satellite);
			Add<Light>(light, l => l.enabled = false);
			Add<SatelliteLight>(light);
			Add<SpaceShuttleController>(s, c =>
			{
				c.launchFadeOut = Clip(); c.satellite = satellite; c.pulseLight = light;
				c.fireShuttle = Add<ParticleSystem>(Obj("Fire", null, s));
			});
		});
		// The panel starts at "Standing by", which Launch checks just before 40 s.
		panelText = Add<Text>(Obj("Text", null, Obj("LeftPanel")), t => t.text = "Standing by");
		Add<PanelSatelite>(GameObject.Find("LeftPanel"));
	}

	/// <summary>
	/// Checks that nothing has launched at 39.8 s, then runs 0.5 s more and returns the shuttle
	/// clone.
	/// </summary>
	GameObject Launch()
	{
		Load("Level9_FlatEarth", FlatEarth);
		StartLevel();
		EngineHost.Run(39.8f, 0.1f);
		Assert.Null(GameObject.Find("SpaceShuttle(Clone)"));
		Assert.Equal("Standing by", panelText.text);
		EngineHost.Run(0.5f, 0.1f);
		return GameObject.Find("SpaceShuttle(Clone)");
	}

	[Fact]
	public void TheTimetablesShuttleClimbsTimedByThePanelDeploysItsSatelliteAt1Point1AndFallsBack()
	{
		GameObject shuttle = Launch();
		GameObject satellite = shuttle.GetComponent<SpaceShuttleController>().satellite;
		Assert.Equal("Launching! 0:00", panelText.text);
		float launched = Time.time, top = 0f, y = 0f;
		// Steps until the shuttle is destroyed or 60 s pass. The satellite must be active exactly
		// from the frame the shuttle first reaches 1.1.
		while (shuttle != null && Time.time < 60f)
		{
			y = shuttle.transform.position.y;
			top = System.Math.Max(top, y);
			Assert.Equal(top >= 1.1f, satellite.activeSelf);
			EngineHost.Step();
		}
		Assert.InRange(top, 1.1f, 1.2f);
		Assert.InRange(y, 0.1f, 0.5f);
		// The satellite survives the shuttle, detached from it and playing its sound.
		Assert.True(satellite != null && satellite.activeSelf && satellite.transform.parent == null);
		Assert.True(satellite.GetComponent<AudioSource>().isPlaying);
		// Runs until 3.2 s after launch, when the panel timer reads 0:03.
		EngineHost.Run(launched + 3.2f - Time.time, 0.1f);
		Assert.Equal("Launching! 0:03", panelText.text);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheShortLineOf21SecondsIsSaidOnce()
	{
		Load("Level9_FlatEarth", FlatEarth);
		Find("AIHelper").GetComponent<AIHelper>().voiceLines[2] = Clip(0.2f);
		StartLevel();
		EngineHost.Run(21.8f, 0.1f); // said once the 20 s plane's cooldown is over
		Assert.True(Said(2));
		Assert.False(Find("AIHelper").GetComponent<AudioSource>().isPlaying);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AShuttleHittingAMeteorIsDestroyedAndResetsThePanel()
	{
		GameObject shuttle = Launch();
		GameObject meteor = Obj("Meteor", "Meteor");
		Add<BoxCollider>(meteor);
		Assert.Equal("Launching! 0:00", panelText.text);
		// The meteor's contact destroys the shuttle by the next step and puts the panel back to
		// "Standing by", where it stays 1.5 s later.
		EngineHost.Contact(meteor, shuttle);
		EngineHost.Step();
		Assert.True(shuttle == null);
		Assert.Equal("Standing by", panelText.text);
		EngineHost.Run(1.5f, 0.1f);
		Assert.Equal("Standing by", panelText.text);
		Assert.Empty(EngineHost.Errors);
	}
}
