/*
 * Builds a small Level 8 scene around the symbol panel, a movable laser, the stalker and the
 * rattle, and drives it through the engine host. The panel picks one of four symbol textures, and
 * Asked maps the shown texture back to its symbol number. Aim moves the laser onto a symbol and
 * waits, and the tests read the activity text, the strike images and the game manager's end state.
 * The stalker's start distance is a parameter, so one test can keep the stalker away while strikes
 * run their course.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Level 8 (night shift): the panel asks for one of four symbols, which the laser answers before its countdown strikes;
// the stalker creeps toward the player from 52 s until the shaken rattle spooks it back.
public class Level8Tests : LevelTest
{
	/// <summary>
	/// NightShift sets these fields, which the tests read or move.
	/// </summary>
	PanelSymbolController panel;
	GameObject laser, stalker, rattle;

	// The stalker starts that far from the player.
	void NightShift(float stalkerDistance = 1.2f)
	{
		Manager();
		Add<Camera>(Obj("Main Camera", "MainCamera", null, new Vector3(0f, 1f, -10f)));
		// The camera is at z −10, so the stalker starts stalkerDistance in front of it along z.
		stalker = Add<StalkerController>(Obj("Stalker", null, null, new Vector3(0f, 1f, -10f + stalkerDistance))).gameObject;
		// Symbol i sits at y = i (1 to 4), x 3, z 5, and is tagged "Meteor". With the laser at x 5
		// and y i, its beam reaches symbol i.
		for (int i = 1; i <= 4; i++) Add<BoxCollider>(Add<SymbolController>(Obj("Symbol" + i, "Meteor", null, new Vector3(3f, i, 5f))).gameObject);
		panel = Sound<PanelSymbolController>(Obj("SymbolPanel"), p =>
		{
			p.symbol1 = new Texture(); p.symbol2 = new Texture(); p.symbol3 = new Texture(); p.symbol4 = new Texture();
			p.empty = new Texture(); p.strike = new Texture(); p.strikeSound = Clip();
		});
		Add<RawImage>(Obj("Image", null, panel.gameObject));
		Add<Text>(Obj("ActivityStatus"));
		Add<Text>(Obj("CountdownStatus"));
		for (int i = 1; i <= 3; i++) Add<RawImage>(Obj("Strike" + i));
		// The clone of this prefab appears when a correct answer clears the panel.
		Prefab("SmokeLaserBeam2");
		laser = Obj("LaserBeam", null, null, new Vector3(5f, 10f, 5f));
		Add<LineRenderer>(laser);
		Add<LaserBeam>(laser);
		rattle = Obj("Rattle", "Grabbable");
		Add<Rigidbody>(rattle);
		Add<BoxCollider>(rattle);
		// The rattle gets two box colliders.
		Add<BoxCollider>(rattle);
		Sound<RattleController>(rattle);
	}

	static string Activity() => GameObject.Find("ActivityStatus").GetComponent<Text>().text;
	/// <summary>
	/// Returns 1 to 4 for the symbol texture shown, or 0 when none is shown, because IndexOf
	/// returns −1.
	/// </summary>
	int Asked() => Array.IndexOf(new[] { panel.symbol1, panel.symbol2, panel.symbol3, panel.symbol4 }, panel.GetComponentInChildren<RawImage>().texture) + 1;
	static Texture Strike(int i) => GameObject.Find("Strike" + i).GetComponent<RawImage>().texture;

	// The laser (which shoots along -x) rests on symbol i.
	void Aim(int i)
	{
		laser.transform.position = new Vector3(5f, i, 5f);
		// The laser rests on the symbol for 1.2 s before the test reads the result.
		EngineHost.Run(1.2f);
	}

	[Fact]
	public void TheLaserOnTheAskedSymbolClearsThePanelBeforeAStrike()
	{
		Load("Level8_NightShift", () => NightShift());
		StartLevel();
		EngineHost.Run(8f, 0.1f);
		Assert.Equal("ACTIVITY REQUIRED!", Activity());
		int asked = Asked();
		Assert.NotEqual(0, asked);
		// asked % 4 + 1 is always a different symbol: 1→2, 2→3, 3→4, 4→1.
		Aim(asked % 4 + 1);
		Assert.Equal("ACTIVITY REQUIRED!", Activity());
		Aim(asked);
		Assert.Equal("NO ACTIVITY REQUIRED", Activity());
		Assert.Same(panel.empty, panel.GetComponentInChildren<RawImage>().texture);
		Assert.NotNull(GameObject.Find("SmokeLaserBeam2(Clone)"));
		laser.transform.position = new Vector3(5f, 10f, 5f);
		// With the laser parked at y 10, 21 more seconds pass without a first strike.
		EngineHost.Run(21f, 0.1f);
		Assert.NotSame(panel.strike, Strike(1));
		Assert.False(gm.isGameEnded);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AnUnansweredSymbolCostsAStrikeAndTheThirdEndsTheLevel()
	{
		// The stalker starts 30 units away; the test asserts end id 3, the strike ending, not the
		// stalker's.
		Load("Level8_NightShift", () => NightShift(30f));
		UnityEngine.Random.InitState(2); // the two first symbols asked differ
		StartLevel();
		EngineHost.Run(8f, 0.1f);
		int first = Asked();
		// At 8 + 22.5 = 30.5 s the unanswered first symbol has cost exactly one strike.
		EngineHost.Run(22.5f, 0.1f);
		Assert.Same(panel.strike, Strike(1));
		Assert.NotSame(panel.strike, Strike(2));
		Assert.Equal("NO ACTIVITY REQUIRED", Activity());
		Assert.False(gm.isGameEnded);
		// The next symbol asked turns the struck one off: the laser on it clears nothing.
		while (Activity() != "ACTIVITY REQUIRED!") EngineHost.Step(0.1f);
		Assert.NotEqual(first, Asked());
		Aim(first);
		Assert.Equal("ACTIVITY REQUIRED!", Activity());
		laser.transform.position = new Vector3(5f, 10f, 5f);
		while (!gm.isGameEnded && Time.time < 200f) EngineHost.Step(0.1f);
		Assert.Equal(3, gm.endId);
		Assert.Same(panel.strike, Strike(3));
		Assert.Empty(EngineHost.Errors);
	}

	// The tentacle takes the rattle and shakes it for 2.5 s.
	void Rattle()
	{
		RightClick(rattle, 0.3f, 0.05f);
		for (int i = 0; i < 25; i++)
		{
			// The handler's x alternates between 0.2 and 0 on each 0.1 s step, for 25 steps (2.5
			// s).
			handler.transform.position = new Vector3((1 - i % 2) * 0.2f, 0f, 0f);
			EngineHost.Step(0.1f);
		}
	}

	// The symbols are tagged as meteors, and no big planet is here.
	[Fact]
	public void ALaserShotAmongTheSymbolsFliesStraightOn()
	{
		Load("Level8_NightShift", () => NightShift());
		Prefab("LaserShot", g => { Add<BoxCollider>(g); Add<LaserBeamController>(g); });
		EngineHost.Step();
		// The shot is instantiated straight from the registered resource at the origin. 0.2 s
		// later it has climbed above y 0.5.
		GameObject shot = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/LaserShot"), Vector3.zero, Quaternion.identity);
		EngineHost.Run(0.2f);
		Assert.True(shot.transform.position.y > 0.5f);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheRattleShakenWhereNoStalkerIsJustRattles()
	{
		Load("Level8_NightShift", () => { NightShift(); stalker.SetActive(false); });
		// The 5 s clip outlasts the 2.5 s of shaking, so it is still playing afterwards.
		rattle.GetComponent<AudioSource>().clip = Clip(5f);
		StartLevel();
		Rattle();
		Assert.True(rattle.GetComponent<AudioSource>().isPlaying);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheStalkerCreepsToThePlayerFrom52SecondsUnlessTheShakenRattleSpooksItBack()
	{
		Load("Level8_NightShift", () => NightShift());
		StartLevel();
		Vector3 start = stalker.transform.position;
		EngineHost.Run(56f, 0.1f);
		// By 56 s the stalker has moved between 0.5 and 0.7 from its start.
		Assert.InRange(Vector3.Distance(stalker.transform.position, start), 0.5f, 0.7f);

		Rattle();
		// The shaking puts the stalker back within 0.02 of its start without ending the game.
		Assert.True(Vector3.Distance(stalker.transform.position, start) < 0.02f);
		Assert.False(gm.isGameEnded);

		// 7.5 s later it has not reached the player; within another 0.6 s it sits on the camera
		// and the game ends with end id 1.
		EngineHost.Run(7.5f, 0.1f);
		Assert.False(gm.isGameEnded);
		EngineHost.Run(0.6f, 0.1f);
		Assert.True(stalker.transform.position == Camera.main.transform.position);
		Assert.True(gm.isGameEnded);
		Assert.Equal(1, gm.endId);
		Assert.Empty(EngineHost.Errors);
	}
}
