using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene parts that the tentacle, item and level tests share: the camera, the tentacle, GameManager and its AIHelper.
public abstract class OfficeTest : HostTest
{
	protected static AudioClip Clip() => AudioClip.Create("x", 44100, 1, 44100, false);

	// Loads the level with the camera, the "AIHelper" and GameManager, then what build adds; one step wakes them.
	protected static void Level(string scene, System.Action build)
	{
		Load(scene, () =>
		{
			Add<Camera>(Obj("Main Camera", "MainCamera"));
			GameObject ai = Obj("AIHelper", "AIHelper");
			Add<AudioSource>(ai);
			Add<AIHelper>(ai, a =>
			{
				a.voiceLines = Enumerable.Range(0, 8).Select(i => Clip()).ToArray();
				a.subtitles = new string[8];
				a.subtitleText = Add<Text>(Obj("Subtitle"));
			});
			Add<GameManager>(Obj("GameManager"));
			build();
		});
		EngineHost.Step();
	}

	// The start button's call, then the 3 s until the timetable runs.
	protected static void StartLevel()
	{
		GameManager.instance.startLevel();
		EngineHost.Run(3.1f, 0.1f);
		Assert.True(GameManager.instance.isLevelStarted);
	}

	protected static bool Playing(int voiceLine) =>
		GameObject.Find("AIHelper").GetComponent<AudioSource>().clip == GameObject.Find("AIHelper").GetComponent<AIHelper>().voiceLines[voiceLine];

	// The mouse follower, the tentacle end that follows it and grabs, and the handler that follows the end; the mouse in the middle.
	protected static GameObject Tentacle(Vector3 at)
	{
		GameObject follower = Obj("MouseFollower", null, null, at), end = Obj("TentacleEnd", "Tentacle", null, at), handler = Obj("Handler", null, null, at);
		Add<TentacleController>(follower);
		Add<BoxCollider>(end);
		Add<TentacleJoint>(end, j => j.target = follower);
		Add<TentacleEndController>(end, c => c.handler = handler);
		Add<HandlerController>(handler, h => h.TentacleEnd = end);
		EngineHost.mousePosition = new Vector3(960, 540, 0);
		return end;
	}

	// A right click: picks up the item that the tentacle end touches, or drops the one held.
	protected static void RightClick(GameObject touched = null)
	{
		EngineHost.SetMouseButton(1, true);
		if (touched != null) EngineHost.ContactStay(GameObject.Find("TentacleEnd"), touched);
		EngineHost.Step();
		EngineHost.SetMouseButton(1, false);
		EngineHost.Run(0.5f);
	}

	protected static GameObject Grabbable<T>(string name, Vector3 at = default) where T : GrabbaleController, new()
	{
		GameObject go = Obj(name, "Grabbable", null, at);
		Add<Rigidbody>(go, r => r.useGravity = false);
		Add<BoxCollider>(go);
		Add<AudioSource>(go);
		Add<T>(go);
		return go;
	}
}
