/*
 * Office builds a scene of grabbables, and the tentacle's right clicks drive it: a click on an
 * item must hang the item under Handler in its hold rotation, and a bare click must let it go. The
 * first test walks eight items through that cycle. The second checks what taking or dropping each
 * kind changes: masses, colliders, glue balls, the phone cradle, the planet hologram and the
 * scroll limit.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GrabbingTests : LevelTest
{

	// The tentacle at (0, 0, 3) and one of each grabbable, turned away, with what their options look up.
	void Office()
	{
		Level("Office", () =>
		{
			Tentacle(new Vector3(0, 0, 3));
			Obj("LaserBeam", null, Grabbable<LaserPistolController>("PistolWithLaser"));
			Add<BoxCollider>(Grabbable<HammerController>("Hammer"));
			Add<BoxCollider>(Grabbable<RattleController>("Rattle"));
			Grabbable<ShakerController>("Shaker3000");
			Grabbable<SpaceGlueController>("SpaceGlue");
			Grabbable<Fiddlestick>("Fiddlestick");
			Grabbable<TestItem>("TestItem");
			Add<BoxCollider>(Obj("Glass", null, Grabbable<DefaultGrabbable>("PhotoFrame")));
			// The phone base stands at (1, 0, 3) under Phone, and the handle's handlePosition
			// points at it; the dropped handle must come to rest exactly on this position.
			GameObject phoneBase = Obj("PhoneBase", null, Obj("Phone"), new Vector3(1f, 0f, 3f));
			Grabbable<PhoneHandleController>("HandlePhone").GetComponent<PhoneHandleController>().handlePosition = phoneBase;
			GameObject panel = Obj("ToolScreenPanel");
			Add<RawImage>(Obj("Screen", null, panel));
			Add<ToolScreenController>(panel, t => t.glue = new Texture());
			Add<MeshRenderer>(Obj("PlanetPart1Hologram", null, null, new Vector3(0.2f, -0.5f, 3f)));
			Add<MeshRenderer>(Grabbable<PlannetPartController>("PlanetPart1"));
			EngineHost.RegisterResource("Prefabs/SpaceGlueBall", Add<Rigidbody>(Obj("SpaceGlueBall", "GlueBall")).gameObject);
			// Turns each object tagged Grabbable 180 degrees about y; for TestItem and PhotoFrame
			// the expected hold equals this turn.
			foreach (GameObject g in GameObject.FindGameObjectsWithTag("Grabbable")) g.transform.rotation = Quaternion.Euler(0, 180, 0);
		});
	}

	[Fact]
	public void RightClickTakesTheTouchedItemTurnsItToItsHoldAndDropsIt()
	{
		Office();
		// Each entry pairs an item name with the Euler angles it must show while held, within 0.1
		// degree.
		var holds = new (string item, Vector3 hold)[]
		{
			("Hammer", Vector3.zero), ("PistolWithLaser", new Vector3(0, 0, 20)), ("Shaker3000", new Vector3(270, 20, 50)),
			("SpaceGlue", new Vector3(125, 90, 0)), ("Fiddlestick", new Vector3(0, 0, 270)), ("PlanetPart1", new Vector3(270, 0, 0)),
			("TestItem", new Vector3(0, 180, 0)), ("PhotoFrame", new Vector3(0, 180, 0))
		};
		foreach (var (name, hold) in holds)
		{
			GameObject item = Find(name);
			var grabbable = item.GetComponent<GrabbaleController>();
			// Taking the item must leave it in use and not turning. Dropping it must leave it
			// unparented, not in use, non-kinematic and with every collider enabled.
			RightClick(item);
			Assert.Same(Find("Handler").transform, item.transform.parent);
			Assert.True(grabbable.isBeingUsed && !grabbable.isRotating, name);
			Assert.True(Quaternion.Angle(item.transform.rotation, Quaternion.Euler(hold)) < 0.1f, name);
			RightClick();
			Assert.Null(item.transform.parent);
			Assert.False(grabbable.isBeingUsed || item.GetComponent<Rigidbody>().isKinematic, name);
			Assert.All(item.GetComponents<Collider>(), c => Assert.True(c.enabled, name));
		}
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void EachGrabbablesPickupAndReleaseOptionsDoTheirPart()
	{
		Office();
		StartLevel();
		GameObject hammer = Find("Hammer"), rattle = Find("Rattle"), frame = Find("PhotoFrame"), glue = Find("SpaceGlue");
		RightClick(hammer);
		// While held, the hammer stays non-kinematic with its second collider on, and it gets mass
		// 9999 once dropped. The rattle instead has mass 0.1 with its second collider off while
		// held.
		Assert.True(!hammer.GetComponent<Rigidbody>().isKinematic && hammer.GetComponents<Collider>()[1].enabled);
		RightClick();
		Assert.Equal(9999f, hammer.GetComponent<Rigidbody>().mass);

		RightClick(rattle);
		Assert.True(rattle.GetComponent<Rigidbody>().mass == 0.1f && rattle.GetComponents<Collider>()[0].enabled && !rattle.GetComponents<Collider>()[1].enabled);
		RightClick();
		Assert.True(rattle.GetComponent<Rigidbody>().mass == 9999f && rattle.GetComponents<Collider>()[1].enabled);

		RightClick(frame);
		Assert.False(Find("Glass").GetComponent<Collider>().enabled);
		RightClick();
		Assert.True(Find("Glass").GetComponent<Collider>().enabled);

		// Glue balls fly while the left button is held.
		RightClick(glue);
		EngineHost.SetMouseButton(0, true);
		EngineHost.Run(0.5f);
		EngineHost.SetMouseButton(0, false);
		// The check accepts four to six glue balls after half a second, not an exact count.
		Assert.InRange(GameObject.FindGameObjectsWithTag("GlueBall").Length, 4, 6);
		RightClick();

		// The phone handle goes back onto its base.
		GameObject phone = Find("HandlePhone");
		RightClick(phone);
		RightClick();
		EngineHost.Run(0.5f);
		Assert.True(phone.transform.position == Find("PhoneBase").transform.position && phone.transform.parent == Find("Phone").transform);
		Assert.False(phone.GetComponent<Rigidbody>().isKinematic);

		// A planet part dropped over its hologram fits in and the tool screen asks for glue.
		GameObject part = Find("PlanetPart1");
		RightClick(part);
		RightClick();
		// The drop must put the part exactly on the hologram's (0.2, -0.5, 3), kinematic and in
		// position. It must also hide the hologram and set the screen's texture to the panel's
		// glue.
		Assert.True(part.transform.position == new Vector3(0.2f, -0.5f, 3f) && part.GetComponent<Rigidbody>().isKinematic && part.GetComponent<PlannetPartController>().getIsInPosition());
		Assert.False(Find("PlanetPart1Hologram").GetComponent<MeshRenderer>().enabled);
		Assert.Same(Find("ToolScreenPanel").GetComponent<ToolScreenController>().glue, Find("Screen").GetComponent<RawImage>().texture);
		// The fiddlestick keeps the tentacle off the violin's strings while held.
		RightClick(Find("Fiddlestick"));
		EngineHost.SetAxis("Mouse ScrollWheel", 1f);
		EngineHost.Step();
		// Compared to three decimals: with the fiddlestick held, one step of scroll brings
		// MouseFollower only to z 3.08. Once the fiddlestick is dropped, the same scroll takes it
		// to 4.59.
		Assert.Equal(3.08f, Find("MouseFollower").transform.position.z, 3);
		RightClick();
		Assert.Equal(4.59f, Find("MouseFollower").transform.position.z, 3);
		EngineHost.SetAxis("Mouse ScrollWheel", 0f);

		Assert.Empty(EngineHost.Errors);
	}
}
