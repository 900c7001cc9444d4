// The start: plays the host's part (what Unity's scene files, prefabs and the player would give) for the main menu
// and level 1, and prints what the game does: the menu's delivery, Start Game, the start button, the first bug.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Prefabs: the delivery (its child 0 flies the item to the desk), the item it brings, the pistol's bullet, the bug.
var delivery = new GameObject("Delivery");
var origin = Obj("DeliveryOrigin", "DeliveryOrigin");
origin.transform.SetParent(delivery.transform, false);
origin.AddComponent<DeliveryController>().dropPoint = new Vector3(-1.2f, 0.9f, -6.47f);
EngineHost.RegisterResource("Prefabs/Delivery", delivery);
EngineHost.RegisterResource("Prefabs/PistolWithLaser", Obj("PistolWithLaser", "Grabbable"));
EngineHost.RegisterResource("Prefabs/PistolBullet", Obj("PistolBullet", "Bullet"));
var bug = new GameObject("Bug");
bug.AddComponent<AudioSource>();
bug.AddComponent<BugController>().hitSound = Clip(0.5f);
EngineHost.RegisterResource("Prefabs/Bug", bug);

// Build list: the menu, then the first level, each with the objects and inspector fields their scripts look up.
EngineHost.RegisterScene("MainMenu", () =>
{
	var radio = Obj("RadioModel");
	radio.AddComponent<AudioSource>();
	var songs = radio.AddComponent<RadioController>();
	songs.song10 = songs.song2 = Clip(180f);
	var menu = Obj("MainMenuController").AddComponent<MainMenuController>();
	menu.gameObject.AddComponent<AudioSource>();
	menu.camera = menu.mainCamera = Obj("Main Camera");
	menu.mainCamera.AddComponent<AudioSource>();
	menu.radio = radio;
	menu.mainPanel = Obj("MainPanel");
	menu.levelSelectionPanel = Obj("LevelSelectionPanel");
	menu.levelSelectionInfo = Obj("LevelSelectionInfo");
	menu.OptionsPanelAudio = Obj("OptionsPanelAudio");
	menu.OptionsPanelVideo = Obj("OptionsPanelVideo");
	menu.OptionsPanelGameplay = Obj("OptionsPanelGameplay");
	menu.titlePanel = Obj("TitlePanel");
	menu.Projector = Obj("Projector");
	menu.Displayer = Obj("Displayer");
	menu.projectorWheel1 = Obj("ProjectorWheel1");
	menu.projectorWheel2 = Obj("ProjectorWheel2");
	menu.coverPanel = Obj("CoverPanel");
	menu.buttons = new GameObject[0];
});
// Level 1: the camera looks along +z from the origin; the tentacle, the start button and the bugs are 2 m in front.
EngineHost.RegisterScene("Level1_Intern", () =>
{
	Obj("Main Camera", "MainCamera").AddComponent<Camera>();
	Obj("GameManager").AddComponent<GameManager>();
	var ai = Obj("AIHelper", "AIHelper");
	ai.AddComponent<AudioSource>();
	ai.AddComponent<AIHelper>().subtitleText = Obj("Subtitles").AddComponent<Text>();
	Obj("Tentacle", "Tentacle", 0f, 0f, 2f).AddComponent<TentacleController>();
	var cover = Obj("ButtonCover", "Untagged", 0.6f, -0.3f, 2f);
	cover.AddComponent<BoxCollider>();
	var hinge = cover.AddComponent<Rigidbody>();
	hinge.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
	hinge.angularDrag = 5f;
	cover.AddComponent<ButtonCover>();
	var button = Obj("StartButton", "Untagged", 0.6f, -0.4f, 2f);
	button.AddComponent<AudioSource>();
	var start = button.AddComponent<StartButton>();
	start.cover = cover;
	start.pressed = Clip(0.5f);
	Obj("BugSpawnPoint", "BugSpawnPoint", -1.6f, 0.6f, 2f);
	Obj("HologramDevice", "Untagged", 1.2f, -0.6f, 2f);
});

