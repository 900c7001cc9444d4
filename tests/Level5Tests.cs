/*
 * Builds the drone room with DroneRoom and checks three things: joystick-led flight with the chain
 * following, the crystal's route from ground delivery through the chain and release button onto
 * the planet, and the end-of-time result set by the planet's crystal count. The tentacle drives
 * the stick only while in contact. A delivery occupying a spot switches that spot's collider off,
 * which is how the delivery test finds it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Level5Tests : LevelTest
{

	// The drone room: the wall that opens, three delivery spots with the ground's enter and exit points, the delivery prefab
	// carrying a crystal, the cubic planet and its counter, the joystick, the drone with its chain, the release button, the tentacle.
	void DroneRoom()
	{
		Level("Level5_Drone", () =>
		{
			Add<AudioSource>(Obj("MechanicalWall"));
			Add<MechanicalWall>(Find("MechanicalWall"), w =>
				(w.Central, w.UpperLeft, w.UpperRight, w.DownRight, w.DownLeft) = (Obj("Central"), Obj("UL"), Obj("UR"), Obj("DR"), Obj("DL")));
			// Spots at x = -6, -5 and -4.
			for (int i = 0; i < 3; i++) Add<BoxCollider>(Obj("Spot", "SpawnPoint", null, new Vector3(-6f + i, -2f, 4f)));
			Obj("EnterPoint", null, null, new Vector3(-8f, -2f, 5.76f));
			// A leaving delivery ends on this point's z of 8.
			Obj("ExitPoint", null, null, new Vector3(-8f, -2f, 8f));
			GameObject delivery = Obj("GroundDelivery"), crystal = Obj("Crystal", "Grabbable", delivery);
			Add<GroundDelivery>(delivery);
			Add<BoxCollider>(crystal);
			Add<AudioSource>(crystal);
			Add<Rigidbody>(crystal, r => (r.isKinematic, r.useGravity) = (true, false));
			Add<CrystalController>(crystal, c => c.pickUpSound = Clip());
			EngineHost.RegisterResource("Prefabs/GroundDelivery", delivery);
			Add<AudioSource>(Obj("Planet8_v2", null, null, new Vector3(0f, -10f, 0f)));
			Add<CubicPlanet>(Find("Planet8_v2"), p => p.crystalDestroyed = Clip());
			Add<Text>(Obj("Count", null, Obj("LeftPanel")));
			Add<BoxCollider>(Obj("DroneJoystickStick"));
			Add<Rigidbody>(Find("DroneJoystickStick"), r => r.useGravity = false);
			Add<DroneJoystick>(Find("DroneJoystickStick"));
			// The drone starts 0.5 above the chain start, the gap the flight test expects to stay.
			GameObject drone = Obj("Drone", null, null, new Vector3(0f, 1.5f, 0f)), chain = Obj("ChainBegin", null, null, new Vector3(0f, 1f, 0f));
			Add<DroneController>(drone);
			Add<DroneWings>(Obj("Wings", null, drone, drone.transform.position));
			Add<Rigidbody>(chain, r => r.isKinematic = true);
			Add<ChainBegin>(chain, c => c.target = drone);
			GameObject ring = Obj("Ring", null, chain, new Vector3(0f, 0.8f, 0f));
			Add<Rigidbody>(ring, r => r.isKinematic = true);
			Add<CharacterJoint>(ring);
			Add<ChaingRing>(ring);
			Obj("Hook", null, Obj("ChainEndGrab", null, ring, new Vector3(0f, 0.6f, 0f)));
			Add<ChainEnd>(Find("ChainEndGrab"));
			Add<BoxCollider>(Obj("ReleaseButton"));
			Add<AudioSource>(Find("ReleaseButton"));
			Add<DroneReleaseButton>(Find("ReleaseButton"), b => b.pressed = Clip());
			Add<BoxCollider>(Obj("TentacleEnd", "Tentacle"));
		});
	}

	[Fact]
	public void TentacleTiltsTheJoystickAndTheDroneFliesCarryingItsChain()
	{
		DroneRoom();
		StartLevel();
		EngineHost.Run(5f, 0.1f);
		Assert.True(Find("MechanicalWall").GetComponent<MechanicalWall>().getIsOpenExceptRight());
		GameObject stick = Find("DroneJoystickStick"), drone = Find("Drone"), tentacle = Find("TentacleEnd");
		Quaternion wings = Find("Wings").transform.localRotation;
		Assert.Same(Find("ChainBegin").GetComponent<Rigidbody>(), Find("Ring").GetComponent<CharacterJoint>().connectedBody);

		// In contact, 3 rad/s on x for 1 s tilts the stick only 19 to 24 degrees. The drone copies
		// its rotation and moves past z 1, with the chain start still 0.5 below and the wings
		// turned.
		EngineHost.Contact(tentacle, stick);
		stick.GetComponent<Rigidbody>().angularVelocity = new Vector3(3f, 0f, 0f);
		EngineHost.Run(1f);
		Assert.InRange(stick.transform.rotation.eulerAngles.x, 19f, 24f);
		Assert.True(drone.transform.rotation == stick.transform.rotation && drone.transform.position.z > 1f);
		Assert.True(Find("ChainBegin").transform.position - drone.transform.position == new Vector3(0f, -0.5f, 0f));
		Assert.True(Find("Wings").transform.localRotation != wings);

		// Without contact or spin the stick returns to within 0.5 degree of upright in 2 s, after
		// which the drone moves under 0.05 on z in a second.
		EngineHost.ContactExit(tentacle, stick);
		stick.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		EngineHost.Run(2f);
		float z = drone.transform.position.z;
		EngineHost.Run(1f);
		Assert.True(Quaternion.Angle(stick.transform.rotation, Quaternion.identity) < 0.5f && drone.transform.position.z - z < 0.05f);

		EngineHost.Contact(tentacle, stick);
		// A slight y spin along with the tilt still carries the drone more than 0.5 forward in a
		// second.
		stick.GetComponent<Rigidbody>().angularVelocity = new Vector3(3f, -0.05f, 0f);
		z = drone.transform.position.z;
		EngineHost.Run(1f);
		Assert.True(drone.transform.position.z - z > 0.5f);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void DeliveryBringsACrystalTheChainTakesItTheButtonDropsItOnThePlanetThatCountsIt()
	{
		DroneRoom();
		StartLevel();
		// By 16 s a delivery stands on the spot whose collider is off.
		EngineHost.Run(16f, 0.1f);
		GameObject delivery = Find("GroundDelivery(Clone)"), crystal = Find("Crystal");
		GameObject spot = System.Array.Find(GameObject.FindGameObjectsWithTag("SpawnPoint"), s => !s.GetComponent<Collider>().enabled);
		Assert.True(delivery.transform.position == spot.transform.position);

		// The chain end grabs the crystal onto the hook and disables its collider; 6 s later the
		// delivery has left to z 8 with x above -8, freeing the spot.
		EngineHost.Contact(Find("ChainEndGrab"), crystal);
		Assert.True(crystal.transform.parent == Find("Hook").transform && !crystal.GetComponent<Collider>().enabled);
		EngineHost.Run(6f, 0.1f);
		Assert.True(delivery.transform.position.z == 8f && delivery.transform.position.x > -8f && spot.GetComponent<Collider>().enabled);

		float y = crystal.transform.position.y;
		// A downward tentacle contact sinks the button below 0 in 0.1 s; by 0.5 s the crystal is
		// unparented and has fallen over 0.5, and the button is back at 0.
		EngineHost.Contact(Find("ReleaseButton"), Find("TentacleEnd"), new Vector3(0f, -2f, 0f));
		EngineHost.Run(0.1f);
		Assert.True(Find("ReleaseButton").transform.position.y < 0f);
		EngineHost.Run(0.4f);
		Assert.True(crystal.transform.parent == null && crystal.transform.position.y < y - 0.5f && Find("ReleaseButton").transform.position.y == 0f);
		EngineHost.Contact(Find("Planet8_v2"), crystal);
		// One step after planet contact the crystal is destroyed, the count reads 1 and
		// scoreFactor2 is 1.
		EngineHost.Step();
		Assert.True(!crystal && Find("Count").GetComponent<Text>().text == "1" && gm.scoreFactor2 == 1f);
		Assert.Empty(EngineHost.Errors);
	}

	[Theory]
	[InlineData(4, true)]
	[InlineData(5, false)]
	public void AtTheEndThePlanetWinsTheLevelWithFiveCrystalsAndLosesItWithFewer(int crystals, bool lost)
	{
		DroneRoom();
		StartLevel();
		// Crystals go straight to the planet, skipping delivery; four lose and five win.
		for (int i = 0; i < crystals; i++) EngineHost.Contact(Find("Planet8_v2"), Add<BoxCollider>(Obj("Crystal", "Grabbable")).gameObject);
		// Half-second steps: nothing ends by 314.5 s. By 315.5 s a loss has ended the level with
		// Said(7), while a win shows time up and the score screen.
		EngineHost.Run(314.5f, 0.5f);
		Assert.False(gm.isGameEnded);
		EngineHost.Run(1f, 0.5f);
		Assert.Equal(lost, gm.isGameEnded);
		Assert.Equal(lost, Said(7));
		Assert.Equal(!lost, gm.isTimeUp && gm.scoreScreen.activeSelf);
		Assert.Empty(EngineHost.Errors);
	}
}
