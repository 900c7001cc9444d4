/*
 * TwoPlanets builds the scene, and timed runs, lever pulls and presses of the switch button drive
 * it. Only the green laser and only the red planet's controller start active, so each test's first
 * change shows against that state. Every test loads the scene by name, starts the level and ends
 * with no logged errors.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Level 10 (two planets): eggs and shells spawn on the timetable, the lever picks the laser colour that bursts a shell,
// the switch button hands the keys from one planet to the other, and each infestation panel ends the level at 100 %.
public class Level10Tests : LevelTest
{
	GameObject lever, red, green, button;

	static GameObject Laser(string name, bool active)
	{
		GameObject go = Obj(name);
		Add<LineRenderer>(go);
		Add<LaserBeam>(go);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// The Eggs text is the panel's only Text child, so Eggs reads it with GetComponentInChildren.
	/// The infestationLevel text is a separate root object, named after the panel plus Level.
	/// </summary>
	static void Panel(string name)
	{
		Add<Text>(Obj("Eggs", null, Obj(name)));
		Add<EggPanel>(GameObject.Find(name), p => p.infestationLevel = Add<Text>(Obj(name + "Level")));
	}

	void TwoPlanets()
	{
		Manager();
		Obj("EggSpawn", "SpawnPoint", null, new Vector3(0f, 0f, 5f));
		Obj("ShellSpawn", "BugSpawnPoint", null, new Vector3(-5f, 0f, 0f));
		Panel("LeftPanelMask");
		Panel("MiddlePanelMask");
		red = Laser("LaserRed", false);
		green = Laser("LaserGreen", true);
		lever = Obj("Lever");
		lever.transform.rotation = Quaternion.Euler(0f, 90f, 0f); // set turned in the scene
		Add<Rigidbody>(lever, r => r.useGravity = false);
		Sound<LeverLaser>(lever, l =>
		{
			l.laserRed = red; l.laserGreen = green; l.laserMain = Add<AudioSource>(Obj("LaserMain"));
			l.ring1 = Add<RingRotator>(Obj("Ring1")); l.ring2 = Add<RingRotator>(Obj("Ring2")); l.gear = Add<GearRotator>(Obj("Gear"));
		});
		GameObject planetRed = Obj("PlanetRed"), planetTriangular = Obj("PlanetTriangular");
		Add<Rigidbody>(planetRed, r => r.useGravity = false);
		Add<PlanetController>(planetRed);
		Add<Rigidbody>(planetTriangular, r => r.useGravity = false);
		Add<PlanetController>(planetTriangular).enabled = false;
		button = Sound<PlanetControllerSwitch>(Obj("SwitchButton"), s => { s.PlanetRed = planetRed; s.PlanetTriangular = planetTriangular; }).gameObject;
		Prefab("SmokeLaserBeam2");
		Prefab("InfestedEgg", g => { Add<BoxCollider>(g); Add<MeshRenderer>(g); Sound<InfestedEgg>(g); });
		GameObject shell = Prefab("InfestedShell", g =>
		{
			Add<BoxCollider>(g, b => b.size = new Vector3(0.001f, 0.001f, 0.001f));
			Add<MeshRenderer>(g);
			Sound<InfestedShell>(g, s => { s.red = new Material(); s.green = new Material(); });
		});
		shell.transform.localScale = new Vector3(169f, 169f, 169f); // a shell about to burst
	}

	static string Eggs(string panel) => GameObject.Find(panel).GetComponentInChildren<Text>().text;

	/// <summary>
	/// Sets only the lever's pitch, runs one second in 0.05 s steps and requires the yaw to still
	/// read 90 degrees to one decimal.
	/// </summary>
	void Pull(float angle)
	{
		lever.transform.rotation = Quaternion.Euler(angle, 90f, 0f); // the tentacle pulls the lever
		EngineHost.Run(1f, 0.05f);
		Assert.Equal(90f, lever.transform.rotation.eulerAngles.y, 1);
	}

	[Fact]
	public void EggsAndShellsSpawnOnTheTimetableAndOnlyTheLaserOfTheShellsColourBurstsIt()
	{
		Load("Level10_TwoPlanets", TwoPlanets);
		StartLevel();
		// Eight seconds must leave one egg under EggSpawn and the middle panel counting 1.
		EngineHost.Run(8f, 0.1f);
		Assert.Equal(1, GameObject.Find("EggSpawn").transform.childCount);
		Assert.Equal("1", Eggs("MiddlePanelMask"));
		Pull(20f);
		Assert.True(red.activeSelf);
		Assert.False(green.activeSelf);
		Assert.True(GameObject.Find("Ring1").transform.rotation != Quaternion.identity && GameObject.Find("Gear").transform.rotation != Quaternion.identity);
		// After 37 more seconds one shell exists, green and counted on the left panel. Two seconds
		// under the red laser must leave its scale at the 169 it was built with.
		EngineHost.Run(37f, 0.1f);
		GameObject shell = GameObject.Find("InfestedShell(Clone)");
		Assert.Equal("1", Eggs("LeftPanelMask"));
		Assert.Same(shell.GetComponent<InfestedShell>().green, shell.GetComponent<Renderer>().material);
		EngineHost.Run(2f, 0.1f);
		Assert.Equal(169f, shell.transform.localScale.x);
		// Pulling the lever to green must hide the shell within a second and bring the left count
		// back to 0.
		Pull(-20f);
		Assert.True(green.activeSelf);
		EngineHost.Run(1f, 0.1f);
		Assert.False(shell.GetComponent<MeshRenderer>().enabled);
		Assert.Equal("0", Eggs("LeftPanelMask"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheSwitchButtonHandsTheKeysFromOnePlanetToTheOther()
	{
		Load("Level10_TwoPlanets", TwoPlanets);
		StartLevel();
		Rigidbody planetRed = GameObject.Find("PlanetRed").GetComponent<Rigidbody>(), planetTriangular = GameObject.Find("PlanetTriangular").GetComponent<Rigidbody>();
		// The first press must hand vertical input to the triangular planet alone, and the second
		// press must hand it back to the red one.
		Press(button);
		EngineHost.SetAxis("Vertical", 1f);
		EngineHost.Run(0.5f);
		Assert.Equal(Vector3.zero, planetRed.angularVelocity);
		Assert.True(planetTriangular.angularVelocity.x > 0f);
		Press(button);
		EngineHost.Run(0.5f);
		Assert.True(planetRed.angularVelocity.x > 0f);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void EachPlanetsInfestationPanelEndsTheLevelAt100Percent()
	{
		foreach (string panel in new[] { "LeftPanelMask", "MiddlePanelMask" })
		{
			// Each panel gets a fresh host, since each pass ends the level.
			EngineHost.Reset();
			Load("Level10_TwoPlanets", TwoPlanets);
			StartLevel();
			GameObject.Find(panel).GetComponent<EggPanel>().addEggs(500); // as 500 shells or eggs would
			EngineHost.Run(3f, 0.05f);
			// Three seconds after the fill, Said must hold for 4 on the left panel and 3 on the
			// middle one. The level must end only within the next 1.5 s, with its text at 100%.
			Assert.True(Said(panel == "LeftPanelMask" ? 4 : 3));
			Assert.False(gm.isGameEnded);
			EngineHost.Run(1.5f, 0.05f);
			Assert.True(gm.isGameEnded);
			Assert.Equal("100%", GameObject.Find(panel + "Level").GetComponent<Text>().text);
			Assert.Empty(EngineHost.Errors);
		}
	}
}
