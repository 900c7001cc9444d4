/*
 * Gallery builds a sleepy planet, an alarm with a hidden light, a hidden red canvas, a UFO spawn
 * with twelve targets and a kinematic bullet. The tests stand in for the player by touching
 * objects with the bullet or a hammer and by holding Space. Sleep is read from whether the zSleep
 * particles play, and the outcome from the manager's end flag, endId and scoreFactor1.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Level 12 (shooting gallery): the sleepy planet, the alarm, the Space skip of the intro and the UFOs that the bullets down.
public class Level12Tests : LevelTest
{
	GameObject planet, bullet;

	void Gallery()
	{
		Manager();
		Add<Image>(Obj("Fill", null, Obj("Bar", null, Obj("SkipCanvas"))));
		GameObject alarm = Obj("Alarm");
		Add<AudioSource>(alarm, a => a.clip = Clip(9f));
		Add<Alarm>(alarm);
		Obj("Light", null, alarm).SetActive(false);
		Obj("ClockArrow");
		planet = Obj("Planet3");
		Add<BoxCollider>(planet);
		Add<AudioSource>(planet, a => a.clip = Clip(30f));
		Add<SleepyPlanet>(planet);
		Add<ParticleSystem>(Obj("zSleep"));
		Wall();
		Add<Canvas>(Obj("RedCanvas")).enabled = false;
		Obj("UfoSpawn", "SpawnPoint", null, new Vector3(0f, 5f, 0f));
		// Twelve targets, Targeta to Targetl, are placed 0.3 units apart along x at height 5.
		for (int i = 0; i < 12; i++) Add<BoxCollider>(Obj("Target" + (char)('a' + i), "BugSpawnPoint", null, new Vector3(i * 0.3f, 5f, 1f)));
		bullet = Obj("Bullet", "Bullet");
		Add<BoxCollider>(bullet);
		Add<Rigidbody>(bullet, r => r.isKinematic = true);
		Add<PistolBulletController>(bullet);
		Prefab("BulletImpactEffect", g => { Add<ParticleSystem>(g); Add<ParticlePistolShot>(g); });
		Prefab("Delivery", g => Add<DeliveryController>(Obj("Box", null, g)));
		Prefab("PistolWithLaser");
		Prefab("LaserShot");
		Prefab("Ufo", g =>
		{
			Add<BoxCollider>(g);
			Add<Rigidbody>(g, r => r.useGravity = false);
			Sound<UfoInvaderController>(g, u => u.laserShotSound = u.gettingHit = Clip(0.1f));
			Add<Light>(Obj("Light", null, g));
		});
	}

	static bool Sleeping() => GameObject.Find("zSleep").GetComponent<ParticleSystem>().isPlaying;

	[Fact]
	public void ThePlanetFallsAsleepTheAlarmRingsAndIsSwitchedOffAndAnUnwokenPlanetLoses()
	{
		Load("Level12_ShootingGallery", Gallery);
		StartLevel();
		EngineHost.Run(6f, 0.1f);
		Assert.True(Sleeping());
		EngineHost.Contact(Obj("Hammer"), planet);
		Assert.False(Sleeping());
		// Ten seconds later the alarm plays with its Light child active; six more seconds and the
		// Alarm object is gone.
		EngineHost.Run(10f, 0.1f);
		GameObject alarm = GameObject.Find("Alarm");
		Assert.True(alarm.GetComponent<AudioSource>().isPlaying);
		Assert.True(alarm.transform.GetChild(0).gameObject.activeSelf);
		EngineHost.Run(6f, 0.1f);
		Assert.Null(GameObject.Find("Alarm"));
		EngineHost.Run(10f, 0.1f); // it sleeps again 15 to 25 s after it woke, and loses 19 s later
		Assert.True(Sleeping());
		EngineHost.Run(9f, 0.1f);
		EngineHost.Contact(bullet, GameObject.Find("Ufo(Clone)")); // the UFO of 40 s would end the level first
		// Steps half a second at a time for up to 20 s until the level ends, which must be with
		// endId 3.
		for (int i = 0; i < 40 && !gm.isGameEnded; i++) EngineHost.Run(0.5f, 0.1f);
		Assert.Equal(3, gm.endId);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ThePlanetsLongestSleepIsKeptForTheScore()
	{
		Load("Level12_ShootingGallery", Gallery);
		StartLevel();
		EngineHost.Run(6f, 0.1f);
		// A bullet hit after 6 s must put scoreFactor1 between 0.8 and 1.2. A hit 3 s into the
		// next sleep must lift it to 2.9 to 3.2.
		EngineHost.Contact(bullet, planet);
		Assert.InRange(gm.scoreFactor1, 0.8f, 1.2f);
		while (!Sleeping()) EngineHost.Step(0.1f);
		EngineHost.Run(3f, 0.1f);
		EngineHost.Contact(bullet, planet);
		Assert.InRange(gm.scoreFactor1, 2.9f, 3.2f); // the longer sleep, not the sum of the two
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void HoldingSpaceSkipsTheIntroEvenAfterTheAlarmWasSwitchedOff()
	{
		Load("Level12_ShootingGallery", Gallery);
		StartLevel();
		// After 21.5 s, holding Space for 0.5 s must fill the skip bar past half but not to 0.99.
		// Another 0.8 s must remove SkipCanvas, open the wall, store Level12TimeSkip as 1 and
		// bring a delivery.
		EngineHost.Run(21.5f, 0.1f);
		EngineHost.SetKey(KeyCode.Space, true);
		EngineHost.Run(0.5f);
		Image bar = GameObject.Find("SkipCanvas").GetComponentInChildren<Image>();
		Assert.InRange(bar.fillAmount, 0.5f, 0.99f);
		EngineHost.Run(0.8f);
		Assert.Null(GameObject.Find("SkipCanvas"));
		Assert.True(GameObject.Find("MechanicalWall").GetComponent<MechanicalWall>().getIsOpening());
		Assert.Equal(1, PlayerPrefs.GetInt("Level12TimeSkip"));
		Assert.NotNull(GameObject.Find("Delivery(Clone)"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void UfosComeOnTheTimetableMoveAndShootABulletDownsOneAndOneMakingItsFourthMoveLoses()
	{
		Load("Level12_ShootingGallery", Gallery);
		StartLevel();
		bullet.transform.position = new Vector3(2f, 2f, 2f);
		// Runs four rounds of 10 s, each ending in a bullet hit on the planet; only the first
		// round checks that the impact effect appears at the bullet's (2, 2, 2).
		for (int i = 0; i < 4; i++)
		{
			EngineHost.Run(10f, 0.1f);
			EngineHost.Contact(bullet, planet); // keeps the planet awake
			EngineHost.Step();
			if (i == 0) Assert.True(GameObject.Find("BulletImpactEffect(Clone)").transform.position == new Vector3(2f, 2f, 2f));
		}
		// 1.5 s later a UFO has left the spawn at (0, 5, 0) and a laser shot exists; one bullet
		// contact must shoot the UFO down and switch off its light.
		EngineHost.Run(1.5f, 0.1f);
		GameObject ufo = GameObject.Find("Ufo(Clone)");
		Assert.True(ufo.transform.position != new Vector3(0f, 5f, 0f));
		Assert.NotNull(GameObject.Find("LaserShot(Clone)"));
		EngineHost.Contact(bullet, ufo);
		Assert.True(ufo.GetComponent<UfoInvaderController>().getIsShotDown());
		Assert.False(ufo.GetComponentInChildren<Light>().enabled);
		// Eight seconds on, a planet hit still leaves the level open; eleven more seconds must end
		// it with endId 1 and the red canvas shown.
		EngineHost.Run(8f, 0.1f);
		EngineHost.Contact(bullet, planet);
		Assert.False(gm.isGameEnded);
		EngineHost.Run(11f, 0.1f);
		Assert.True(gm.isGameEnded);
		Assert.Equal(1, gm.endId);
		Assert.True(GameObject.Find("RedCanvas").GetComponent<Canvas>().enabled);
		Assert.Empty(EngineHost.Errors);
	}
}
