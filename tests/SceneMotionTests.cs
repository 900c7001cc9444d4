using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene's small motions: arrows and wings turn, planets spin, slides shake, the arm is clamped, the fleet moves on
// B, the idle slider fills, and the camera switches its ignored lights off around its render.
public class SceneMotionTests : LevelTest
{
	// What the camera's render sees of the light (it runs after IgnoreLight on the camera).
	class RenderProbe : MonoBehaviour
	{
		public Light light;
		public bool litDuringRender = true;

		/// <summary>
		/// Records whether the light was on while the camera rendered.
		/// </summary>
		void OnPreRender() => litDuringRender = light.enabled;
	}

	[Fact]
	public void EachTurnsShakesClampsMovesOnItsKeyFillsOrSwitchesItsLightsAsItsCodeSays()
	{
		Random.InitState(3);
		Light light = null;
		Load("Scene", () =>
		{
			Manager();
			Add<ClockArrowRotator>(Obj("ClockArrow"));
			Add<Rigidbody>(Obj("MenuPlanet"), r => r.useGravity = false).gameObject.AddComponent<PlanetRandomRotator>();
			Add<SlideShake>(Obj("Slide", null, null, new Vector3(1f, 2f, 3f)));
			Add<DroneWings>(Obj("Wing"));
			GameObject arm = Obj("Arm", null, null, new Vector3(5f, 0f, 0f));
			Add<Rigidbody>(arm, r => { r.useGravity = false; r.velocity = new Vector3(0f, 0f, 1f); });
			Sound<RoboticArmLaser>(arm);
			Add<FenvidexApocalypse>(Obj("Fleet"));
			Add<FillIdle>(Add<Slider>(Obj("Slider")).gameObject, f => f.fill = Add<Image>(Obj("Fill")));
			light = Add<Light>(Obj("Lamp"));
			GameObject cam = Obj("Main Camera", "MainCamera");
			Add<Camera>(cam);
			Add<IgnoreLight>(cam, i => i.ignoredLights = new System.Collections.Generic.List<Light> { light });
			Add<RenderProbe>(cam, p => p.light = light);
		});
		EngineHost.Run(0.5f, 0.05f);

		// At 0.085° a step over 10 steps of 0.05 s, the arrow turns 0.85° backwards, which reads
		// as 359.15°.
		Assert.Equal(360f - 0.085f * 10, GameObject.Find("ClockArrow").transform.rotation.eulerAngles.z, 2);
		Assert.True(GameObject.Find("MenuPlanet").GetComponent<Rigidbody>().angularVelocity != Vector3.zero);
		Vector3 slide = GameObject.Find("Slide").transform.position;
		// The slide is shaken off its start but stays within 0.0021 of it.
		Assert.True(slide != new Vector3(1f, 2f, 3f) && Vector3.Distance(slide, new Vector3(1f, 2f, 3f)) < 0.0021f);
		Assert.True(Quaternion.Euler(0f, 10000f, 0f) == GameObject.Find("Wing").transform.rotation);
		GameObject armNow = GameObject.Find("Arm");
		// The arm starts at x 5 and is clamped to 1.1.
		Assert.Equal(1.1f, armNow.transform.position.x);
		Assert.Equal(0.5f, armNow.GetComponent<AudioSource>().volume, 3);
		Assert.Equal(Time.time / 10, GameObject.Find("Slider").GetComponent<Slider>().value, 4); // full at 10 s, then back
		Assert.Equal(0.5f * Time.time / 10, GameObject.Find("Fill").GetComponent<Image>().color.g, 4); // red towards the full green
		Assert.False(GameObject.Find("Main Camera").GetComponent<RenderProbe>().litDuringRender);
		// The light is back on once the render is over.
		Assert.True(light.enabled);

		Assert.Equal(0f, GameObject.Find("Fleet").transform.position.z);
		EngineHost.SetKey(KeyCode.B, true);
		EngineHost.Run(0.2f, 0.05f);
		// Holding B for 0.2 s moves the fleet 1 back in z.
		Assert.Equal(-1f, GameObject.Find("Fleet").transform.position.z, 3);
		Assert.Empty(EngineHost.Errors);
	}
}
