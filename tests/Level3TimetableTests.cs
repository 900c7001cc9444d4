/*
 * Builds a reduced robbery scene with timed alarm, riot and radio clips, then checks the alarm,
 * pistol delivery and wall-opening times and the Space skip. The skip test loops over two starts:
 * one at 10 s, before the pistol is due at 51 s, and one at 55 s, after it. It resets the engine
 * host before each load.
 */
using UnityEngine;
using Xunit;

// Level 3 (robbery), its timetable: the alarm at 33 s, the pistol delivered at 51 s, the wall opened at 66 s, and the
// Space skip that jumps ahead to the wall and delivers the pistol when none is on the desk.
public class Level3TimetableTests : LevelTest
{
	void Robbery()
	{
		Manager();
		Add<UnityEngine.UI.Image>(Obj("Fill", null, Obj("Bar", null, Obj("SkipCanvas"))));
		for (int i = 0; i < 6; i++) Add<TreeController>(Obj("Tree", "SpawnPoint"), t => t.diseaseEffect = Obj("Disease"));
		GameObject alarm = Obj("Alarm");
		Add<AudioSource>(alarm, a => a.clip = Clip(9f));
		Add<Alarm>(alarm);
		Obj("Light", null, alarm).SetActive(false);
		Sound<RadioController>(Obj("RadioModel"), r => { r.staticSound = Clip(); r.song5 = Clip(30f); });
		Wall();
		Add<AudioSource>(Obj("RiotSound"), a => a.clip = Clip(9f));
		Obj("ClockArrow");
		Obj("ClockArrow2");
		Prefab("Delivery", g => Add<DeliveryController>(Obj("Box", null, g), d => d.dropPoint = new Vector3(-9.13f, 3f, -6.47f)));
		Prefab("PistolWithLaser", null, "Grabbable");
	}

	[Fact]
	public void TheAlarmRingsAt33ThePistolComesAt51AndTheWallOpensAt66()
	{
		Load("Level3_Robbery", Robbery);
		StartLevel();
		// At 34 s the alarm plays with its light on; at 50 s there is no delivery yet, and by 52 s
		// the pistol is there; by 67 s the wall opens, the riot sound plays and Level3TimeSkip is
		// 1.
		EngineHost.Run(34f, 0.1f);
		GameObject alarm = GameObject.Find("Alarm");
		Assert.True(alarm.GetComponent<AudioSource>().isPlaying);
		Assert.True(alarm.transform.GetChild(0).gameObject.activeSelf);
		EngineHost.Run(16f, 0.1f);
		Assert.Null(GameObject.Find("Delivery(Clone)"));
		EngineHost.Run(2f, 0.1f);
		Assert.NotNull(GameObject.Find("PistolWithLaser(Clone)"));
		EngineHost.Run(15f, 0.1f);
		Assert.True(GameObject.Find("MechanicalWall").GetComponent<MechanicalWall>().getIsOpening());
		Assert.True(GameObject.Find("RiotSound").GetComponent<AudioSource>().isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("Level3TimeSkip"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void HoldingSpaceJumpsToTheWallAndDeliversThePistolOnlyIfNoneIsOnTheDesk()
	{
		foreach (float at in new[] { 10f, 55f })
		{
			EngineHost.Reset();
			Load("Level3_Robbery", Robbery);
			StartLevel();
			EngineHost.Run(at, 0.1f);
			// Held for 0.8 s, Space delivers only before 51 s, makes Said(6) true, sets radio
			// volume to 0.4, turns the second clock hand and removes the alarm; the wall opens
			// within 2.5 s more.
			EngineHost.SetKey(KeyCode.Space, true);
			EngineHost.Run(0.8f);
			Assert.Equal(at < 51f, GameObject.Find("Delivery(Clone)") != null);
			Assert.True(Said(6));
			Assert.Equal(0.4f, GameObject.Find("RadioModel").GetComponent<AudioSource>().volume, 3);
			Assert.True(GameObject.Find("ClockArrow2").transform.rotation != Quaternion.identity);
			Assert.Null(GameObject.Find("Alarm"));
			EngineHost.Run(2.5f, 0.1f);
			Assert.True(GameObject.Find("MechanicalWall").GetComponent<MechanicalWall>().getIsOpening());
			Assert.Empty(EngineHost.Errors);
		}
	}
}
