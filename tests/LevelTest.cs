using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Shared scene parts of the level tests (levels 3, 7 to 12): the manager with its AI helper, the wall, the tentacle.
public abstract class LevelTest : HostTest
{
	protected GameManager gm;
	protected GameObject tentacle, handler;

	protected static AudioClip Clip(float s = 1f) => AudioClip.Create("x", (int)(44100 * s), 1, 44100, false);

	protected static T Sound<T>(GameObject go, Action<T> init = null) where T : Component, new()
	{
		Add<AudioSource>(go);
		return Add(go, init);
	}

	protected static GameObject Prefab(string name, Action<GameObject> build = null, string tag = null)
	{
		GameObject go = Obj(name, tag);
		build?.Invoke(go);
		EngineHost.RegisterResource("Prefabs/" + name, go);
		return go;
	}

	// The GameManager and the "AIHelper"-tagged helper the timetable speaks through; then the tentacle end.
	protected void Manager()
	{
		Sound<AIHelper>(Obj("AIHelper", "AIHelper"), a =>
		{
			a.voiceLines = Enumerable.Range(0, 10).Select(i => Clip()).ToArray();
			a.subtitles = new string[10];
			a.subtitleText = Add<Text>(Obj("Subtitles"));
		});
		gm = Add<GameManager>(Obj("GameManager"), g => g.scoreScreen = Obj("ScoreScreen"));
		handler = Obj("Handler");
		tentacle = Obj("TentacleEnd", "Tentacle");
		Add<BoxCollider>(tentacle);
		Add<TentacleEndController>(tentacle, t => t.handler = handler);
	}

	protected void StartLevel()
	{
		gm.startLevel();
		EngineHost.Run(3.1f, 0.1f);
		Assert.True(gm.isLevelStarted);
	}

	protected static bool Said(int line)
	{
		GameObject ai = GameObject.Find("AIHelper");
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

	// The tentacle presses an object (a button) at speed.
	protected void Press(GameObject button) => EngineHost.Contact(tentacle, button, new Vector3(0f, -3f, 0f));

	// The tentacle end touches the item with the right button down (a grab, or a drop of what it holds).
	protected void Click(GameObject touched = null)
	{
		EngineHost.SetMouseButton(1, true);
		if (touched != null) EngineHost.ContactStay(tentacle, touched);
		EngineHost.Step();
		EngineHost.SetMouseButton(1, false);
		EngineHost.Run(0.3f, 0.05f);
	}
}
