/*
 * Soundwave builds a scene with eight violin strings, a fiddlestick, a phone handle in its cradle
 * and a radio. The tests play it by holding the fiddlestick and touching strings one step apart.
 * The shown array maps each displayed pattern texture back to its strings, so PlayTwoPatterns can
 * read the panel and play what it asks for. Happiness is the text of the left panel's Happiness
 * child, and the tests check its number at fixed times.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Level 11 (soundwave): violin strings played in the shown pattern make the planet happy; the phone and the radio's
// noise drain it; the planet's panel decides the end.
public class Level11Tests : LevelTest
{
	/// <summary>
	/// Row i holds the strings of the pattern whose picture is shown[i]. Soundwave gives each
	/// pattern's A and B pictures the same texture, so one index covers both.
	/// </summary>
	static readonly int[][] patterns = { new[] { 1, 2, 3, 4 }, new[] { 4, 3, 2, 1 }, new[] { 5, 6, 7, 8 }, new[] { 8, 7, 6, 5 } };
	readonly Texture[] shown = { new Texture(), new Texture(), new Texture(), new Texture() };
	GameObject fiddle, phone, cradle;
	NoiseSource noise;

	void Soundwave()
	{
		Manager();
		Add<Camera>(Obj("Main Camera", "MainCamera", null, new Vector3(0f, 1f, -10f)));
		Add<TentacleController>(Obj("MouseFollower"));
		GameObject strings = Obj("RightPanelMask");
		Add<RawImage>(Obj("Image", null, strings));
		Sound<PanelViolinStrings>(strings, p =>
		{
			p.pattern1 = p.pattern2 = p.pattern3 = p.pattern4 = Clip(3f);
			p.pattern1A = p.pattern1B = shown[0]; p.pattern2A = p.pattern2B = shown[1]; p.pattern3A = p.pattern3B = shown[2]; p.pattern4A = p.pattern4B = shown[3];
		});
		GameObject planet = Obj("LeftPanelMask");
		Add<RawImage>(Obj("Image", null, planet));
		Add<Text>(Obj("Happiness", null, planet));
		Add<PanelMusicPlanet>(planet);
		noise = Add<NoiseSource>(Obj("MiddlePanelMask"), n => { n.phoneTex = new Texture(); n.radioTex = new Texture(); n.emptyTex = new Texture(); });
		Add<RawImage>(Obj("Image", null, noise.gameObject));
		// Strings are named String_1 to String_8 to match the numbers in patterns.
		for (int i = 1; i <= 8; i++) Add<BoxCollider>(Sound<ViolinString>(Obj("String_" + i), s => s.stringSound = Clip(0.05f)).gameObject);
		fiddle = Obj("ViolinFiddlestick", "Grabbable");
		Add<BoxCollider>(fiddle);
		Add<Rigidbody>(fiddle);
		Add<Fiddlestick>(fiddle);
		cradle = Obj("PhoneHandleOrigin", "PhoneHandleOrigin", Obj("Phone"), new Vector3(2f, 0f, 0f));
		// The handle starts on the cradle's world position, (2, 0, 0) under Phone, where it must
		// be again after being dropped.
		phone = Obj("HandlePhone", "Grabbable", null, cradle.transform.position);
		Add<BoxCollider>(phone);
		Add<Rigidbody>(phone, r => r.useGravity = false);
		Sound<PhoneHandleController>(phone, p => p.handlePosition = cradle);
		Sound<RadioController>(Obj("RadioModel"), r => { r.staticSound = Clip(); r.song10 = Clip(60f); r.forestChill = Clip(5f); });
	}

	static string Happiness => GameObject.Find("LeftPanelMask").GetComponentInChildren<Text>().text;

	// The fiddlestick held by the tentacle plays these strings, one a frame.
	void Play(params int[] strings)
	{
		foreach (int s in strings)
		{
			EngineHost.Contact(fiddle, GameObject.Find("String_" + s));
			EngineHost.Step();
		}
	}

	// It plays the pattern that the panel shows until two patterns were played.
	void PlayTwoPatterns()
	{
		// Makes at most three tries; each waits a second and plays the pattern looked up from the
		// panel's current image, stopping once happiness reads 100.
		for (int n = 0; n < 3 && Happiness != "100"; n++)
		{
			EngineHost.Run(1f, 0.05f);
			Play(patterns[System.Array.IndexOf(shown, GameObject.Find("RightPanelMask").GetComponentInChildren<RawImage>().texture)]);
		}
		Assert.Equal("100", Happiness);
	}

	[Fact]
	public void StringsPlayedInTheShownPatternPlayItRaiseComboAndHappinessAndAfterTwoTheLevelActionsOpen()
	{
		Load("Level11_Soundwave", Soundwave);
		StartLevel();
		EngineHost.Run(6f, 0.1f);
		Assert.Equal("60", Happiness);
		RightClick(fiddle, 0.3f, 0.05f);
		Play(1, 2, 3);
		Assert.Equal("60", Happiness); // three notes of the four
		EngineHost.Run(1f, 0.05f); // longer than the 0.85 s reset, which the first right note stopped
		Play(4);
		// The completed pattern must raise happiness from 60 to 80, start the strings panel's
		// audio and leave scoreFactor2 at 1.
		Assert.Equal("80", Happiness);
		Assert.True(GameObject.Find("RightPanelMask").GetComponent<AudioSource>().isPlaying);
		Assert.Equal(1f, gm.scoreFactor2);
		Play(2); // no pattern starts with it: a wrong note ends the combo
		PlayTwoPatterns();
		Assert.Equal(1f, gm.scoreFactor2);
		EngineHost.Run(5.5f, 0.1f);
		Assert.Equal(noise.phoneTex, noise.GetComponentInChildren<RawImage>().texture);
		Assert.True(Said(2));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheRingingPhoneDrainsHappinessUntilPickedUpThenReturnsToItsCradleAndTheRadioNoiseDrainsToo()
	{
		Load("Level11_Soundwave", Soundwave);
		StartLevel();
		RightClick(fiddle, 0.3f, 0.05f);
		PlayTwoPatterns();
		RightClick(null, 0.3f, 0.05f);
		EngineHost.Run(7f, 0.1f);
		Assert.Equal("88", Happiness); // 6 each 1.5 s from the ring at 5 s
		// The handler is moved to (0, 1, 0) before the phone is taken. While the handle is held
		// for 3 s, happiness stays 88, and dropping it turns the middle panel to its empty
		// texture.
		handler.transform.position = new Vector3(0f, 1f, 0f);
		RightClick(phone, 0.3f, 0.05f);
		EngineHost.Run(3f, 0.1f);
		Assert.Equal("88", Happiness);
		RightClick(null, 0.3f, 0.05f);
		Assert.Equal(noise.emptyTex, noise.GetComponentInChildren<RawImage>().texture);
		EngineHost.Run(1f, 0.1f);
		// One second after the drop the handle must be back on the cradle. After 19 s more the
		// radio texture shows and happiness has fallen from 88 to 84.
		Assert.True(phone.transform.position == cradle.transform.position);
		EngineHost.Run(19f, 0.1f);
		Assert.Equal(noise.radioTex, noise.GetComponentInChildren<RawImage>().texture);
		Assert.Equal("84", Happiness);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ThePlanetLosesAt225sBelow250AndAtZeroHappiness()
	{
		Load("Level11_Soundwave", Soundwave);
		StartLevel();
		// With no playing, 229 s must leave the level open, and 1.5 s more must end it with endId
		// 1 and scoreFactor1 at 60.
		EngineHost.Run(229f, 0.1f);
		Assert.False(gm.isGameEnded);
		EngineHost.Run(1.5f, 0.1f);
		Assert.Equal(1, gm.endId);
		Assert.Equal(60f, gm.scoreFactor1);

		EngineHost.Reset();
		Load("Level11_Soundwave", Soundwave);
		StartLevel();
		RightClick(fiddle, 0.3f, 0.05f);
		PlayTwoPatterns();
		// After two patterns, 33 s must end the level with endId 2.
		EngineHost.Run(33f, 0.1f);
		Assert.True(gm.isGameEnded);
		Assert.Equal(2, gm.endId);
		Assert.Empty(EngineHost.Errors);
	}

	// Nothing in the scripts calls the phantom: the scene's event does, so the test plays that part.
	[Fact]
	public void PhantomFiddlestickFollowsTheFiddlestickWithItsColliderOnlyWhileActivated()
	{
		Load("Level11_Soundwave", Soundwave);
		GameObject phantom = Obj("PhantomFiddlestick", null, null, new Vector3(5f, 0f, 0f));
		phantom.transform.rotation = Quaternion.Euler(0f, 0f, 30f);
		Add<BoxCollider>(phantom, c => c.enabled = false);
		PhantomFiddlestick p = Add<PhantomFiddlestick>(phantom);
		EngineHost.Step();
		p.activate();
		fiddle.transform.position = new Vector3(1f, 2f, 3f);
		// The rotation is set to identity before the step, yet the 30 degree z turn the phantom
		// was built with is expected back, along with an offset of (0.5, 0, 0) from the
		// fiddlestick.
		phantom.transform.rotation = Quaternion.identity;
		EngineHost.Step();
		Vector3 followed = phantom.transform.position;
		Assert.True(followed == fiddle.transform.position + new Vector3(0.5f, 0f, 0f));
		Assert.True(phantom.transform.rotation == Quaternion.Euler(0f, 0f, 30f));
		Assert.True(phantom.GetComponent<Collider>().enabled);
		p.deactivate();
		fiddle.transform.position = Vector3.zero;
		// After deactivate, moving the fiddlestick must leave the phantom in place and its
		// collider off.
		EngineHost.Step();
		Assert.True(phantom.transform.position == followed);
		Assert.False(phantom.GetComponent<Collider>().enabled);
		Assert.Empty(EngineHost.Errors);
	}
}
