/*
 * Builds the robbery scene with Robbery and checks curing trees, the tree loss, robots walking,
 * dying and counting, and pistol fire. The sprayer field ties Robbery, Spray and the tests
 * together. Trees and Robots search by tag on each call, so they see only objects alive at that
 * moment. A right-click on the sprayer or pistol holds it before contacts or clicks act.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Level 3 (robbery): the timetable diseases trees that the held sprayer cures, the sixth diseased tree loses the level;
// robots walk to the desk and count, bullets that the held pistol fires kill them, and the wall closing at 189 s kills the rest.
public class Level3Tests : LevelTest
{
	GameObject sprayer;

	// What the timetable looks up up to 189 s: six trees, the desk, robot spawns and prefab, skip canvas, alarm, radio,
	// pistol delivery, wall and riot sound; the sprayer on the desk, whose nozzle collider stays on while it is held.
	void Robbery()
	{
		Manager();
		Add<Image>(Obj("Fill", null, Obj("Panel", null, Obj("SkipCanvas"))));
		for (int i = 0; i < 6; i++)
		{
			GameObject tree = Obj("Tree", "SpawnPoint", null, new Vector3(i, 0f, 5f));
			Add<BoxCollider>(tree);
			Add<TreeController>(tree, t => t.diseaseEffect = Obj("Disease", null, tree));
		}
		Obj("HologramDevice");
		Obj("RobotSpawn", "BugSpawnPoint", null, new Vector3(-10f, 0f, 0f));
		Obj("RobotSpawn", "BugSpawnPoint", null, new Vector3(10f, 0f, 0f));
		// The robot prefab carries the floorCollision tag that Robots searches; its gravity stays
		// off until a kill turns it on.
		Prefab("Robot2", g => { Add<BoxCollider>(g); Add<Rigidbody>(g, r => r.useGravity = false); Add<RobotController>(g); }, "floorCollision");
		Obj("Light", null, Sound<Alarm>(Obj("Alarm")).gameObject);
		Sound<RadioController>(Obj("RadioModel"), r => r.staticSound = Clip());
		Prefab("Delivery", g => Add<DeliveryController>(Obj("Drone", null, g)));
		Prefab("PistolWithLaser", g =>
		{
			Add<Rigidbody>(g, r => r.useGravity = false);
			Add<BoxCollider>(g);
			Add<LaserPistolController>(g);
			Obj("Laser", null, g).transform.localRotation = Quaternion.Euler(0f, 0f, -20f); // level once the pistol turns to its hold
		}, "Grabbable");
		Prefab("PistolBullet", g => { Add<BoxCollider>(g); Add<Rigidbody>(g, r => r.useGravity = false); Add<PistolBulletController>(g); }, "Bullet");
		Prefab("BulletImpactEffect", g => { Add<ParticleSystem>(g); Add<ParticlePistolShot>(g); });
		Wall();
		Add<AudioSource>(Obj("RiotSound"));
		sprayer = Obj("Sprayer", "Grabbable");
		Add<Rigidbody>(sprayer, r => r.useGravity = false);
		Add<BoxCollider>(sprayer);
		Add<DefaultGrabbable>(sprayer);
		Add<BoxCollider>(Obj("Nozzle", null, sprayer));
	}

	/// <summary>
	/// Only the six trees carry the SpawnPoint tag in this scene.
	/// </summary>
	static TreeController[] Trees() => GameObject.FindGameObjectsWithTag("SpawnPoint").Select(t => t.GetComponent<TreeController>()).ToArray();

	static RobotController[] Robots() => GameObject.FindGameObjectsWithTag("floorCollision").Select(r => r.GetComponent<RobotController>()).ToArray();

	// The held sprayer touches every tree.
	void Spray()
	{
		// Cures only while the sprayer is held, so callers right-click it first.
		foreach (TreeController tree in Trees()) EngineHost.Contact(sprayer, tree.gameObject);
	}

	[Fact]
	public void TimetableDiseasesATreeThatTheHeldSprayerCuresAndALooseOneDoesNot()
	{
		Load("Level3_Robbery", Robbery);
		StartLevel();
		Assert.DoesNotContain(Trees(), t => t.getIsDiseased() || t.diseaseEffect.activeSelf);
		EngineHost.Run(5.5f, 0.1f);
		// By 5.5 s exactly one tree is diseased; contact from the loose sprayer leaves it so, and
		// after holding the sprayer the same contact cures it and hides its effect.
		TreeController tree = Trees().Single(t => t.getIsDiseased());
		Assert.True(tree.diseaseEffect.activeSelf);
		EngineHost.Contact(sprayer, tree.gameObject);
		Assert.True(tree.getIsDiseased());
		RightClick(sprayer, 0.3f, 0.05f);
		EngineHost.Contact(sprayer, tree.gameObject);
		Assert.False(tree.getIsDiseased());
		Assert.False(tree.diseaseEffect.activeSelf);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheTreeLeavingOneHealthyCountsAndTheSixthDiseasedLosesTheLevel()
	{
		Load("Level3_Robbery", Robbery);
		StartLevel();
		// At 86 s four trees are diseased and scoreFactor2 is 0; the fifth by 88 s raises it to 1
		// with one tree left healthy, and the sixth ends the level by 103 s.
		EngineHost.Run(86f, 0.1f);
		Assert.Equal(4, Trees().Count(t => t.getIsDiseased()));
		Assert.Equal(0f, gm.scoreFactor2);
		EngineHost.Run(2f, 0.1f);
		Assert.Equal(5, Trees().Count(t => t.getIsDiseased()));
		Assert.Equal(1f, gm.scoreFactor2);
		Assert.False(gm.isGameEnded);
		EngineHost.Run(15f, 0.1f);
		Assert.True(gm.isGameEnded);
		Assert.Equal(1, gm.endId);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void RobotsWalkToTheDeskAndCountABulletKillsOneAndTheClosingWallKillsTheRest()
	{
		Load("Level3_Robbery", Robbery);
		StartLevel();
		// Holding the sprayer for the whole test lets Spray keep trees cured, so the level never
		// ends through the tree loss.
		RightClick(sprayer, 0.3f, 0.05f);
		EngineHost.Run(75f, 0.1f);
		RobotController first = Robots().Single();
		Vector3 start = first.transform.position;
		// Over 7 s the first robot walks 3 to 4 units.
		EngineHost.Run(7f, 0.1f);
		Assert.InRange(Vector3.Distance(start, first.transform.position), 3f, 4f);
		RobotController second = Robots().Single(r => r != first);
		// A fresh Bullet-tagged object touching the second robot kills it and turns its gravity
		// on.
		EngineHost.Contact(Obj("Bullet", "Bullet"), second.gameObject);
		Assert.True(second.getIsDead());
		Assert.True(second.GetComponent<Rigidbody>().useGravity);
		Spray();
		EngineHost.Run(11f, 0.1f);
		Assert.True(first == null);
		// By 93 s the first robot has reached the desk and gone, counted as scoreFactor1 = 1.
		Assert.Equal(1f, gm.scoreFactor1);
		// Four 24 s rounds with spraying carry the clock to 189 s, and 1.5 s more is past the
		// wall's closing. At least three robots then remain, all dead, and they stay put for 6 s.
		for (int i = 0; i < 4; i++)
		{
			EngineHost.Run(24f, 0.1f);
			Spray();
		}
		EngineHost.Run(1.5f, 0.1f);
		Assert.True(Robots().Length > 2);
		Assert.All(Robots(), r => Assert.True(r.getIsDead()));
		float[] xs = Robots().Select(r => r.transform.position.x).ToArray();
		EngineHost.Run(6f, 0.1f);
		Assert.Equal(xs, Robots().Select(r => r.transform.position.x));
		Assert.False(gm.isGameEnded);
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>
	/// Down for one step and up for the next, so the press and release fall on separate frames.
	/// </summary>
	static void LeftClick()
	{
		EngineHost.SetMouseButton(0, true);
		EngineHost.Step();
		EngineHost.SetMouseButton(0, false);
		EngineHost.Step();
	}

	[Fact]
	public void TheHeldPistolFiresABulletThatKillsAWalkingRobotAndALyingOneFiresNothing()
	{
		Load("Level3_Robbery", Robbery);
		StartLevel();
		EngineHost.Run(57.5f, 0.1f);
		GameObject pistol = Find("PistolWithLaser(Clone)");
		// The pistol is on the desk by 57.5 s, but a click before holding it fires nothing.
		LeftClick();
		Assert.Null(Find("PistolBullet(Clone)"));
		RightClick(pistol);
		EngineHost.Run(18f, 0.1f);
		RobotController robot = Robots().Single();
		LeftClick();
		GameObject bullet = Find("PistolBullet(Clone)");
		// Steps of 0.01 s, at most 100, until the bullet is within 0.3 of the robot.
		for (int i = 0; i < 100 && Vector3.Distance(bullet.transform.position, robot.transform.position) > 0.3f; i++) EngineHost.Step(0.01f);
		Assert.InRange(Vector3.Distance(bullet.transform.position, robot.transform.position), 0f, 0.3f);
		EngineHost.Contact(bullet, robot.gameObject);
		Assert.True(robot.getIsDead());
		float y = robot.transform.position.y;
		// Once killed, the robot falls more than 0.5 in half a second, and one Bullet-tagged
		// object exists.
		EngineHost.Run(0.5f);
		Assert.True(robot.transform.position.y < y - 0.5f);
		Assert.Single(GameObject.FindGameObjectsWithTag("Bullet"));
		Assert.Empty(EngineHost.Errors);
	}
}
