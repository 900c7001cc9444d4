/*
 * Builds small Level 8 and Level 9 scenes and drives them through the engine host. NightShift
 * wires the two info-screen buttons to each other and to shared panels, cameras and texts, and
 * adds a door button, a start button and its cover. FlatEarth builds a planet with six child spawn
 * points and a plane prefab. The tests press buttons with the tentacle or set input axes, then
 * read which objects are active, the wall's state and the planet's rigidbody.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Level 8's info screens and door button, Level 9's planes spawned on the planet that the keys turn.
public class Level8And9Tests : LevelTest
{
	/// <summary>
	/// NightShift sets these fields. left and right are wired as each other's otherButton, and door
	/// and start are pressed in the tests.
	/// </summary>
	ButtonInfoScreen left, right;
	GameObject door, planet, start;

	void NightShift()
	{
		Manager();
		Wall();
		door = Sound<ButtonDoor>(Obj("DoorButton")).gameObject;
		GameObject intro = Obj("Introduction"), panel1 = Obj("Panel1"), panel2 = Obj("Panel2"), panel3 = Obj("Panel3");
		Add<Image>(panel1);
		GameObject[] cams = { Obj("Camera1"), Obj("Camera2"), Obj("Camera3") };
		// These start inactive. GameObject.Find returns only active objects, which is how Screen
		// tells which camera is showing.
		foreach (GameObject hidden in new[] { panel2, panel3, cams[0], cams[1], cams[2] }) hidden.SetActive(false);
		Text camText = Add<Text>(Obj("CameraString")), info = Add<Text>(Obj("AdditionalInfo"));
		foreach (bool isRight in new[] { true, false })
		{
			ButtonInfoScreen b = Sound<ButtonInfoScreen>(Obj(isRight ? "Right" : "Left"), s =>
			{
				s.isRight = isRight; s.introductionPanels = intro; s.panel1 = panel1; s.panel2 = panel2; s.panel3 = panel3;
				s.camera1 = cams[0]; s.camera2 = cams[1]; s.camera3 = cams[2]; s.cameraString = camText; s.additionalInfo = info;
			});
			if (isRight) right = b; else left = b;
		}
		left.otherButton = right;
		right.otherButton = left;
		GameObject cover = Obj("ButtonCover");
		Add<Rigidbody>(cover, r => r.useGravity = false);
		Add<BoxCollider>(cover);
		Add<ButtonCover>(cover);
		// The start button holds the cover. The test lifts the cover by rotating it before
		// pressing start.
		start = Sound<StartButton>(Obj("StartButton"), b => { b.cover = cover; b.pressed = Clip(); }).gameObject;
	}

	/// <summary>
	/// Presses the button and waits 0.4 s, then asserts that exactly the named camera is active, or
	/// none when camera is null.
	/// </summary>
	void Screen(ButtonInfoScreen button, string camera)
	{
		Press(button.gameObject);
		EngineHost.Run(0.4f);
		for (int i = 1; i <= 3; i++) Assert.Equal(camera == "Camera" + i, GameObject.Find("Camera" + i) != null);
	}

	[Fact]
	public void TentaclePressesOnTheScreenButtonsPageThroughTheIntroductionAndTheThreeCameras()
	{
		Load("Level8_NightShift", NightShift);
		EngineHost.Step();
		// From the introduction, right presses page through Camera1, Camera2 and Camera3, and a
		// fourth press returns to the introduction.
		Screen(right, "Camera1");
		Assert.Null(GameObject.Find("Introduction"));
		Assert.NotNull(GameObject.Find("Panel2"));
		Assert.Equal("Right_Corridor", GameObject.Find("AdditionalInfo").GetComponent<Text>().text);
		Screen(right, "Camera2");
		Screen(right, "Camera3");
		Screen(right, null);
		Assert.NotNull(GameObject.Find("Introduction"));
		// A left press from the introduction wraps back to Camera3.
		Screen(left, "Camera3");
		Assert.Equal("Camera_3", GameObject.Find("CameraString").GetComponent<Text>().text);
		GameObject.Find("ButtonCover").transform.rotation = Quaternion.Euler(-60f, 0f, 0f); // the tentacle lifts the cover
		EngineHost.Step();
		Press(start);
		Assert.NotNull(GameObject.Find("Introduction")); // shown again as the level starts
		EngineHost.Run(3.1f, 0.1f);
		Assert.True(gm.isLevelStarted);
		Screen(right, null);
		// After the start, the first right press shows no camera and leaves left.currentScreen at
		// 1; the next right press reaches Camera1.
		Assert.Equal(1, left.currentScreen);
		Screen(right, "Camera1");
		// Once a camera page has been reached, Panel1's image is fully transparent.
		Assert.Equal(0f, GameObject.Find("Panel1").GetComponent<Image>().color.a);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheDoorButtonOpensAndClosesTheWallOnceTheLevelRuns()
	{
		Load("Level8_NightShift", NightShift);
		EngineHost.Step();
		MechanicalWall wall = GameObject.Find("MechanicalWall").GetComponent<MechanicalWall>();
		// Before the level starts, a door press leaves the wall shut even after 0.5 s.
		Press(door);
		EngineHost.Run(0.5f);
		Assert.False(wall.getIsFastOpen());
		StartLevel();
		Press(door);
		// After the start, the press sets fast-open at once, without waiting a step.
		Assert.True(wall.getIsFastOpen());
		EngineHost.Run(2.5f, 0.05f);
		// "C" is the wall's central part from Wall. It rises above y 1 while the wall is open.
		Transform central = GameObject.Find("C").transform;
		Assert.True(central.position.y > 1f);
		Press(door);
		Assert.False(wall.getIsFastOpen());
		EngineHost.Run(5f, 0.05f); // before the symbols of 8 s
		Assert.True(central.position == Vector3.zero);
		Assert.True(wall.getIsClosed());
		Assert.Empty(EngineHost.Errors);
	}

	void FlatEarth()
	{
		Manager();
		planet = Obj("Planet", "Planet");
		Add<Rigidbody>(planet, r => r.useGravity = false);
		Add<PlanetController>(planet);
		Add<PlanetSlowRotator>(planet);
		// The spawn points are created out of name order, with x equal to their number. A plane at
		// local x 3 therefore sits on Spawn3.
		foreach (int i in new[] { 4, 1, 6, 3, 5, 2 }) Obj("Spawn" + i, "SpawnPoint", planet, new Vector3(i, 1f, 0f));
		// The template is scaled to 0.5, so the test can check that the spawned clone keeps the
		// template's scale.
		Prefab("Plane", g => Add<PlaneWings>(Obj("Wings", null, g))).transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
	}

	[Fact]
	public void PlanesSpawnOnThePlanetsPointsInNameOrderAndTurnWithItOnTheKeys()
	{
		Load("Level9_FlatEarth", FlatEarth);
		StartLevel();
		EngineHost.Run(6f, 0.1f);
		Transform plane = GameObject.Find("Plane(Clone)").transform;
		// The clone is parented to the planet, so it turns with the planet and keeps its local
		// position.
		Assert.Same(planet.transform, plane.parent);
		Assert.True(plane.position == GameObject.Find("Spawn3").transform.position);
		Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), plane.localScale);
		Assert.True(planet.transform.rotation != Quaternion.identity); // the slow rotator turns it
		Quaternion wings = plane.GetChild(0).rotation;
		EngineHost.SetAxis("Horizontal", 1f);
		EngineHost.Run(1f);
		Assert.True(plane.GetChild(0).rotation != wings);
		// A Horizontal input of 1 spins the planet about y faster than −1 and tilts the plane's
		// wings. The plane stays on Spawn3 because it is a child of the planet.
		Assert.True(planet.GetComponent<Rigidbody>().angularVelocity.y < -1f);
		Assert.True(plane.position == GameObject.Find("Spawn3").transform.position);
		Assert.Equal(3f, plane.localPosition.x, 3);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheAlternativeKeySettingTurnsThePlanetOnTheAlternativeAxesOnly()
	{
		// The setting is stored before Load so that the planet's controller reads it. No
		// StartLevel is needed for the planet to turn.
		PlayerPrefs.SetInt("KeyboardSetting", 1);
		Load("Level9_FlatEarth", FlatEarth);
		EngineHost.SetAxis("Vertical", 1f);
		EngineHost.Run(0.5f);
		// With the alternative setting, the plain Vertical axis leaves the x spin at exactly zero.
		Assert.Equal(0f, planet.GetComponent<Rigidbody>().angularVelocity.x);
		EngineHost.SetAxis("VerticalAlt", 1f);
		EngineHost.Run(0.5f);
		Assert.True(planet.GetComponent<Rigidbody>().angularVelocity.x > 0f);
	}
}
