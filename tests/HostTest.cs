using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The host's part for the tests: a fresh engine stand-in for each test, and short ways to build scene objects.
public abstract class HostTest : IDisposable
{
	/// <summary>
	/// A temporary prefs file per test, deleted in Dispose.
	/// </summary>
	readonly string prefs = Path.GetTempFileName();

	protected HostTest()
	{
		// Tests share static engine state, so parallel runs are off and each test starts and ends
		// with a reset.
		EngineHost.Reset();
		EngineHost.PrefsPath = prefs;
		UnityEngine.Random.InitState(0); // the same draws in every run
	}

	public virtual void Dispose()
	{
		EngineHost.Reset();
		File.Delete(prefs);
	}

	protected static GameObject Obj(string name, string tag = null, GameObject parent = null, Vector3 position = default)
	{
		var go = new GameObject(name);
		if (tag != null) go.tag = tag;
		if (parent != null) go.transform.SetParent(parent.transform, false);
		// Set after parenting and in world space, so the position holds whatever the parent.
		go.transform.position = position;
		return go;
	}

	protected static T Add<T>(GameObject go, Action<T> init = null) where T : Component, new()
	{
		T c = go.AddComponent<T>();
		init?.Invoke(c);
		return c;
	}

	// A blank clip of that length.
	protected static AudioClip Clip(float seconds = 1f) => AudioClip.Create("x", (int)(44100 * seconds), 1, 44100, false);

	// The score screen that a win shows: its texts, the stamp and the press-any-key line; hidden.
	protected static GameObject ScoreScreen()
	{
		var screen = Obj("ScoreScreen");
		Add<Animator>(screen);
		Add<AudioSource>(screen);
		// Eleven children: Text0 to Text10, with the Stamp image in slot 8.
		for (int i = 0; i < 11; i++)
			if (i == 8) Add<RawImage>(Obj("Stamp", parent: screen));
			else Add<Text>(Obj("Text" + i, parent: screen));
		Add<ScoreScreen>(screen, s => { s.pressAnyKey = Add<Text>(Obj("PressAnyKey", parent: screen)); s.stampSound = Clip(); s.Excellent = new Texture(); });
		screen.SetActive(false);
		return screen;
	}

	// Registers the scene under its name with its builder, loads it and steps once so that it exists.
	protected static void Load(string scene, Action build)
	{
		EngineHost.RegisterScene(scene, build);
		SceneManager.LoadScene(scene);
		EngineHost.Step();
	}
}
