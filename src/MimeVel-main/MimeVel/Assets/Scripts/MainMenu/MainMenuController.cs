/*
 * Runs the main menu as a state machine kept in the currentSate string: "Normal", "LoadGame", the
 * options states and "Credits". Handlers such as loadGame, options and credits switch between
 * Normal and their own state through abstactButtonAction, which moves the camera, animates the
 * button row and then records the new state, while panel animators slide the matching UI in or
 * out. Update drops delivery objects carrying named prefabs at fixed seconds after Start. The
 * credits path dims the room, pauses the radio and runs the projector on a timed coroutine, which
 * stopCredits undoes using values saved in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour
{
    // Audio
    public AudioClip optionsSwitchSound;

    // Cursor
    public Texture2D cursorTexture;

    // Panels
    public GameObject mainPanel;
    public GameObject levelSelectionPanel;
    public GameObject OptionsPanelAudio;
    public GameObject OptionsPanelVideo;
    public GameObject OptionsPanelGameplay;
    public GameObject levelSelectionInfo;
    public GameObject titlePanel;
    private MainPanel mainPanelController;

    // Buttons
    public GameObject[] buttons = new GameObject[5];
    /// <summary>
    /// Button components from buttons, in the same order. abstactButtonAction picks its target by
    /// comparing buttonName, so if two buttons share a name, both act as the target.
    /// </summary>
    private List<Button> buttonControllers;

    // Camera
    public GameObject camera;
    private MainCameraController mainCameraController;
    public Light mainLight;
    public Light projectorLight;

    public GameObject mainCamera;

    // Radio
    public GameObject radio; 

    // Projector
    public GameObject Projector;
    public GameObject Displayer;
    public GameObject projectorWheel1;
    public GameObject projectorWheel2;

    // Cover
    public GameObject coverPanel;

    // Animators
    private Animator animatorLevelSelection;
    private Animator animatorOptionsPanelAudio;
    private Animator animatorOptionsPanelVideo;
    private Animator animatorOptionsPanelGameplay;
    private Animator levelSelectionInfoAnimator;
    private Animator titleAnimator;

    // Audio
    private AudioSource ambientAudio;
    private AudioSource radioAudio;
    private AudioSource mainControllerAudio;
    private RadioController radioController;

    // Projector
    private List<ProjectorWheel> projectorWheels;
    private ProjectorController projectorController;
    private DisplayerController displayController;

    // Cover
    private CoverPanel coverPanelController;

    // Original
    private float originalAmbientVolume;
    /// <summary>
    /// Values captured in Start before startCredits changes them; stopCredits puts them back.
    /// </summary>
    private float originalRadioVolume;
    private float originalAmbientLight;

    // Time since Start
    private float startTime;

    /// <summary>
    /// Gate for Update's timed spawns. It is cleared when one spawn fires and set again 1.1 s later
    /// by resetSecondAction.
    /// </summary>
    private bool oneSecondAction;

    private AudioSource audioSource;

    /// <summary>
    /// The delivery prefab, loaded in Start from the Prefabs/Delivery path under a Resources
    /// folder.
    /// </summary>
    Object DeliveryPrefab;

    /// <summary>
    /// The current menu state; abstactButtonAction, changeOptionsType and the credits coroutine all
    /// read or write it.
    /// </summary>
    private string currentSate;
    /// <summary>
    /// Unity calls this both when focus is gained and when it is lost; either way, the cursor is
    /// confined to the window.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        Cursor.lockState = CursorLockMode.Confined;
    }

    void Start()
    {
        Cursor.lockState = CursorLockMode.Confined;
        audioSource = GetComponent<AudioSource>();
        // Update measures its spawn times from this moment.
        startTime = Time.time;
        DeliveryPrefab = Resources.Load("Prefabs/Delivery");

        // Camera
        mainCameraController = camera.GetComponent<MainCameraController>();
        mainPanelController = mainPanel.GetComponent<MainPanel>();
        projectorController = Projector.GetComponent<ProjectorController>();
        displayController = Displayer.GetComponent<DisplayerController>();

        // Cover
        coverPanelController = coverPanel.GetComponent<CoverPanel>();

        ambientAudio = mainCamera.GetComponent<AudioSource>();

        animatorLevelSelection = levelSelectionPanel.GetComponent<Animator>();
        animatorOptionsPanelAudio = OptionsPanelAudio.GetComponent<Animator>();
        animatorOptionsPanelVideo = OptionsPanelVideo.GetComponent<Animator>();
        animatorOptionsPanelGameplay = OptionsPanelGameplay.GetComponent<Animator>();
        levelSelectionInfoAnimator = levelSelectionInfo.GetComponent<Animator>();
        titleAnimator = titlePanel.GetComponent<Animator>();

        radioAudio = radio.GetComponent<AudioSource>();
        radioController = radio.GetComponent<RadioController>();

        mainControllerAudio = gameObject.GetComponent<AudioSource>();

        // Set originals
        originalAmbientVolume = ambientAudio.volume;
        originalRadioVolume = radioAudio.volume;
        // Scene-wide ambient intensity, saved so that stopCredits can restore it after credits
        // drop it to 0.01.
        originalAmbientLight = RenderSettings.ambientIntensity;

        // Projector
        projectorWheels = new List<ProjectorWheel>();
        projectorWheels.Add(projectorWheel1.GetComponent<ProjectorWheel>());
        projectorWheels.Add(projectorWheel2.GetComponent<ProjectorWheel>());

        // Buttons
        buttonControllers = new List<Button>();
        // Each entry in buttons needs a Button component, since abstactButtonAction uses every
        // item in buttonControllers.
        foreach (GameObject buttonObj in buttons)
        {
            buttonControllers.Add(buttonObj.GetComponent<Button>());
        }

        // The menu starts in Normal with the spawn gate open.
        currentSate = "Normal";
        oneSecondAction = true;

        // Delays the radio song change and cursor setup by 0.01 s.
        StartCoroutine(delayedRadioChange());
    }

    // Update is called once per frame
    void Update()
    {
        float timeSinceStart = Time.time - startTime;

        // Spawns fire when the whole-second part of the elapsed time is 5, 25, 55, 75, 95 or 115.
        // That part stays the same for a full second across many frames, so oneSecondAction lets
        // only the first of those frames act. For example, at t = 5.02 the gate closes and reopens
        // near 6.12, when (int)t is already 6.
        if ((int)timeSinceStart == 5 || (int)timeSinceStart == 25 || (int)timeSinceStart == 55 || (int)timeSinceStart == 75 || (int)timeSinceStart == 95 || (int)timeSinceStart == 115)
        {
            // In Credits the spawn for that second is skipped and is not caught up later.
            if (oneSecondAction && !currentSate.Equals("Credits"))
            {
                oneSecondAction = false;
                StartCoroutine(resetSecondAction());

                if ((int)timeSinceStart == 5) {
                    spawnItem("PistolWithLaser");
                }
                else if ((int)timeSinceStart == 25)
                {
                    spawnItem("Hammer");

                }
                else if ((int)timeSinceStart == 55)
                {
                    spawnItem("LaserBeamPistol");

                }
                else if ((int)timeSinceStart == 75)
                {
                    spawnItem("Sprayer");

                }
                else
                {
                    // This branch covers seconds 95 and 115.
                    spawnItem("PistolWithLaser");
                }
            }
        }

    }

    public string getCurrentState()
    {
        return currentSate;
    }

    /// <summary>
    /// Instantiates the delivery prefab at a fixed world point, then passes the prefab name to the
    /// DeliveryController on its first child after a 0.01 s wait. The child at index 0 must carry
    /// that component.
    /// </summary>
    private void spawnItem(string prefabName)
    {
        GameObject delivery = (GameObject)Instantiate(DeliveryPrefab, new Vector3(-9.13f, 3.88f, -6.47f), Quaternion.identity);

        DeliveryController deliveryController = delivery.transform.GetChild(0).GetComponent<DeliveryController>();

        StartCoroutine(prefabNameCooldown(deliveryController, prefabName));
    }

    /// <summary>
    /// After 0.01 s, switches the radio to song 2, cycles the cursor lock from None back to
    /// Confined and records CursorLocked as 1.
    /// </summary>
    IEnumerator delayedRadioChange()
    {
        yield return new WaitForSeconds(.01f);
        radioController.changeSong(2);
        Cursor.lockState = CursorLockMode.None;
        Cursor.lockState = CursorLockMode.Confined;
        PlayerPrefs.SetInt("CursorLocked", 1);
        PlayerPrefs.Save();
    }

    IEnumerator prefabNameCooldown(DeliveryController deliveryController, string name)
    {
        yield return new WaitForSeconds(.01f);
        deliveryController.setPrefabName(name);
    }

    IEnumerator resetSecondAction()
    {
        // The 1.1 s wait is longer than one second, so the whole second that triggered the spawn
        // has passed before the gate reopens.
        yield return new WaitForSeconds(1.1f);
        oneSecondAction = true;
    }

    /// <summary>
    /// Maps level ids to scene names. Only 1, 3 and 6 have scenes (6 loads Level7_Space); any other
    /// id leaves sceneName empty, and nothing is loaded.
    /// </summary>
    public void loadLevel(int id)
    {
        string sceneName = string.Empty;
        switch (id)
        {
            case 1:
                sceneName = "Level1_Intern";
                break;
            case 2:
                break;
            case 3:
                sceneName = "Level3_Robbery";
                break;
            case 4:
                break;
            case 5:
                break;
            case 6:
                sceneName = "Level7_Space";
                break;
            case 7:
                break;
            case 8:
                break;
            case 9:
                break;
            case 10:
                break;
            case 11:
                break;
            default:
                break;
        }

        if (!sceneName.Equals(string.Empty))
            SceneManager.LoadScene(sceneName);
    }

    public void StartGame()
    {
        SceneManager.LoadScene("Level1_Intern");
    }

    /// <summary>
    /// Moves the camera to newPosition and animates every button for the switch to newState. The
    /// button whose buttonName matches moves, and the others leave or return with a delay of 0.1 s
    /// times their count among the non-targets. For example, if the target is third of five, the
    /// others get 0.1, 0.2, 0.3 and 0.4 s.
    /// </summary>
    private void abstactButtonAction(string newState, string buttonName, Vector3 newPosition, Quaternion newRotation)
    {
        mainCameraController.moveToPosition(newPosition, newRotation);

        int delayCounter = 0;
        for (int i = 0; i < buttonControllers.Count; i++)
        {
            // When returning to Normal, the target rises from the bottom (the maximize variant
            // when leaving Credits) and gets its own name back, while the others come back
            // staggered.
            if (newState.Equals("Normal"))
            {
                if (buttonControllers[i].buttonName.Equals(buttonName))
                {
                    if (currentSate.Equals("Credits"))
                    {
                        buttonControllers[i].comeFromBottomAndMaximize();
                    }
                    else
                    {
                        buttonControllers[i].comeFromBottom();
                    }

                    buttonControllers[i].setButtonText(buttonControllers[i].buttonName);
                }
                else
                {
                    delayCounter++;
                    buttonControllers[i].comeBack(0.1f * delayCounter);
                }
            }
            else
            {
                // When leaving Normal, the target moves to the bottom (maximized for Credits) and
                // reads Back, while the others fade right.
                if (buttonControllers[i].buttonName.Equals(buttonName))
                {
                    if (newState.Equals("Credits"))
                    {
                        buttonControllers[i].moveBottomAndMaximize();
                    }
                    else
                    {
                        buttonControllers[i].moveBottom();
                    }

                    buttonControllers[i].setButtonText("Back");
                }
                else
                {
                    delayCounter++;
                    buttonControllers[i].fadeRight(0.1f * delayCounter);
                }
                
            }
        }

        // This must come last, because the loop above reads the old state to choose the Credits
        // variants.
        currentSate = newState;
    }

    /// <summary>
    /// Toggles between LoadGame and Normal, so the same Level Selection button both opens the level
    /// selection and acts as Back.
    /// </summary>
    public void loadGame()
    {
        if (currentSate.Equals("LoadGame"))
        {
            abstactButtonAction(
                "Normal", "Level Selection",
                new Vector3(0f, 0.58f, -9.71f),
                Quaternion.Euler(17.29f, 0f, 0));

            mainPanelController.backFromLeft();
            titleAnimator.SetBool("isAway", false);

            animatorLevelSelection.SetBool("isSlideIn", false);
            levelSelectionInfoAnimator.SetBool("isSlideIn", false);

            // GameObject.Find only finds active objects, so this hides LevelImage only if it is
            // currently shown.
            if (GameObject.Find("LevelImage"))
            {
                GameObject.Find("LevelImage").SetActive(false);
            }
            
        }
        else
        {
            abstactButtonAction(
                "LoadGame", "Level Selection",
                new Vector3(0.91f, 2f, -7.49f),
                Quaternion.Euler(-7.49f, 2.32f, 0f));

            mainPanelController.transitionToLeft();
            titleAnimator.SetBool("isAway", true);

            animatorLevelSelection.SetBool("isSlideIn", true);
            levelSelectionInfoAnimator.SetBool("isSlideIn", true);
        }
    }

    public void options()
    {
        // Any options state counts as open, so Back closes whichever sub-panel is showing before
        // returning to Normal.
        if (currentSate.Equals("Options") || currentSate.Equals("OptionsAudio") || currentSate.Equals("OptionsGameplay"))
        {
            setOptionsPanel(currentSate, false);

            abstactButtonAction(
                "Normal", "Options",
                new Vector3(0f, 0.58f, -9.71f),
                Quaternion.Euler(17.29f, 0f, 0));

            mainPanelController.backFromLeft();
            titleAnimator.SetBool("isAway", false);
        }
        else
        {
            abstactButtonAction(
                "Options", "Options",
                new Vector3(-2.37f, -0.06f, -7.69f),
                Quaternion.Euler(20.8f, 4.8f, 0f));

            mainPanelController.transitionToLeft();
            titleAnimator.SetBool("isAway", true);

            // Opening always starts on the video panel, which setOptionsPanel ties to the plain
            // Options state.
            animatorOptionsPanelVideo.SetBool("isSlideIn", true);
        }
    }

    /// <summary>
    /// Plays the switch sound, hides the panel for the current state, records newState and shows
    /// its panel. A newState that is not one of the three options names shows no panel.
    /// </summary>
    public void changeOptionsType(string newState)
    {
        audioSource.PlayOneShot(optionsSwitchSound);
        setOptionsPanel(currentSate, false);
        currentSate = newState;
        setOptionsPanel(currentSate, true);
    }

    /// <summary>
    /// Maps a state name to its panel animator; any other state matches no branch and changes
    /// nothing.
    /// </summary>
    private void setOptionsPanel(string state, bool value)
    {
        if (state.Equals("Options"))
        {
            animatorOptionsPanelVideo.SetBool("isSlideIn", value);
        }

        if (state.Equals("OptionsGameplay"))
        {
            animatorOptionsPanelGameplay.SetBool("isSlideIn", value);
        }

        if (state.Equals("OptionsAudio"))
        {
            animatorOptionsPanelAudio.SetBool("isSlideIn", value);
        }
    }

    /// <summary>
    /// Toggles Credits. Leaving stops startCreditsWithDelay by name, which works because it was
    /// started by name, and then restores the room through stopCredits even if the delayed steps
    /// had not yet run.
    /// </summary>
    public void credits()
    {
        if (currentSate.Equals("Credits"))
        {
            abstactButtonAction(
                "Normal", "Credits",
                new Vector3(0f, 0.58f, -9.71f),
                Quaternion.Euler(17.29f, 0f, 0));

            mainPanelController.backFromCredits();
            titleAnimator.SetBool("isAway", false);
            StopCoroutine("startCreditsWithDelay");
            stopCredits();
        }
        else
        {
            abstactButtonAction(
               "Credits", "Credits",
               new Vector3(5.5f, 1.7f, -7.9f),
               Quaternion.Euler(10.5f, 1.7f, 0f));

            mainPanelController.transitionToCredits();
            titleAnimator.SetBool("isAway", true);

            StartCoroutine("startCreditsWithDelay");
        }
    }

    public void quit()
    {
        // Has no effect while running inside the Unity editor.
        Application.Quit();
    }

    public void indieGoGo()
    {
        // Opens a fixed web page in the system browser.
        Application.OpenURL("https://crowdfunding.example/projects/sample-vr-game");
    }

    private void startCredits()
    {
        // Darkens the room: the main light goes off, ambient sound drops to 0.005, the radio
        // pauses and the ambient intensity falls to 0.01.
        mainLight.enabled = false;
        mainControllerAudio.Play();
        ambientAudio.volume = 0.005f;
        radioController.setIsRadioPaused(true);
        radioAudio.Pause();
        RenderSettings.ambientIntensity = 0.01f;

        // Delivery
        GameObject[] delivery = GameObject.FindGameObjectsWithTag("DeliveryOrigin");
        // Objects tagged DeliveryOrigin are told to ignore drops, leave and move at speed 6, and
        // each one must carry a DeliveryController.
        foreach (GameObject d in delivery)
        {
            d.GetComponent<DeliveryController>().setIgnoreDrop(true);
            d.GetComponent<DeliveryController>().setIsLeaving(true);
            d.GetComponent<DeliveryController>().setSpeed(6f);
        }
    }

    private void stopCredits()
    {
        displayController.stopCredits();
        mainLight.enabled = true;
        // The controller's clip plays again from its start when credits end.
        mainControllerAudio.Play();
        ambientAudio.volume = originalAmbientVolume;
        radioController.setIsRadioPaused(false);
        radioAudio.UnPause();
        RenderSettings.ambientIntensity = originalAmbientLight;

        // Projector
        foreach (ProjectorWheel projectorWheel in projectorWheels)
        {
            projectorWheel.setIsProjecting(false);
        }

        // endProjecting plays the ending clip, and the cancel flag keeps ProjectorController's
        // pending loop from starting if its start clip has not finished.
        projectorController.endProjecting();
        projectorController.setCancelPlaying(true);

        projectorLight.enabled = false;
    }

    /// <summary>
    /// Timeline after entering Credits: at 1.5 s the room dims, at 3.0 s the wheels and projector
    /// sound start, at 3.5 s the projector light comes on, from 3.65 to 4.1 s its intensity ramps
    /// from 0.3 to 0.5, at 4.65 s the credits play, and from 6.65 s the light flickers every 0.45
    /// s. Each step rechecks the state, so nothing starts once Credits has been left.
    /// </summary>
    IEnumerator startCreditsWithDelay()
    {
        yield return new WaitForSeconds(1.5f);
        if (currentSate.Equals("Credits"))
        {
            startCredits();
        }
        yield return new WaitForSeconds(1.5f);
        if (currentSate.Equals("Credits"))
        {
            foreach (ProjectorWheel projectorWheel in projectorWheels)
            {
                projectorWheel.setIsProjecting(true);
            }

            projectorController.startProjecting();
        }

        yield return new WaitForSeconds(0.5f);
        if (currentSate.Equals("Credits"))
        {
            projectorLight.enabled = true;
        }

        yield return new WaitForSeconds(0.15f);
        projectorLight.intensity = 0.3f;
        yield return new WaitForSeconds(0.15f);
        projectorLight.intensity = 0.4f;
        yield return new WaitForSeconds(0.15f);
        projectorLight.intensity = 0.45f;
        yield return new WaitForSeconds(0.15f);
        projectorLight.intensity = 0.5f;
        yield return new WaitForSeconds(0.55f);
        if (currentSate.Equals("Credits"))
        {
            displayController.playCredits();
        }

        yield return new WaitForSeconds(2f);

        // Runs 999 steps of 0.45 s, about 450 s, after which the light keeps its last value. The
        // pattern repeats every six steps: i=0 → 0.5, 1 → 0.6, 2 → 0.55, 3 → 0.5, 4 → 0.55, 5 →
        // 0.6.
        for (int i = 0; i < 999; i++)
        {
            yield return new WaitForSeconds(0.45f);

            if (currentSate.Equals("Credits"))
            {
                if (i % 3 == 0)
                {
                    projectorLight.intensity = 0.5f;
                }
                else if (i % 2 == 0)
                {
                    projectorLight.intensity = 0.55f;
                }
                else
                {
                    projectorLight.intensity = 0.6f;
                }
            }
        }
    }

    /// <summary>
    /// Loads the first level, like StartGame, but after a 1.5 s wait.
    /// </summary>
    IEnumerator startNewGame()
    {
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene("Level1_Intern");
    }
}
