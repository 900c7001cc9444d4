using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Shared scene parts of the level, tentacle and item tests: the manager with its AI helper, the camera, the tentacle, the wall, grabbables.
public abstract class LevelTest : HostTest
{
	protected GameManager gm;
	protected GameObject tentacle, handler;

	protected static GameObject Find(string name) => GameObject.Find(name);

	protected static T Sound<T>(GameObject go, Action<T> init = null) where T : Component, new()
	{
		Add<AudioSource>(go);
		return Add(go, init);
	}

	/// <summary>
	/// The built object stays in the scene as the template behind "Prefabs/" + name. Its instances
	/// are named name + "(Clone)".
	/// </summary>
	protected static GameObject Prefab(string name, Action<GameObject> build = null, string tag = null)
	{
		GameObject go = Obj(name, tag);
		build?.Invoke(go);
		EngineHost.RegisterResource("Prefabs/" + name, go);
		return go;
	}

	// The GameManager and the "AIHelper"-tagged helper the timetable speaks through; then, unless the test builds its own, a bare tentacle end.
	protected void Manager(bool tentacleEnd = true)
	{
		Sound<AIHelper>(Obj("AIHelper", "AIHelper"), a =>
		{
			// Ten clips. Said compares by reference, so it can tell lines apart only while these
			// differ.
			a.voiceLines = Enumerable.Range(0, 10).Select(i => Clip()).ToArray();
			a.subtitles = new string[10];
			a.subtitleText = Add<Text>(Obj("Subtitles"));
		});
		gm = Add<GameManager>(Obj("GameManager"), g => g.scoreScreen = ScoreScreen());
		// Level passes false and builds its own tentacle end.
		if (!tentacleEnd) return;
		handler = Obj("Handler");
		tentacle = Obj("TentacleEnd", "Tentacle");
		Add<BoxCollider>(tentacle);
		Add<TentacleEndController>(tentacle, t => t.handler = handler);
	}

	// Loads the level with the camera and the manager, then what build adds; one step wakes them.
	protected void Level(string scene, Action build)
	{
		Load(scene, () =>
		{
			Add<Camera>(Obj("Main Camera", "MainCamera"));
			Manager(false);
			build();
		});
		EngineHost.Step();
	}

	// The start button's call, then the 3 s until the timetable runs.
	protected void StartLevel()
	{
		gm.startLevel();
		// 3.1 s in 0.1 s steps, just past the 3 s wait.
		EngineHost.Run(3.1f, 0.1f);
		Assert.True(gm.isLevelStarted);
	}

	protected static bool Said(int line)
	{
		GameObject ai = Find("AIHelper");
		// Only the clip now on the helper's source counts. A later line hides an earlier one.
		return ai.GetComponent<AudioSource>().clip == ai.GetComponent<AIHelper>().voiceLines[line];
	}

	protected static MechanicalWall Wall()
	{
		Prefab("SteamParticle");
		Prefab("steamLong");
		return Sound<MechanicalWall>(Obj("MechanicalWall"), w =>
		{
			w.Central = Obj("C"); w.UpperLeft = Obj("UL"); w.UpperRight = Obj("UR"); w.DownLeft = Obj("DL"); w.DownRight = Obj("DR");
		});
	}

	// The mouse follower, the tentacle end that follows it and grabs, and the handler that follows the end; the mouse in the middle.
	protected GameObject Tentacle(Vector3 at)
	{
		GameObject follower = Obj("MouseFollower", null, null, at);
		tentacle = Obj("TentacleEnd", "Tentacle", null, at);
		handler = Obj("Handler", null, null, at);
		Add<TentacleController>(follower);
		Add<BoxCollider>(tentacle);
		Add<TentacleJoint>(tentacle, j => j.target = follower);
		Add<TentacleEndController>(tentacle, c => c.handler = handler);
		Add<HandlerController>(handler, h => h.TentacleEnd = tentacle);
		EngineHost.mousePosition = new Vector3(960, 540, 0);
		return tentacle;
	}

	protected static GameObject Grabbable<T>(string name, Vector3 at = default) where T : GrabbaleController, new()
	{
		GameObject go = Obj(name, "Grabbable", null, at);
		Add<Rigidbody>(go, r => r.useGravity = false);
		Add<BoxCollider>(go);
		return Sound<T>(go).gameObject;
	}

	// The tentacle presses an object (a button) at speed.
	protected void Press(GameObject button) => EngineHost.Contact(tentacle, button, new Vector3(0f, -3f, 0f));

	// A right click, then the tentacle end touching the item in the physics step after that frame: picks it up, or the
	// click drops the one held; then the given time runs.
	protected void RightClick(GameObject touched = null, float seconds = 0.5f, float dt = 0.02f)
	{
		// The button is down for one frame and up the next. Only then does the contact come.
		EngineHost.SetMouseButton(1, true);
		EngineHost.Step();
		EngineHost.SetMouseButton(1, false);
		EngineHost.Step();
		if (touched != null) EngineHost.ContactStay(tentacle, touched);
		EngineHost.Run(seconds, dt);
	}
}
