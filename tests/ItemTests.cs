/*
 * Three item rules are checked in small scenes. The trash bin destroys a grabbable it touches and
 * brings a new one by delivery. An essential item away from its spot returns once it is no longer
 * in use. A desk item's fall to the floor counts only once.
 */
using UnityEngine;
using Xunit;

public class ItemTests : LevelTest
{
	[Fact]
	public void TrashedItemIsDestroyedAndADeliveryBringsANewOne()
	{
		GameObject bin = null, hammer = null, tentacle = null;
		var dropPoint = new Vector3(-8f, 3.88f, -6.47f);
		Load("Level1_Intern", () =>
		{
			bin = Obj("TrashBin");
			hammer = Obj("Hammer", "Grabbable");
			tentacle = Obj("TentacleEnd", "Tentacle");
			foreach (GameObject go in new[] { bin, hammer, tentacle }) Add<BoxCollider>(go);
			Add<ItemDestroy>(bin);
			GameObject delivery = Obj("Delivery");
			Add<DeliveryController>(Obj("Drone", null, delivery), d => d.dropPoint = dropPoint);
			EngineHost.RegisterResource("Prefabs/Delivery", delivery);
			EngineHost.RegisterResource("Prefabs/Hammer", Obj("Hammer", "Grabbable"));
		});
		EngineHost.Step();
		// The bin touches the tentacle and then the hammer, yet only the hammer must be destroyed;
		// a second later its replacement stands at the drone's dropPoint.
		EngineHost.ContactStay(bin, tentacle);
		EngineHost.ContactStay(bin, hammer);
		EngineHost.Step();
		Assert.True(tentacle && !hammer);
		Assert.NotNull(GameObject.Find("Delivery(Clone)"));

		EngineHost.Run(1f);
		Assert.True(GameObject.Find("Hammer(Clone)").transform.position == dropPoint);
		EngineHost.Run(1f);
		Assert.Null(GameObject.Find("Delivery(Clone)"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void EssentialItemOutOfTheRoomComesBackUnlessHeld()
	{
		GameObject item = Obj("Hammer", "Grabbable", null, new Vector3(10f, 0f, -6f));
		var grabbable = Add<TestItem>(item, g => g.isBeingUsed = true);
		Add<EssentialItemRespawner>(item);
		EngineHost.Run(0.1f);
		Assert.True(item.transform.position == new Vector3(10f, 0f, -6f));
		grabbable.isBeingUsed = false;
		EngineHost.Step();
		// While isBeingUsed was true the item stayed at (10, 0, -6); one step after the flag is
		// cleared it must be at (0.98, 0.26, -6.26).
		Assert.True(item.transform.position == new Vector3(0.98f, 0.26f, -6.26f));
	}

	[Fact]
	public void DeskItemKnockedToTheFloorCountsOnce()
	{
		GameObject item = null, floor = null, desk = null;
		Level("Level1_Intern", () =>
		{
			item = Obj("Mug");
			Add<KnockableDeskItem>(item);
			floor = Obj("Floor", "Floor");
			desk = Obj("Desk", "Desk");
		});
		EngineHost.Contact(item, desk);
		EngineHost.Contact(item, floor);
		// A second floor contact must leave scoreFactor3 at 1.
		EngineHost.Contact(item, floor);
		Assert.Equal(1f, gm.scoreFactor3);
	}
}