// The main menu: its timetable sends a delivery to the desk at 5 s.
SceneManager.LoadScene("MainMenu");
EngineHost.Step();
Say("scene loaded: " + SceneManager.GetActiveScene().name);
Until(() => GameObject.Find("Delivery(Clone)"), 10f);
Say("a delivery flies in towards the menu desk");
Until(() => GameObject.Find("PistolWithLaser(Clone)"), 10f);
Say("the delivery drops PistolWithLaser on the desk at " + GameObject.Find("PistolWithLaser(Clone)").transform.position);
Until(() => !GameObject.Find("Delivery(Clone)"), 10f);
Say("the delivery has flown away");

// Start Game, as the menu's button calls it.
GameObject.Find("MainMenuController").GetComponent<MainMenuController>().StartGame();
EngineHost.Step();
Say("Start Game pressed; scene loaded: " + SceneManager.GetActiveScene().name);
EngineHost.Step();
GameManager game = GameManager.instance;
GameObject tentacle = GameObject.Find("Tentacle"), lid = GameObject.Find("ButtonCover"), startButton = GameObject.Find("StartButton");

// The mouse takes the tentacle to the cover, which it flicks up on its hinge (the push the physics engine would give).
Aim(lid.transform.position);
Say("the mouse moves the tentacle to " + tentacle.transform.position);
lid.GetComponent<Rigidbody>().angularVelocity = new Vector3(-5f, 0f, 0f);
Until(() => lid.GetComponent<ButtonCover>().isOpen, 2f);
Say("the tentacle lifts the start button's cover: open");
Aim(startButton.transform.position);
EngineHost.Contact(tentacle, startButton, new Vector3(0f, 0f, 3f));
Say("the tentacle hits the start button at 3 m/s; level starting: " + game.isLevelStarting);
Until(() => game.isLevelStarted, 5f);
float started = Time.time;
Say("the level started");

// Level 1's timetable: the first bug comes at 17 s; the tentacle hits it as it crawls to the hologram device.
Until(() => GameObject.Find("Bug(Clone)"), 20f);
GameObject first = GameObject.Find("Bug(Clone)");
Say($"a bug spawned at {first.transform.position}, {Time.time - started:F1} s after the start");
EngineHost.Run(1f);
Aim(first.transform.position);
EngineHost.Contact(tentacle, first, new Vector3(0f, 0f, 4f));
Say($"the tentacle hits the bug at {first.transform.position}: stunned, hit sound playing: {first.GetComponent<AudioSource>().isPlaying}");
EngineHost.Run(1f);
Say($"GameManager: started {game.isLevelStarted}, ended {game.isGameEnded}, time up {game.isTimeUp}, scoreFactor2 {game.scoreFactor2}, bug alive {(bool)first}");
return EngineHost.Errors.Count == 0 ? 0 : 1;

static GameObject Obj(string name, string tag = "Untagged", float x = 0f, float y = 0f, float z = 0f)
{
	var go = new GameObject(name) { tag = tag };
	go.transform.position = new Vector3(x, y, z);
	return go;
}

static AudioClip Clip(float seconds) => AudioClip.Create("blank", (int)(44100 * seconds), 1, 44100, false);

static void Say(string what) => Console.WriteLine($"{Time.time,6:F2} s  {what}");

// Steps the game until done, at most the given seconds.
static void Until(Func<bool> done, float seconds)
{
	for (float t = 0f; !done(); t += 0.02f)
	{
		if (t > seconds) throw new TimeoutException("the game did not get there");
		EngineHost.Step();
	}
}

// Puts the mouse over a point in the tentacle's plane (the camera at the origin, 60 degrees high) and steps once.
static void Aim(Vector3 p)
{
	float h = p.z * MathF.Tan(MathF.PI / 6f), w = h * Screen.width / Screen.height;
	EngineHost.mousePosition = new Vector3((p.x / w + 1f) * Screen.width / 2f, (p.y / h + 1f) * Screen.height / 2f, 0f);
	EngineHost.Step();
}
