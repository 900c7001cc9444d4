/*
 * Builds the squeeze scene with Squeeze and checks three things: a heated diamond glows, the level
 * ends at full heat with the battleship firing, and pumping the lever cools the diamond. The lever
 * field links Squeeze to Swing, which spins the lever's rigidbody and asserts that its yaw returns
 * to 90 degrees after each swing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Level 4 (squeeze): the timetable heats diamonds; one at full heat loses the level to the battleship's shot, and pumping
// the lever through the squeezable's states cools the heating ones.
public class Level4Tests : LevelTest
{
	GameObject lever;

	// Three diamonds, the battleship (hidden) with its bullet spawn, the pump's lever and squeezable object.
	void Squeeze()
	{
		Manager();
		for (int i = 0; i < 3; i++) Add<DiamondController>(Add<MeshRenderer>(Obj("Diamond", "SpawnPoint")).gameObject);
		GameObject ship = Obj("BattleShip", null, Obj("BattleShipEndGame"));
		GameObject bullet = Obj("BattleShipBullet");
		// GameObject.Find returns only active objects, so the bullet reads as null until the ship
		// fires it.
		Sound<BattleShipBullet>(Obj("BattleShipBulletSpawn", null, ship, new Vector3(0f, 5f, 0f)), b => { b.bullet = bullet; b.shotSound = Clip(); });
		ship.SetActive(false);
		bullet.SetActive(false);
		GameObject squeezable = Obj("SqueezeableObject");
		Add<Squeezable>(squeezable);
		lever = Obj("PumpLever");
		lever.transform.rotation = Quaternion.Euler(0f, 90f, 0f); // set turned in the scene
		Add<Rigidbody>(lever, r => r.useGravity = false);
		Add<SqueezePumpLever>(lever, l => l.SqueezeableObject = squeezable);
	}

	static DiamondController[] Diamonds() => GameObject.FindGameObjectsWithTag("SpawnPoint").Select(d => d.GetComponent<DiamondController>()).ToArray();

	// The player swings the lever forward (odd swings) or back.
	void Swing(int n)
	{
		// ±3 rad/s about the lever's right axis for 0.4 s.
		lever.GetComponent<Rigidbody>().angularVelocity = lever.transform.right * (n % 2 == 1 ? 3f : -3f);
		EngineHost.Run(0.4f);
		Assert.Equal(90f, lever.transform.rotation.eulerAngles.y, 1);
	}

	[Fact]
	public void ADiamondSetHeatingGlowsAndAtFullHeatTheBattleshipAppearsAndFires()
	{
		Load("Level4_Squeeze", Squeeze);
		StartLevel();
		EngineHost.Run(7f, 0.1f);
		DiamondController diamond = Diamonds().Single(d => d.isHeatingUp);
		// 34 s after heating starts, scoreFactor1 is 85 to 90 and the diamond's green channel has
		// fallen to 0.1 to 0.15.
		EngineHost.Run(34f, 0.1f);
		Assert.InRange(gm.scoreFactor1, 85f, 90f);
		Assert.Equal(1f, gm.scoreFactor2);
		Assert.InRange(diamond.GetComponent<Renderer>().material.color.g, 0.1f, 0.15f);
		Assert.False(gm.isGameEnded);
		// At most 100 steps of 0.1 s until the level ends with scoreFactor1 at 100.
		for (int i = 0; i < 100 && !gm.isGameEnded; i++) EngineHost.Step(0.1f);
		Assert.True(gm.isGameEnded);
		Assert.Equal(100f, gm.scoreFactor1);
		Assert.True(GameObject.Find("BattleShipEndGame").transform.GetChild(0).gameObject.activeSelf);
		GameObject spawn = GameObject.Find("BattleShipBulletSpawn"), bullet = GameObject.Find("BattleShipBullet");
		Assert.Null(bullet);
		// 6.5 s later the bullet is active between z 1 and 20 at the spawn's height, with the shot
		// sound playing.
		EngineHost.Run(6.5f, 0.1f);
		bullet = GameObject.Find("BattleShipBullet");
		Assert.InRange(bullet.transform.position.z, 1f, 20f);
		Assert.Equal(spawn.transform.position.y, bullet.transform.position.y);
		Assert.True(spawn.GetComponent<AudioSource>().isPlaying);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void PumpingTheLeverThroughItsStatesCoolsTheDiamondWhichTheTimetableThenPassesOver()
	{
		Load("Level4_Squeeze", Squeeze);
		StartLevel();
		EngineHost.Run(16f, 0.1f);
		DiamondController diamond = Diamonds().Single(d => d.isHeatingUp);
		Transform squeezable = GameObject.Find("SqueezeableObject").transform;
		// Each swing squeezes y by 0.15, giving 0.85, 0.7, 0.55 and 0.4, with the diamond still
		// heating; the fifth restores 1, cools the diamond and blocks reheating.
		for (int n = 1; n <= 4; n++)
		{
			Swing(n);
			Assert.Equal(1f - 0.15f * n, squeezable.localScale.y, 3);
			Assert.True(diamond.isHeatingUp);
		}
		Swing(5);
		Assert.Equal(1f, squeezable.localScale.y);
		Assert.False(diamond.isHeatingUp);
		Assert.False(diamond.canBeHeated);
		// 7 s on, another diamond heats while this one is white again; 25 s after that it can be
		// heated again.
		EngineHost.Run(7f, 0.1f);
		Assert.False(diamond.isHeatingUp);
		Assert.Single(Diamonds(), d => d.isHeatingUp);
		Assert.Equal(Color.white, diamond.GetComponent<Renderer>().material.color);
		EngineHost.Run(25f, 0.1f);
		Assert.True(diamond.canBeHeated);
		Assert.False(gm.isGameEnded);
		Assert.Empty(EngineHost.Errors);
	}
}
