/*
 * Drives the three main-menu options controllers and the in-game options panel through the engine
 * host. Each test seeds PlayerPrefs, builds a panel with its widgets, and steps once so the
 * controller loads the saved values into the widgets. It then calls the setters and checks both
 * the saved keys and the live audio or engine state. The asserted pairs show each volume slider
 * holds half of its saved value, so a slider at 0.25 saves 0.5. The in-game panel comes from
 * PauseLoadingTests.Level and is opened through the pause canvas, so its test relies on the order
 * pauseGame, options, Step.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The options panels of the main menu (audio, video, gameplay) and of a paused level, and SFX volume.
public class OptionsTests : HostTest
{
	/// <summary>
	/// Builds a dropdown holding the given number of options labelled 0, 1, 2 and so on, so a
	/// controller choosing an index has that many entries; PauseLoadingTests uses it too.
	/// </summary>
	internal static Dropdown Dropdown(GameObject g, int options) =>
		Add<Dropdown>(g, d => d.options = Enumerable.Range(0, options).Select(i => new Dropdown.OptionData(i.ToString())).ToList());

	[Fact]
	public void AudioOptionsReadSavedValuesSaveRadioAIAndSfxVolumesAndSubtitlesAndApplyThem()
	{
		// Saved volumes of 0.4, 1.2 and 0.5 are expected back on the sliders as 0.2, 0.6 and 0.25,
		// and a saved 0 must turn off the subtitle toggle that starts on.
		PlayerPrefs.SetFloat("RadioVolume", 0.4f);
		PlayerPrefs.SetFloat("AIVolume", 1.2f);
		PlayerPrefs.SetFloat("SFXVolume", 0.5f);
		PlayerPrefs.SetInt("AISubtitles", 0);
		GameObject w = Obj("Widgets"), arrow = Obj("RadioArrow"), sfx = Obj("Printer");
		// The printer carries an SFXmodifier and starts at 0.8, so after start its volume is the
		// saved SFX volume times 0.8: 0.5 × 0.8 = 0.4.
		AudioSource radio = MenuTests.Radio().GetComponent<AudioSource>(), printer = Add<AudioSource>(sfx, a => a.volume = 0.8f);
		Add<SFXmodifier>(sfx);
		GameObject panel = Obj("OptionsPanelAudio");
		AudioSource click = Add<AudioSource>(panel);
		OptionsController o = Add<OptionsController>(panel, x =>
		{
			x.changeSound = Clip();
			x.radioSlider = Add<Slider>(w);
			x.aiSlider = Add<Slider>(w);
			x.sfxSlider = Add<Slider>(w);
			x.aiSubtitles = Add<Toggle>(w, t => t.isOn = true);
			x.radioVolArrow = arrow;
			x.AIVolArrow = Obj("AIArrow");
			x.radio = radio.gameObject;
		});
		// One step runs the controller's start, which loads the saved values into the widgets and
		// applies them to the radio and the printer.
		EngineHost.Step();
		Assert.Equal(new[] { 0.2f, 0.6f, 0.25f }, new[] { o.radioSlider.value, o.aiSlider.value, o.sfxSlider.value });
		Assert.False(o.aiSubtitles.isOn);
		Assert.Equal(0.5f * 0.8f, printer.volume, 4);
		Assert.Equal(0.3f * 0.4f, radio.volume, 4); // song 10

		// Slider values 0.25, 0.1 and 0.1 save as 0.5, 0.2 and 0.2; the radio then plays at 0.3 ×
		// 0.5 and the printer at 0.2 × 0.8.
		o.setRadioVolume(0.25f);
		o.setAIVolume(0.1f);
		o.setSFXVolume(0.1f);
		o.setAISubtitles(true);
		Assert.False(click.isPlaying); // no click in the panel's first half second
		EngineHost.Step();
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("RadioVolume"));
		Assert.Equal(0.2f, PlayerPrefs.GetFloat("AIVolume"));
		Assert.Equal(1, PlayerPrefs.GetInt("AISubtitles"));
		Assert.Equal(0.3f * 0.5f, radio.volume, 4);
		Assert.Equal(0.2f * 0.8f, printer.volume, 4);
		// The radio arrow is read back as an Euler z angle, so a turn of −75 degrees shows as 285.
		Assert.Equal(360f - 75f, arrow.transform.rotation.eulerAngles.z, 2);
		// Waiting past the first half second lets the next setter play the panel's click, which
		// the earlier setters did not.
		EngineHost.Run(0.6f);
		o.setAISubtitles(false);
		Assert.True(click.isPlaying);
		// The default of 1 makes this check fail if the key were missing instead of saved as 0.
		Assert.Equal(0, PlayerPrefs.GetInt("AISubtitles", 1));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void VideoAndGameplayOptionsReadSavedValuesSaveAndApplyEachSetting()
	{
		// The saved index 1 must come back as the resolution dropdown's value, among three options
		// the controller fills in itself.
		PlayerPrefs.SetFloat("ResolutionIndex", 1f);
		QualitySettings.antiAliasing = 4; // the engine's, with none saved
		PlayerPrefs.SetFloat("vSyncOption", 0f); // the first option saved, where the engine has 1
		PlayerPrefs.SetFloat("QualityTexture", 1f);
		PlayerPrefs.SetFloat("ScrollSensitivity", 0.7f);
		PlayerPrefs.SetInt("DifficultySetting", 2);
		PlayerPrefs.SetInt("KeyboardSetting", 1);
		PlayerPrefs.SetInt("AlternativeTentacleZ", 0);
		GameObject w = Obj("Widgets");
		GameObject videoPanel = Obj("OptionsPanelVideo"), gameplayPanel = Obj("OptionsPanelGameplay");
		Add<AudioSource>(videoPanel);
		Add<AudioSource>(gameplayPanel);
		OptionsVideoController v = Add<OptionsVideoController>(videoPanel, x =>
		{
			x.fullscreenToggle = Add<Toggle>(w);
			x.resolutionDropdown = Add<Dropdown>(w);
			x.antialiasingDropdown = Dropdown(w, 4);
			x.vSyncDropdown = Dropdown(w, 3);
			x.qualityTextureDropdown = Dropdown(w, 4);
		});
		OptionsGameplay g = Add<OptionsGameplay>(gameplayPanel, x =>
		{
			x.scrollSlider = Add<Slider>(w);
			x.difficultyDropdown = Dropdown(w, 3);
			x.keyboardDropdown = Dropdown(w, 2);
			x.cursorLock = Add<Toggle>(w);
			x.tentacleZControl = Add<Toggle>(w, t => t.isOn = true);
		});
		EngineHost.Step();
		Assert.True(v.fullscreenToggle.isOn);
		Assert.Equal(3, v.resolutionDropdown.options.Count);
		// The engine's antialiasing of 4, with none saved, shows as index 2, and the saved texture
		// index 1 shows as 1.
		Assert.Equal(new[] { 1, 2, 0, 1 }, new[] { v.resolutionDropdown.value, v.antialiasingDropdown.value, v.vSyncDropdown.value, v.qualityTextureDropdown.value });
		Assert.Equal(0.7f, g.scrollSlider.value);
		Assert.Equal(new[] { 2, 1 }, new[] { g.difficultyDropdown.value, g.keyboardDropdown.value });
		Assert.False(g.tentacleZControl.isOn);
		Assert.Equal(CursorLockMode.Confined, Cursor.lockState);

		// Resolution index 0 gives 1280×720 and is saved under ResolutionIndex as a float.
		v.resolutionDropdown.value = 0;
		v.setResolution(true);
		Assert.Equal((1280, 720, 0f), (Screen.width, Screen.height, PlayerPrefs.GetFloat("ResolutionIndex", -1f)));
		// Each dropdown value is set before its setter is called, and the asserts follow the
		// dropdown: index 3 gives an antialiasing of 8, vSync index 0 a vSyncCount of 0, and
		// texture index 2 a masterTextureLimit of 2.
		v.antialiasingDropdown.value = 3;
		v.setAntialiasing(0f);
		v.vSyncDropdown.value = 0;
		v.setVSync(0);
		v.qualityTextureDropdown.value = 2;
		v.setQualityTexture(0);
		Assert.Equal((8, 0, 2), (QualitySettings.antiAliasing, QualitySettings.vSyncCount, QualitySettings.masterTextureLimit));
		Assert.Equal(new[] { 3f, 0f, 2f }, new[] { "AntiAliasing", "vSyncOption", "QualityTexture" }.Select(k => PlayerPrefs.GetFloat(k, -1f)));
		// Leaving fullscreen saves 0 under Fullscreen and leaves a screen width of 1920.
		v.setFullscreen(false);
		Assert.Equal((false, 1920, 0), (Screen.fullScreen, Screen.width, PlayerPrefs.GetInt("Fullscreen", -1)));

		// The scroll value 0.3 is saved as given, unlike the volumes, which are doubled.
		g.setScrollSlider(0.3f);
		g.difficultyDropdown.value = 1;
		g.setDifficulty();
		g.keyboardDropdown.value = 0;
		g.setKeyboardSettings(0f);
		g.setAlternativeTentacleZ(true);
		// In the menu, turning the lock on confines the cursor; the in-game panel locks it
		// instead.
		g.setCursorLock(false);
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
		Assert.Equal(0, PlayerPrefs.GetInt("CursorLocked", -1));
		g.setCursorLock(true);
		Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("ScrollSensitivity"));
		Assert.Equal(new[] { 1, 0, 1, 1 }, new[] { "DifficultySetting", "KeyboardSetting", "AlternativeTentacleZ", "CursorLocked" }.Select(k => PlayerPrefs.GetInt(k, -1)));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void InGameOptionsOpenFromThePauseReadSavedValuesAndApplyEachSetting()
	{
		// Saved radio 0.4 and AI 0.6 are expected on the sliders as 0.2 and 0.3; no SFX volume is
		// saved here, yet the SFX slider is expected at 0.5.
		PlayerPrefs.SetFloat("RadioVolume", 0.4f);
		PlayerPrefs.SetFloat("AIVolume", 0.6f);
		PlayerPrefs.SetFloat("ScrollSensitivity", 0.7f);
		PlayerPrefs.SetInt("CursorLocked", 0);
		PlayerPrefs.SetInt("KeyboardSetting", 2);
		PlayerPrefs.SetInt("AlternativeTentacleZ", 0);
		PauseCanvas c = PauseLoadingTests.Level();
		OptionsInGameController o = c.optionsPanel.GetComponent<OptionsInGameController>();
		AudioSource radio = GameObject.Find("RadioModel").GetComponent<AudioSource>(), ai = GameObject.Find("AIHelper").GetComponent<AudioSource>();
		AIHelper helper = ai.GetComponent<AIHelper>();
		EngineHost.Step();
		Assert.False(c.optionsPanel.activeSelf);
		// The panel is opened only after pausing; one step later it is active and its widgets hold
		// the saved values.
		GameManager.instance.pauseGame();
		c.options();
		EngineHost.Step();
		Assert.True(c.optionsPanel.activeSelf);
		Assert.Equal(new[] { 0.2f, 0.3f, 0.5f, 0.7f }, new[] { o.radioSlider.value, o.aiSlider.value, o.sfxSlider.value, o.scrollSlider.value });
		Assert.Equal(new[] { true, true, false, false }, new[] { o.aiSubtitles.isOn, o.fullscreenToggle.isOn, o.cursorLock.isOn, o.tentacleZControl.isOn });
		Assert.Equal(2, o.keyboardDropdown.value);

		// A line is set playing first, so the subtitle toggle is seen to switch the text of a line
		// in progress.
		helper.playAudio(0);
		o.setRadioVolume(0.25f);
		o.setAIVolume(0.1f);
		o.setSFXVolume(0.2f);
		o.setScrollSlider(0.9f);
		o.setAISubtitles(false);
		Assert.Equal(0.3f * 0.5f, radio.volume, 4);
		// The AI source keeps Unity's default volume of 1, so its volume equals the saved AI
		// value, 0.2.
		Assert.Equal(0.2f, ai.volume, 4);
		Assert.False(helper.subtitleText.enabled);
		o.setAISubtitles(true);
		Assert.True(helper.subtitleText.enabled);
		o.setFullscreen(false);
		Assert.False(Screen.fullScreen);
		o.setCursorLock(true);
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		o.setAlternativeTentacleZ(true);
		o.keyboardDropdown.value = 0;
		o.setKeyboardSettings(0f);
		Assert.Equal(new[] { 0.5f, 0.2f, 0.4f, 0.9f }, new[] { "RadioVolume", "AIVolume", "SFXVolume", "ScrollSensitivity" }.Select(k => PlayerPrefs.GetFloat(k)));
		Assert.Equal(new[] { 1, 0, 1, 1, 0 }, new[] { "AISubtitles", "Fullscreen", "CursorLocked", "AlternativeTentacleZ", "KeyboardSetting" }.Select(k => PlayerPrefs.GetInt(k, -1)));

		// Resuming hides the options panel again once a step has run.
		c.resumeGame();
		EngineHost.Step();
		Assert.False(c.optionsPanel.activeSelf);
		Assert.Empty(EngineHost.Errors);
	}
}
