/*
 * Drives tentacle scenes through EngineHost, which fakes mouse, buttons, axes, time and contacts,
 * and compares results with camera projections. The first test moves one tentacle end with mouse,
 * wheel and middle button, knocks it loose and waits for its return. The second builds parts by
 * hand and counts collisions reaching the Hits recorder.
 */
using UnityEngine;
using Xunit;

public class TentacleTests : LevelTest
{
	class Hits : MonoBehaviour
	{
		public int count;
		void OnCollisionEnter(Collision c) => count++;
	}

	/// <summary>
	/// World point under screen pixel (x, y) at the given distance from the main camera; every
	/// expected position is built from it.
	/// </summary>
	static Vector3 Under(float x, float y, float depth) => Camera.main.ScreenToWorldPoint(new Vector3(x, y, depth));

	[Fact]
	public void MouseMovesTentacleWheelAndMiddleButtonSetDepthWithinLimitsAndItComesBackWhenKnocked()
	{
		GameObject end = null;
		Load("Level1_Intern", () => { Add<Camera>(Obj("Main Camera", "MainCamera")); end = Tentacle(new Vector3(0, 0, 3)); });
		GameObject handler = GameObject.Find("Handler"), follower = GameObject.Find("MouseFollower");
		EngineHost.mousePosition = new Vector3(1440, 810, 0);
		EngineHost.Run(0.06f);
		Assert.True(end.transform.position == Under(1440, 810, 3) && handler.transform.position == end.transform.position);

		EngineHost.SetAxis("Mouse ScrollWheel", 1f);
		EngineHost.Run(0.1f);
		// Scrolling changes only depth; the follower keeps the same screen pixel.
		Assert.True(follower.transform.position == Under(1440, 810, 4.59f));
		EngineHost.SetAxis("Mouse ScrollWheel", -1f);
		EngineHost.Run(0.1f);
		Assert.True(follower.transform.position == Under(1440, 810, 1.21f));
		EngineHost.SetAxis("Mouse ScrollWheel", 0f);

		// Middle button held: moving the mouse up pushes the tentacle away instead of raising it.
		EngineHost.SetMouseButton(2, true);
		EngineHost.Step();
		EngineHost.mousePosition = new Vector3(1440, 910, 0);
		EngineHost.Step();
		// The 100 pixel upward move leaves the screen point at 810 and adds 1.0 to depth instead,
		// from 1.21 to 2.21.
		Assert.True(follower.transform.position == Under(1440, 810, 2.21f));
		EngineHost.SetMouseButton(2, false);
		EngineHost.Step();

		follower.GetComponent<TentacleController>().temporarilyDetach();
		EngineHost.Run(0.1f);
		// Soon after detaching, the follower trails its target by over 0.1 in z; a second later it
		// is back, now at pixel 910.
		Assert.True(follower.transform.position.z < Under(1440, 910, 2.21f).z - 0.1f);
		EngineHost.Run(1f);
		Assert.True(follower.transform.position == Under(1440, 910, 2.21f));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TentaclePartsHangOnTheirParentAndStopTouchingOtherTentacleParts()
	{
		GameObject root = Obj("Tentacle", "Tentacle"), part = Obj("Part", "Tentacle", root), tip = Obj("Tip", "Tentacle"), desk = Obj("Desk");
		foreach (GameObject go in new[] { root, part, tip, desk }) Add<BoxCollider>(go);
		Rigidbody body = Add<Rigidbody>(root);
		Add<CharacterJoint>(part);
		Add<TentaclePart>(part);
		Add<TentacleColliderIgnore>(tip);
		Hits rootHits = Add<Hits>(root), deskHits = Add<Hits>(desk);
		EngineHost.Step();
		// One Step links the part's joint to its parent's Rigidbody.
		Assert.Same(body, part.GetComponent<CharacterJoint>().connectedBody);

		for (int i = 0; i < 2; i++)
		{
			EngineHost.Contact(part, root);
			EngineHost.Contact(tip, root);
			EngineHost.Contact(part, desk);
			EngineHost.Contact(tip, desk);
		}
		// Four contacts reach root but only two register, while all four with the untagged desk
		// do.
		Assert.Equal(2, rootHits.count);
		Assert.Equal(4, deskHits.count);
	}
}
