/*
 * Builds the level 2 lab with Lab and checks four things: the egg timetable on free spawn points,
 * eggs growing and bursting under the laser, the energy bar's drain and shaker refill, and
 * infestation ending the level. Each test starts the level and advances the host clock, counting
 * live eggs through their Egg tag.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Level2Tests : LevelTest
{
	static int Eggs => GameObject.FindGameObjectsWithTag("Egg").Length;

	// The lab: egg spawn points along z from firstZ (scaled down as the eggs' sockets are), the egg prefab, the egg and energy panels,
	// the tentacle, the shaker and the pistol whose laser from (3, 0, 0) points down -x at (0, 0, 0).
	void Lab(int spawnPoints, float firstZ = 2f)
	{
		Level("Level2_ShakerLaser", () =>
		{
			for (int i = 0; i < spawnPoints; i++) Obj("SpawnPoint", "SpawnPoint", null, new Vector3(0f, 0f, firstZ + 2f * i)).transform.localScale = Vector3.one * 0.01f;
			GameObject egg = Obj("InfestedEgg", "Egg");
			egg.transform.localScale = Vector3.one * 1.3f;
			Obj("Shell", null, egg);
			Obj("Yolk", null, egg);
			Add<BoxCollider>(egg);
			Add<AudioSource>(egg);
			Add<MeshRenderer>(egg);
			Add<InfestedEgg>(egg, e => (e.explode, e.spawnSound) = (Clip(), Clip()));
			EngineHost.RegisterResource("Prefabs/InfestedEgg", egg);
			EngineHost.RegisterResource("Prefabs/SmokeLaserBeam2", Obj("SmokeLaserBeam2"));
			GameObject eggPanel = Obj("MiddlePanelMask");
			Add<Text>(Obj("EggCount", null, eggPanel));
			Add<EggPanel>(eggPanel, p => p.infestationLevel = Add<Text>(Obj("Infestation")));
			Add<LaserEnergyPanel>(Obj("LeftPanelMask"), p => (p.energyBar, p.Fill) = (Add<Slider>(Obj("EnergyBar")), Add<Image>(Obj("Fill"))));
			Tentacle(new Vector3(0f, 5f, 3f));
			Grabbable<ShakerController>("Shaker3000", new Vector3(0f, 5f, 0f)).GetComponent<ShakerController>().chagingSound = Clip();
			var at = new Vector3(3f, 0f, 0f);
			GameObject beam = Obj("LaserBeam", "LaserBeam", Grabbable<LaserPistolController>("PistolWithLaser", at), at);
			Add<LineRenderer>(beam);
			Add<LaserBeam>(beam);
		});
	}

	[Fact]
	public void EggsSpawnOnTheTimetableOnFreeSpawnPointsOnly()
	{
		Lab(2);
		StartLevel();
		// First egg by 7.5 s, shown as 1 on the panel; by 28.5 s each of the two points holds one
		// egg, and through 45.5 s no third appears.
		EngineHost.Run(7.5f, 0.1f);
		Assert.Equal(1, Eggs);
		Assert.Equal("1", Find("EggCount").GetComponent<Text>().text);
		EngineHost.Run(21f, 0.1f);
		Assert.Equal(2, Eggs);
		Assert.All(GameObject.FindGameObjectsWithTag("SpawnPoint"), p => Assert.Equal(1, p.transform.childCount));
		EngineHost.Run(17f, 0.1f);
		Assert.Equal(2, Eggs);
		// The infestation text is scoreFactor1 with no decimals and a percent sign.
		Assert.Equal(gm.scoreFactor1.ToString("F0") + "%", Find("Infestation").GetComponent<Text>().text);
		Assert.True(gm.scoreFactor1 > 1f);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void LaserRestingOnAnEggMakesItGrowAndBurst()
	{
		// With firstZ 0 the only spawn point is at the origin, in the line of the pistol's beam.
		Lab(1, 0f);
		StartLevel();
		EngineHost.Run(7.5f, 0.1f);
		GameObject egg = GameObject.FindGameObjectWithTag("Egg");
		EngineHost.Run(1f, 0.1f);
		// 130.1 sits just above 1.3 / 0.01 = 130, the egg's scale against its 0.01-scaled spawn
		// point, so the laser has grown it.
		Assert.True(egg.transform.localScale.x > 130.1f);
		// Within 3 s more the egg bursts: renderer off, count 0 and a smoke clone spawned; 2 s
		// later it is destroyed.
		EngineHost.Run(3f, 0.1f);
		Assert.False(egg.GetComponent<MeshRenderer>().enabled);
		Assert.Equal("0", Find("EggCount").GetComponent<Text>().text);
		Assert.NotNull(Find("SmokeLaserBeam2(Clone)"));
		EngineHost.Run(2f, 0.1f);
		Assert.False(egg);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void LaserEnergyDrainsFasterWhileHeldShakingTheShakerRefillsItAndEmptyItTurnsTheLaserOff()
	{
		Lab(1);
		StartLevel();
		Slider bar = Find("EnergyBar").GetComponent<Slider>();
		EngineHost.Run(1f, 0.1f);
		// Idle, the bar drains 0.00025 per step, so 10 steps leave 0.9975; held, it drains 0.0005
		// per step.
		Assert.Equal(1f - 10 * 0.00025f, bar.value, 5);
		RightClick(Find("PistolWithLaser"));
		float held = bar.value;
		EngineHost.Run(1f, 0.1f);
		Assert.Equal(held - 10 * 0.0005f, bar.value, 5);
		RightClick();
		// Fifty idle seconds take about 0.125 more, leaving room below full for the refill.
		EngineHost.Run(50f, 0.1f);

		RightClick(Find("Shaker3000"));
		float before = bar.value;
		// Moving the mouse by 100 while the shaker is held shakes it; within 0.3 s the bar gains
		// 0.09 to 0.1.
		EngineHost.mousePosition += new Vector3(100f, 0f, 0f);
		EngineHost.Run(0.3f, 0.1f);
		Assert.InRange(bar.value - before, 0.09f, 0.1f);

		while (bar.value > 0f && Time.time < 300f) EngineHost.Step(0.02f); // the panel drains by the frame: at 50 frames a second, before the level's time is up
		// Once empty, the bar has turned the beam off and Said(3) holds.
		Assert.False(Find("LaserBeam"));
		Assert.True(Said(3));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void InfestationRisesWithTheEggsAndEndsTheLevelAt100()
	{
		Lab(6);
		StartLevel();
		while (!gm.isGameEnded && Time.time < 340f) EngineHost.Step(0.05f); // it rises by the frame: at 20 frames a second, before the level's time is up
		// Infestation reaches 100% between 240 and 265 s, with six eggs present, endId 1 and
		// Said(7).
		Assert.InRange(Time.time, 240f, 265f);
		Assert.Equal(6, Eggs);
		Assert.Equal("100%", Find("Infestation").GetComponent<Text>().text);
		Assert.True(gm.endId == 1 && Said(7));
		Assert.Empty(EngineHost.Errors);
	}
}
