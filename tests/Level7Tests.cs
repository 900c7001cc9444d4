/*
 * Builds a small space level from named and tagged objects and drives it through the engine host
 * in fixed time steps. Space registers every object and prefab that the level's scripts look up by
 * name or tag. Each test loads the scene with Space, starts the level, advances simulated time and
 * asserts what the level's controllers have done. The tests cover the timetable's effects, the
 * repair loop for the planet parts shown on the tool screen, and the meteors with their gun and
 * losing contact. Each test ends by asserting that the host logged no errors.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Level 7 (space): the timetable shakes the scene and makes it weightless, meteors come and are shot, planet parts are
// dropped on their holograms, hammered and glued, and the clock wins the level after the last one.
public class Level7Tests : LevelTest
{
	/// <summary>
	/// Space fills these fields: the planet is the collider that meteors must reach, the button is
	/// pressed, and the hammer and glue are picked up by the tentacle.
	/// </summary>
	GameObject planet, button, hammer, glue;
	ToolScreenController tools;

	/// <summary>
	/// Each call returns a new texture, so every state of the tool screen has its own reference for
	/// the Assert.Equal checks on the screen's texture.
	/// </summary>
	static Texture Tex() => new Texture();

	/// <summary>
	/// Every item the tentacle picks up is made here: the hammer, the glue and the five planet
	/// parts, each with a box collider, a rigidbody and a Shake.
	/// </summary>
	static GameObject Item(string name, Vector3 position = default)
	{
		GameObject go = Obj(name, "Grabbable", null, position);
		Add<BoxCollider>(go);
		Add<Rigidbody>(go);
		Add<Shake>(go);
		return go;
	}

	void Space()
	{
		Manager();
		// Hologram i sits at x = 3·i (3, 6, 9, 12, 15). The second test drops part i at that same
		// x, so the two formulas must stay in step.
		for (int i = 1; i <= 5; i++)
		{
			Add<MeshRenderer>(Obj("PlanetPart" + i + "Hologram", null, null, new Vector3(3f * i, 0f, 0f)));
			Add<MeshRenderer>(Add<PlannetPartController>(Item("PlanetPart" + i)).gameObject);
		}
		Add<Shake>(Obj("Desk", "floorCollision")).gameObject.AddComponent<Rigidbody>();
		GameObject cam = Obj("Main Camera", "MainCamera", null, new Vector3(0f, 1f, -10f));
		Add<Camera>(cam);
		Add<Shake>(cam);
		// The 9 s clip is long enough that it is still playing when the first test checks it at 13
		// s.
		Add<AudioSource>(cam, a => a.clip = Clip(9f));
		Add<AudioSource>(Obj("AdditionalSound"), a => a.clip = Clip());
		Add<Rigidbody>(Obj("RadioModel"));
		Wall();
		Add<SpaceCockpitController>(Obj("CockpitStatics", null, null, new Vector3(0f, 2f, 0f)));
		Add<SpaceClock>(Add<Text>(Obj("SpaceClock")).gameObject);
		// Sound adds an AudioSource before the controller. The textures are set inside the init,
		// so they exist before the controller's first step.
		tools = Sound<ToolScreenController>(Obj("ToolScreenPanel"), t =>
		{
			t.glue = Tex(); t.hammer3 = Tex(); t.hammer2 = Tex(); t.hammer1 = Tex(); t.complete = Tex(); t.planetParts1 = Tex(); t.planetParts2 = Tex();
		});
		Add<RawImage>(Obj("Image", null, tools.gameObject));
		Add<RawImage>(Sound<WarningIcon>(Obj("MeteorScreenPanel")).gameObject);
		Add<Text>(Obj("Text", null, Obj("MeteorScreenDistance")));
		Add<BoxCollider>(planet = Obj("BigPlanet"));
		// Three meteor spawn points sit at z = 60, 80 and 100. The meteor test expects the first
		// meteor below z 60 after 4.5 s.
		for (int i = 0; i < 3; i++) Obj("Spawn", "BugSpawnPoint", null, new Vector3(0f, 0f, 60f + 20f * i));
		Sound<SpaceShipGun>(Obj("Gun", null, null, new Vector3(0f, 0f, 20f)));
		Obj("Covers");
		button = Sound<SpaceShipGunButton>(Obj("GunButton")).gameObject;
		GameObject explosion = Obj("ExplosionEffect");
		for (int i = 0; i < 3; i++) Add<ParticleSystem>(Obj("Fire", null, explosion));
		hammer = Item("Hammer");
		Add<BoxCollider>(hammer);
		Sound<HammerController>(hammer, h => h.hit = Clip(0.1f));
		glue = Item("SpaceGlue");
		Add<SpaceGlueController>(glue);
		// The glue balls are tagged "Glue" so that the repair test can find every ball in flight
		// and make it touch the part.
		Prefab("SpaceGlueBall", g => { Add<BoxCollider>(g); Add<Rigidbody>(g); Sound<SpaceGlueBall>(g); }, "Glue");
		Prefab("LaserShot", g => { Add<BoxCollider>(g); Add<LaserBeamController>(g); });
		// The meteor prefab carries four child rocks and the "Meteor" tag, which the meteor test
		// uses to count the three spawned meteors.
		Prefab("Meteor1_Parts", g =>
		{
			Add<BoxCollider>(g); Add<Rigidbody>(g); Sound<MeteorController>(g);
			for (int i = 0; i < 4; i++) Obj("Rock", null, g);
		}, "Meteor");
	}

	/// <summary>
	/// A hologram counts as lit when its MeshRenderer is enabled.
	/// </summary>
	static bool Lit(int part) => GameObject.Find("PlanetPart" + part + "Hologram").GetComponent<MeshRenderer>().enabled;

	[Fact]
	public void TimetableShakesTheSceneMakesItWeightlessOpensTheWallAndLightsTheFirstHologramSayingLine3Once()
	{
		Load("Level7_Space", Space);
		Find("AIHelper").GetComponent<AIHelper>().voiceLines[3] = Clip(0.3f);
		StartLevel();
		Transform cam = Camera.main.transform;
		// Timeline after the start: at 5 s the scene shakes and the additional sound plays. At 13
		// s the desk and radio are weightless. At 18.6 s the wall is opening, the cockpit has
		// dropped below y 2 and hologram 1 is lit.
		EngineHost.Run(5f, 0.1f);
		Assert.False(Lit(2));
		Assert.True(cam.position != new Vector3(0f, 1f, -10f));
		Assert.True(GameObject.Find("AdditionalSound").GetComponent<AudioSource>().isPlaying);
		EngineHost.Run(8f, 0.1f);
		Assert.False(GameObject.Find("Desk").GetComponent<Rigidbody>().useGravity);
		Assert.False(GameObject.Find("RadioModel").GetComponent<Rigidbody>().useGravity);
		Assert.True(cam.GetComponent<AudioSource>().isPlaying);
		EngineHost.Run(5.6f, 0.1f);
		Assert.True(GameObject.Find("MechanicalWall").GetComponent<MechanicalWall>().getIsFastOpen());
		Assert.True(GameObject.Find("CockpitStatics").transform.position.y < 2f);
		Assert.True(Lit(1) && Said(3));
		Assert.False(Find("AIHelper").GetComponent<AudioSource>().isPlaying); // the short line of 18 s is said once, not again in that second
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void PartsLockOnTheirHologramsAreHammeredAndGluedAndTheClockWinsAfterTheLast()
	{
		Load("Level7_Space", Space);
		StartLevel();
		// 19 s is past the 18.6 s at which the first test sees hologram 1 lit, so part 1 can be
		// placed at once.
		EngineHost.Run(19f, 0.1f);
		RawImage screen = tools.GetComponentInChildren<RawImage>();
		for (int i = 1; i <= 5; i++)
		{
			GameObject part = GameObject.Find("PlanetPart" + i);
			// The first click picks up the part. Moving the handler onto hologram i and clicking
			// again drops the part there.
			RightClick(part, 0.3f, 0.05f);
			handler.transform.position = new Vector3(3f * i, 0f, 0f);
			RightClick(null, 0.3f, 0.05f);
			Assert.True(part.GetComponent<PlannetPartController>().getIsInPosition());
			Assert.False(Lit(i));
			// Every part after the first shows hammer3 and needs three hammer hits, each a contact
			// at 2 units/s along x, 0.2 s apart.
			if (i > 1)
			{
				Assert.Equal(tools.hammer3, screen.texture);
				RightClick(hammer, 0.3f, 0.05f);
				for (int hit = 0; hit < 3; hit++)
				{
					EngineHost.Contact(hammer, part, new Vector3(2f, 0f, 0f));
					EngineHost.Run(0.2f, 0.1f);
				}
				RightClick(null, 0.3f, 0.05f);
			}
			if (i == 2) EngineHost.Run(20f, 0.1f); // the level actions run past the prelude's times before the last part
			// The fifth part is hammered but not glued; the screen then shows the complete
			// texture.
			if (i == 5) break;
			Assert.Equal(tools.glue, screen.texture);
			RightClick(glue, 0.3f, 0.05f);
			// Holding the left button for 25 steps of 0.05 s (1.25 s) fires glue balls, and every
			// ball present touches the part each step.
			EngineHost.SetMouseButton(0, true);
			for (int n = 0; n < 25; n++)
			{
				EngineHost.Step(0.05f);
				foreach (GameObject ball in GameObject.FindGameObjectsWithTag("Glue")) EngineHost.Contact(ball, part);
			}
			EngineHost.SetMouseButton(0, false);
			RightClick(null, 0.3f, 0.05f);
			Assert.True(Lit(i + 1));
		}
		Assert.Equal(tools.complete, screen.texture);
		// The clock has not run out 18 s after the last part, but it has at 19.5 s.
		EngineHost.Run(18f, 0.1f);
		Assert.False(gm.isTimeUp);
		EngineHost.Run(1.5f, 0.1f);
		Assert.True(gm.isTimeUp);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void MeteorsHeadForThePlanetTheGunButtonShootsTheClosestAndOneReachingThePlanetLoses()
	{
		Load("Level7_Space", Space);
		StartLevel();
		gm.setAllowLevelActions(true, true); // as the second planet part does when it locks in
		EngineHost.Run(4.5f, 0.1f);
		// After 4.5 s of level actions, each of the three spawn points has produced one meteor.
		GameObject[] meteors = GameObject.FindGameObjectsWithTag("Meteor");
		Assert.Equal(3, meteors.Length);
		Assert.True(meteors[0].transform.position.z < 60f);
		Text distance = GameObject.Find("MeteorScreenDistance").GetComponentInChildren<Text>();
		// The distance screen's text parses as a float within 15 to 17 below the closest meteor's
		// z.
		Assert.InRange(float.Parse(distance.text), meteors[0].transform.position.z - 17f, meteors[0].transform.position.z - 15f);
		// A cable end added now snaps onto the first meteor's position after a single step.
		Transform cable = Add<CableEnd>(Obj("CableEnd")).transform;
		EngineHost.Step();
		Assert.True(cable.position == meteors[0].transform.position);

		Press(button);
		EngineHost.Run(0.2f);
		GameObject shot = GameObject.Find("LaserShot(Clone)");
		Assert.True(Vector3.Distance(shot.transform.position, meteors[0].transform.position) < 30f);
		EngineHost.Contact(shot, meteors[0]);
		EngineHost.Step();
		// The shot is destroyed by the hit. Unity's overloaded == makes a destroyed object compare
		// equal to null.
		Assert.True(shot == null);
		Assert.False(meteors[0].GetComponent<Collider>().enabled);
		// Once the first meteor's collider is off, the distance screen follows the second meteor.
		Assert.InRange(float.Parse(distance.text), meteors[1].transform.position.z - 17f, meteors[1].transform.position.z - 15f);

		// A meteor touching the planet ends the game at once and starts the explosion's particles.
		EngineHost.Contact(meteors[1], planet);
		Assert.True(gm.isGameEnded);
		Assert.True(GameObject.Find("ExplosionEffect").GetComponentInChildren<ParticleSystem>().isPlaying);
		Assert.Empty(EngineHost.Errors);
	}
}
