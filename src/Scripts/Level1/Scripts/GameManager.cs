/*
 * Runs each level's timeline. Once the intro countdown ends, it measures the seconds since
 * startTime on every frame. Going by the active scene's name, it fires scripted spawns, sounds and
 * scene changes whenever the whole-second value matches a listed mark. One latch, customAction1,
 * stops a mark from firing on every frame of its second; the actionCooldown coroutine clears it
 * 1.5 seconds later. Start loads only the prefabs the current scene uses, so each level-specific
 * spawn helper works only in its own level. endLevel sends a win to the score screen and a loss to
 * endGameActions, whose coroutines reload the scene after a per-level delay.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The public entry points are pauseGame, restartLevel, exitToMainMenu, startLevel, endLevel and
/// setAllowLevelActions; inside the class, Update and the level timeline drive the rest.
/// </summary>
public class GameManager : MonoBehaviour
{
    //Varibles
    public bool isLevelStarted;
    /// <summary>
    /// Toggled by pauseGame; the Level 1 voice line at second 50 and the Level 2 one at second 80
    /// are skipped while it is true.
    /// </summary>
    public bool isLevelPaused;
    /// <summary>
    /// Set by startLevel and cleared 3 seconds later by startWithDelay, which is the window in
    /// which isLevelStarted is still false.
    /// </summary>
    public bool isLevelStarting;
    /// <summary>
    /// Set by a winning endLevel call. Together with isGameEnded it blocks any further endLevel
    /// call, and Level 3 stops infecting trees once either is set.
    /// </summary>
    public bool isTimeUp;
    /// <summary>
    /// Set by a losing endLevel call just before endGameActions runs; only resetGameplayFlags
    /// clears it.
    /// </summary>
    public bool isGameEnded;
    /// <summary>
    /// Every endLevel call writes this before its once-only guard, so it holds the most recently
    /// passed id, even when that call ended nothing.
    /// </summary>
    public int endId;

    public float scoreFactor1;
    public float scoreFactor2;
    public float scoreFactor3;
    /// <summary>
    /// Activated on a win; endLevel(true, ...) uses it directly, so the scene has to assign it.
    /// </summary>
    public GameObject scoreScreen;

    //Private
    private float startTime, skipTime;
    /// <summary>
    /// Shared latch for every timeline event in every level. An event fires only while the latch is
    /// false and then sets it true; actionCooldown clears it 1.5 seconds later, after the matching
    /// whole second has passed. Example: an event at second 17 fires at 17.0, the frames at 17.4
    /// and 17.9 see the latch set, and it clears at about 18.5. When two events share a second, the
    /// one earlier in levelSpecificActions takes the latch.
    /// </summary>
    private bool customAction1, customAction2, customAction3;
    /// <summary>
    /// Splits Levels 7 and 11 into an opening schedule (false) and a main schedule (true); only
    /// setAllowLevelActions changes it.
    /// </summary>
    private bool allowLevelActions;

    //Needed for playing sounds
    private AIHelper aiHelper;
    //Needed for Level3
    private GameObject skipCanvas;
    /// <summary>
    /// Fill bar of the skip prompt, found as the first grandchild of SkipCanvas; its fillAmount
    /// holds the hold-to-skip progress in Levels 3 and 12.
    /// </summary>
    private Image skipImage;

    //Prefabs
    private Object DeliveryPistolPrefab;
    /// <summary>
    /// These level prefabs stay null unless Start loads them for the active scene; only the
    /// delivery prefab is loaded in every scene.
    /// </summary>
    private Object bugPrefab;
    private Object InfestedEggPrefab;
    private Object RobotPrefab;
    private Object GroundDeliveryPrefab;
    private Object MeteorPrefab;
    private Object SpaceShuttlePrefab;
    private Object PlanePrefab;
    private Object InfestedShell;
    private Object UfoDrone;

    // Singleton pattern
    public static GameManager instance = null;

    //--------------------------------- BASE FUNCTIONS ---------------------------------
    void Start()
    {
        // Loaded whatever the scene, because the pistol delivery is spawned in Levels 1, 3 and 12.
        DeliveryPistolPrefab = Resources.Load("Prefabs/Delivery");

        // The flags are cleared first, so a loaded scene begins not started and not paused.
        resetGameplayFlags();
        // The cursor stays hidden during play; pausing and exitToMainMenu show it again.
        Cursor.visible = false;

        // Every scene needs an object tagged AIHelper that carries AIHelper; the cached reference
        // is used for most playAudio calls in the timeline and the endings.
        aiHelper = GameObject.FindGameObjectWithTag("AIHelper").GetComponent<AIHelper>();

        //Important from level 3
        skipCanvas = GameObject.Find("SkipCanvas");
        // GameObject.Find only finds active objects, so SkipCanvas has to be active when the scene
        // loads; it is looked up first, then hidden, and the reference is kept. In scenes without
        // it, skipCanvas and skipImage stay null, and only the Level 3 and Level 12 branches read
        // them.
        if (skipCanvas != null)
        {
            skipImage = skipCanvas.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>();
            skipCanvas.SetActive(false);
        }

        //Prefabs
        if (SceneManager.GetActiveScene().name.Equals("Level1_Intern"))
            bugPrefab = Resources.Load("Prefabs/Bug");
        else if (SceneManager.GetActiveScene().name.Equals("Level2_ShakerLaser"))
            InfestedEggPrefab = Resources.Load("Prefabs/InfestedEgg");
        else if (SceneManager.GetActiveScene().name.Equals("Level3_Robbery"))
            RobotPrefab = Resources.Load("Prefabs/Robot2");
        else if (SceneManager.GetActiveScene().name.Equals("Level5_Drone"))
            GroundDeliveryPrefab = Resources.Load("Prefabs/GroundDelivery");
        else if (SceneManager.GetActiveScene().name.Equals("Level7_Space"))
            MeteorPrefab = Resources.Load("Prefabs/Meteor1_Parts");
        else if (SceneManager.GetActiveScene().name.Equals("Level9_FlatEarth"))
        {
            // Level 9 needs two prefabs: shuttles and planes.
            SpaceShuttlePrefab = Resources.Load("Prefabs/SpaceShuttle");
            PlanePrefab = Resources.Load("Prefabs/Plane");
        }
        else if (SceneManager.GetActiveScene().name.Equals("Level10_TwoPlanets"))
        {
            // Level 10 reuses the egg prefab from Level 2 and adds the shell prefab.
            InfestedEggPrefab = Resources.Load("Prefabs/InfestedEgg");
            InfestedShell = Resources.Load("Prefabs/InfestedShell");
        }
        else if (SceneManager.GetActiveScene().name.Equals("Level12_ShootingGallery"))
            UfoDrone = Resources.Load("Prefabs/Ufo");
    }

    /// <summary>
    /// Keeps one GameManager through the static instance field; any second copy destroys its own
    /// GameObject.
    /// </summary>
    void Awake()
    {
        if (instance == null)
            instance = this;
        //If instance already exists, destroy this object
        else if (instance != this)
            Destroy(gameObject);
    }

    /// <summary>
    /// Runs on every frame even while paused, so Escape can also unpause. With Time.timeScale at 0,
    /// Time.time stops, so elapsed time and every WaitForSeconds coroutine freeze until play
    /// resumes.
    /// </summary>
    void Update()
    {
        // Elapsed level time in scaled seconds. The schedules compare its integer part, so an
        // event listed at second n matches every frame from n.0 up to, but not including, n+1.
        // startWithDelay, setAllowLevelActions and the skip logic all move startTime.
        float time = Time.time - startTime;

        //Pause Game
        if (Input.GetKeyDown(KeyCode.Escape))
            pauseGame();

        //Level specific actions
        levelSpecificActions(time);
    }



    //--------------------------------- FUNCTIONS FOR GAMEPLAY ---------------------------------
    //Pause Game
    public void pauseGame()
    {
        // A single toggle both pauses and resumes, so each Escape press flips the state.
        isLevelPaused = !isLevelPaused;
        if (isLevelPaused)
        {
            // A timeScale of 0 stops Time.time and WaitForSeconds, which freezes both the timeline
            // and any pending cooldown exactly where they are.
            Time.timeScale = 0;
            Cursor.visible = true;
        }
        else
        {
            Time.timeScale = 1f;
            Cursor.visible = false;
        }
    }

    //Restart Game
    public void restartLevel()
    {
        // Reloads the current scene by build index; every delayed ending in endGameActions ends up
        // here.
        resetGameplayFlags();
        // Time.timeScale is global and survives scene loads. Without this reset, a restart after
        // pausing, or after the Level 3 slow-motion ending, would load a frozen or slowed scene.
        Time.timeScale = 1f;
        Cursor.visible = false;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    //Exit Game
    public void exitToMainMenu()
    {
        // Same reset as restartLevel, but the cursor stays visible and the menu scene is loaded by
        // name.
        resetGameplayFlags();
        Time.timeScale = 1f;
        Cursor.visible = true;
        SceneManager.LoadScene("MainMenu");
    }

    //Start level to allow gameplay flags and intro
    public void startLevel()
    {
        // Opens the countdown window; startWithDelay closes it 3 seconds later.
        isLevelStarting = true;
        // The coroutine is started by its method name as a string, so renaming startWithDelay
        // breaks this call without a compile error.
        StartCoroutine("startWithDelay");
    }

    //End level to allow gameplay flags and intro
    public void endLevel(bool isWin, int endId)
    {
        this.endId = endId;

        //Only allow end once
        if (isTimeUp || isGameEnded) return;

        // A win sets isTimeUp and shows the score screen without calling endGameActions. Every
        // scheduled level end in levelSpecificActions takes this path with endId 1.
        if (isWin)
        {
            isTimeUp = true;
            scoreScreen.SetActive(true);
        }
        else
        {
            // A loss sets isGameEnded and passes the id to endGameActions, which picks the
            // per-level ending and its restart delay.
            isGameEnded = true;
            endGameActions(endId);
        }
    }

    //Allows or denies level actions to spawn minigames
    public void setAllowLevelActions(bool value, bool resetTime)
    {
        // With resetTime, elapsed time restarts at zero, so the following schedule counts from
        // this call. For example, after such a call Level 7 fires its first meteors 4 seconds
        // later, not at second 4 of the level.
        allowLevelActions = value;

        if (resetTime)
            startTime = Time.time;
    }

    //Cooldown function to reset custom action counter
    IEnumerator actionCooldown(float time, bool action)
    {
        // The wait is in scaled seconds, so a pause stretches the cooldown. Clearing the
        // customAction1 field at the end is what frees the latch for the next event.
        yield return new WaitForSeconds(time);
        action = false;
        customAction1 = false;
    }

    //Delay after level starts since end of intro animation for countdown
    IEnumerator startWithDelay()
    {
        // Three seconds after startLevel the timeline opens and startTime is set, so second 0 of
        // every schedule is this moment.
        yield return new WaitForSeconds(3f);
        isLevelStarting = false;
        isLevelStarted = true;
        startTime = Time.time;
    }

    //Logic to restart Level after some seconds
    IEnumerator delayedRestart(float time)
    {
        // The restart wait is also in scaled time, so slow motion stretches it (see the Level 3
        // ending).
        yield return new WaitForSeconds(time);
        restartLevel();
    }

    //Reset Flags
    void resetGameplayFlags()
    {
        // Clears only these five flags; customAction1, allowLevelActions and startTime are left
        // unchanged.
        isLevelStarted = false;
        isLevelPaused = false;
        isTimeUp = false;
        isLevelStarting = false;
        isGameEnded = false;
    }

    //--------------------------------- ACTIONS ACCORDING TO SPECIFIC LEVEL ---------------------------------
    //Level Based Actions
    void levelSpecificActions(float time)
    {
        // Nothing is scheduled until startWithDelay sets isLevelStarted; after that, each level
        // block below compares the active scene name on every frame.
        if (!isLevelStarted) return;

        //--------------------------------- LEVEL 1 AKA THE INTERN ---------------------------------
        if (SceneManager.GetActiveScene().name.Equals("Level1_Intern"))
        {
            //Spawn Pistol and Bugs
            if ((int)time == 17 && !customAction1)
            {
                customAction1 = true;
                // spawnBug starts the cooldown itself, so this branch needs no actionCooldown
                // call.
                spawnBug(0);
            }
            if ((int)time == 23 && !customAction1)
            {
                // With DifficultySetting 0 (also the value when the key is missing), these marks
                // spawn nothing, and assigning false leaves the latch clear as it already was. Any
                // other value spawns a bug at these seconds.
                if (PlayerPrefs.GetInt("DifficultySetting", 0) == 0) customAction1 = false;
                else
                {
                    customAction1 = true;
                    spawnBug(2);
                }
            }
            if ((int)time == 27 && !customAction1)
            {
                customAction1 = true;
                spawnBug(2);
            }
            if ((int)time == 32 && !customAction1)
            {
                if (PlayerPrefs.GetInt("DifficultySetting", 0) == 0) customAction1 = false;
                else
                {
                    customAction1 = true;
                    spawnBug(3);
                }
            }
            if ((int)time == 36 && !customAction1)
            {
                customAction1 = true;
                spawnBug(1);
                // The second bug follows 0.2 seconds later at spawn point 2; its own spawnBug call
                // starts another cooldown, which clears the latch again 1.5 seconds after that.
                StartCoroutine(delayedBugSpawn(0.2f, 2));
            }
            if ((int)time == 44 && !customAction1)
            {
                if (PlayerPrefs.GetInt("DifficultySetting", 0) == 0) customAction1 = false;
                else
                {
                    customAction1 = true;
                    spawnBug(0);
                    StartCoroutine(delayedBugSpawn(0.2f, 2));
                    StartCoroutine(delayedBugSpawn(0.5f, 2));
                    StartCoroutine(delayedBugSpawn(0.7f, 0));
                }
            }
            // The voice line is skipped while paused or after a loss; AIHelper picks the clip by
            // index.
            if ((int)time == 50 && !customAction1 && !isLevelPaused && !isGameEnded)
            {
                customAction1 = true;
                aiHelper.playAudio(3);
                StartCoroutine(actionCooldown(1.5f, customAction1));
            }
            if ((int)time == 58 && !customAction1)
            {
                customAction1 = true;
                spawnBug(1);
                StartCoroutine(delayedBugSpawn(0.2f, 2));
            }
            if ((int)time == 65 && !customAction1)
            {
                if (PlayerPrefs.GetInt("DifficultySetting", 0) == 0) customAction1 = false;
                else
                {
                    customAction1 = true;
                    spawnBug(0);
                    StartCoroutine(delayedBugSpawn(0.2f, 2));
                    StartCoroutine(delayedBugSpawn(0.9f, 2));
                    StartCoroutine(delayedBugSpawn(1.5f, 3));
                }
            }
            if ((int)time == 70 && !customAction1)
            {
                if (PlayerPrefs.GetInt("DifficultySetting", 0) == 0) customAction1 = false;
                else
                {
                    customAction1 = true;
                    spawnBug(0);
                    StartCoroutine(delayedBugSpawn(0.2f, 2));
                    StartCoroutine(delayedBugSpawn(1.5f, 3));
                }
            }
            if ((int)time == 78 && !customAction1)
            {
                customAction1 = true;
                spawnBug(0);
                StartCoroutine(delayedBugSpawn(0.2f, 2));
                StartCoroutine(delayedBugSpawn(0.8f, 1));
                // A non-zero DifficultySetting adds two more bugs to this wave.
                if (PlayerPrefs.GetInt("DifficultySetting", 0) != 0)
                {
                    StartCoroutine(delayedBugSpawn(0.9f, 2));
                    StartCoroutine(delayedBugSpawn(1.5f, 3));
                }
            }
            if ((int)time == 86 && !customAction1)
            {
                customAction1 = true;
                spawnBug(0);
                // With int arguments, Random.Range excludes the maximum, so each extra bug waits 0
                // or 1 whole second and uses spawn point 0 to 3. The scene therefore needs at
                // least four BugSpawnPoint objects.
                StartCoroutine(delayedBugSpawn(Random.Range(0, 2), Random.Range(0, 4)));
                StartCoroutine(delayedBugSpawn(Random.Range(0, 2), Random.Range(0, 4)));
            }
            if ((int)time == 95 && !customAction1)
            {
                if (PlayerPrefs.GetInt("DifficultySetting", 0) == 0) customAction1 = false;
                else
                {
                    customAction1 = true;
                    // There is no immediate spawnBug here, so the latch is cleared only by the
                    // cooldown that the first delayed spawn starts: 1.5 seconds after a delay of 0
                    // or 1 second.
                    StartCoroutine(delayedBugSpawn(Random.Range(0, 2), Random.Range(0, 4)));
                    StartCoroutine(delayedBugSpawn(Random.Range(0, 2), Random.Range(0, 4)));
                }
            }
            if ((int)time == 100 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                // The delivery object is spawned at a fixed position, and the DeliveryController
                // on its first child is given the prefab name after a short wait.
                GameObject deliveryPrefab = Instantiate(DeliveryPistolPrefab, new Vector3(-9.13f, 3.88f, -6.47f), Quaternion.identity) as GameObject;
                DeliveryController deliveryController = deliveryPrefab.transform.GetChild(0).GetComponent<DeliveryController>();
                StartCoroutine(prefabNameCooldown(deliveryController, "Bugs"));
            }
            // Nineteen marks from second 107 to 252, each a wave of four random bugs; as at second
            // 95, the delayed spawns start the cooldown.
            if ((int)time == 107 || (int)time == 115 || (int)time == 123 || (int)time == 132 || (int)time == 140 || (int)time == 147 || (int)time == 155 || (int)time == 169 || (int)time == 176 || (int)time == 184 || (int)time == 192 || (int)time == 200 || (int)time == 208 || (int)time == 215 || (int)time == 222 || (int)time == 230 ||
                (int)time == 238 || (int)time == 245 || (int)time == 252)
            {
                if (!customAction1)
                {
                    customAction1 = true;
                    StartCoroutine(delayedBugSpawn(Random.Range(0, 2), Random.Range(0, 4)));
                    StartCoroutine(delayedBugSpawn(Random.Range(0, 2), Random.Range(0, 4)));
                    StartCoroutine(delayedBugSpawn(Random.Range(0, 2), Random.Range(0, 4)));
                    StartCoroutine(delayedBugSpawn(Random.Range(0, 2), Random.Range(0, 4)));
                }
            }
            if ((int)time == 270 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                // Second 270 ends Level 1 as a win.
                endLevel(true, 1);
            }
        }

        //--------------------------------- LEVEL 2 AKA THE SHAKER LASER ---------------------------------
        if (SceneManager.GetActiveScene().name.Equals("Level2_ShakerLaser"))
        {
            // The spawn point array is rebuilt on every frame of Level 2 and passed to
            // spawnInfestedEgg, which sets the latch and starts the cooldown itself.
            GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag("SpawnPoint");

            // A non-zero DifficultySetting uses the longer list, which adds seconds 55, 102, 140,
            // 175 and 200 to the egg marks.
            if (PlayerPrefs.GetInt("DifficultySetting", 0) != 0)
            {
                if ((int)time == 7 || (int)time == 28 || (int)time == 45 || (int)time == 55 || (int)time == 70 || (int)time == 86 || (int)time == 102 || (int)time == 110 || (int)time == 125 ||
                    (int)time == 140 || (int)time == 155 || (int)time == 162 || (int)time == 175 || (int)time == 180 || (int)time == 195 || (int)time == 200 || (int)time == 215 ||
                    (int)time == 227 || (int)time == 240 || (int)time == 250 || (int)time == 255 || (int)time == 265 || (int)time == 273 || (int)time == 283 || (int)time == 292 ||
                    (int)time == 306 || (int)time == 317 || (int)time == 330)
                {
                    if (!customAction1) spawnInfestedEgg(spawnPoints);
                }
            }
            else
            {
                if ((int)time == 7 || (int)time == 28 || (int)time == 45 || (int)time == 70 || (int)time == 86 || (int)time == 110 || (int)time == 125 || (int)time == 155 || (int)time == 162 || (int)time == 180 || (int)time == 195 || (int)time == 215 ||
                    (int)time == 227 || (int)time == 240 || (int)time == 250 || (int)time == 255 || (int)time == 265 || (int)time == 273 || (int)time == 283 || (int)time == 292 || (int)time == 306 || (int)time == 317 || (int)time == 330)
                {
                    if (!customAction1) spawnInfestedEgg(spawnPoints);
                }
            }
            // A voice line at second 80, skipped while paused or after a loss.
            if ((int)time == 80 && !customAction1 && !isLevelPaused && !isGameEnded)
            {
                customAction1 = true;
                aiHelper.playAudio(2);
                StartCoroutine(actionCooldown(1.5f, customAction1));
            }
            if ((int)time == 340 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                // Second 340 ends Level 2 as a win.
                endLevel(true, 1);
            }
        }

        //--------------------------------- LEVEL 3 AKA THE ROBBERY ---------------------------------
        if (SceneManager.GetActiveScene().name.Equals("Level3_Robbery"))
        {
            // In Level 3 the SpawnPoint objects are trees carrying TreeController, and
            // getTreeNumber picks one that is not yet diseased.
            GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag("SpawnPoint");

            // A non-zero DifficultySetting adds fifteen more infection seconds, following the same
            // pattern.
            if (PlayerPrefs.GetInt("DifficultySetting", 0) != 0)
            {
                if ((int)time == 5 || (int)time == 12 || (int)time == 20 || (int)time == 25 || (int)time == 87 || (int)time == 97 || (int)time == 102 || (int)time == 110 || (int)time == 120 || (int)time == 130 ||
                    (int)time == 140 || (int)time == 150 || (int)time == 160 || (int)time == 170 || (int)time == 180 || (int)time == 190 || (int)time == 200 || (int)time == 205 ||
                    (int)time == 210 || (int)time == 215 || (int)time == 225 || (int)time == 230 || (int)time == 240 || (int)time == 255 || (int)time == 261 || (int)time == 270 ||
                    (int)time == 280 || (int)time == 283 || (int)time == 292 || (int)time == 295 || (int)time == 301 || (int)time == 314 || (int)time == 316 || (int)time == 325 || (int)time == 330 || (int)time == 335)
                {
                    // Infection stops once the level has been won or lost.
                    if (!customAction1 && !isGameEnded && !isTimeUp)
                    {
                        customAction1 = true;
                        StartCoroutine(actionCooldown(1.5f, customAction1));
                        spawnPoints[getTreeNumber(spawnPoints)].GetComponent<TreeController>().setIsDiseased(true);
                    }
                }
            }
            else
            {
                if ((int)time == 5 || (int)time == 12 || (int)time == 20 || (int)time == 25 || (int)time == 87 || (int)time == 102 || (int)time == 120 || (int)time == 140 || (int)time == 160 || (int)time == 180 || (int)time == 200 ||
                    (int)time == 210 || (int)time == 225 || (int)time == 240 || (int)time == 261 || (int)time == 280 || (int)time == 292 || (int)time == 314 || (int)time == 325 || (int)time == 330 || (int)time == 335)
                {
                    if (!customAction1 && !isGameEnded && !isTimeUp)
                    {
                        customAction1 = true;
                        StartCoroutine(actionCooldown(1.5f, customAction1));
                        spawnPoints[getTreeNumber(spawnPoints)].GetComponent<TreeController>().setIsDiseased(true);
                    }
                }
            }

            // Robot waves from second 89 to 208, each placing one robot at BugSpawnPoint 0 or 1.
            if ((int)time == 89 || (int)time == 99 || (int)time == 100 || (int)time == 108 || (int)time == 118 || (int)time == 128 || (int)time == 138 || (int)time == 148 || (int)time == 158 || (int)time == 168 || (int)time == 178 || (int)time == 188 ||
                    (int)time == 198 || (int)time == 203 || (int)time == 208)
            {
                if (!customAction1)
                {
                    customAction1 = true;
                    StartCoroutine(actionCooldown(1.5f, customAction1));
                    spawnRobot(Random.Range(0, 2));
                }
            }
            // Level3TimeSkip is stored in PlayerPrefs at second 66, so this voice line at second 3
            // plays only on runs after one that reached second 66. GetInt without a default
            // returns 0 when the key is missing.
            if (PlayerPrefs.GetInt("Level3TimeSkip") == 1 && (int)time == 3 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                aiHelper.playAudio(9);
            }

            //Skip logic
            if (Input.GetKey(KeyCode.Space) && time < 63)
            {
                // Holding Space before second 63 shows the skip prompt and adds 0.03 to the bar
                // per frame, so about 34 held frames fill it. Releasing Space, or reaching second
                // 63, hides the prompt and empties the bar.
                skipCanvas.SetActive(true);
                skipImage.fillAmount += 0.03f;
            }
            else
            {
                skipCanvas.SetActive(false);
                skipImage.fillAmount = 0;
            }

            // Pulling startTime back by 64 minus the elapsed time moves the clock to second 64.
            // Example: a fill completed at time 20.4 lowers startTime by 43.6, so elapsed time
            // becomes 64 and the events at 33, 35, 45 and 51 are passed over. This branch
            // therefore does the pistol delivery, song change and alarm shutdown itself. Since
            // time is now past 63, the branch cannot run twice.
            if (skipImage.fillAmount >= 1f && time < 63)
            {
                startTime -= (64 - time);
                // The delivery is spawned only when no Grabbable object has Pistol in its name, so
                // a pistol already delivered at second 51 is not doubled.
                bool pistolExist = false;
                GameObject[] grabables = GameObject.FindGameObjectsWithTag("Grabbable");
                foreach (var item in grabables)
                    if (item.name.Contains("Pistol")) pistolExist = true;

                if (!pistolExist)
                {
                    GameObject deliveryPrefab = Instantiate(DeliveryPistolPrefab, new Vector3(-9.13f, 3.88f, -6.47f), Quaternion.identity) as GameObject;
                    DeliveryController deliveryController = deliveryPrefab.transform.GetChild(0).GetComponent<DeliveryController>();
                    StartCoroutine(prefabNameCooldown(deliveryController, "PistolWithLaser"));
                }
                GameObject.Find("RadioModel").GetComponent<RadioController>().changeSong(5);
                // The alarm is disabled only if Find still returns it; Find returns null for an
                // inactive object.
                if (GameObject.Find("Alarm") != null) GameObject.Find("Alarm").SetActive(false);
                // Each arrow's rotation is rebuilt from its current rotation components, with 70
                // subtracted from z.
                GameObject.Find("ClockArrow").transform.rotation = Quaternion.Euler(new Vector3(GameObject.Find("ClockArrow").transform.rotation.x, GameObject.Find("ClockArrow").transform.rotation.y, GameObject.Find("ClockArrow").transform.rotation.z - 70));
                GameObject.Find("ClockArrow2").transform.rotation = Quaternion.Euler(new Vector3(GameObject.Find("ClockArrow2").transform.rotation.x, GameObject.Find("ClockArrow2").transform.rotation.y, GameObject.Find("ClockArrow2").transform.rotation.z - 70));
                aiHelper.playAudio(6);
            }

            //Level logic
            if ((int)time == 33 && !customAction1)
            {
                // Second 33 activates the alarm; the scripted events from here to 51 run unless
                // the skip has moved the clock past them.
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                GameObject.Find("Alarm").GetComponent<Alarm>().activate();
            }
            if ((int)time == 35 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                aiHelper.playAudio(2);
            }
            if ((int)time == 45 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                aiHelper.playAudio(3);
                GameObject.Find("RadioModel").GetComponent<RadioController>().changeSong(5);
            }
            if ((int)time == 51 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                GameObject deliveryPrefab = Instantiate(DeliveryPistolPrefab, new Vector3(-9.13f, 3.88f, -6.47f), Quaternion.identity) as GameObject;
                DeliveryController deliveryController = deliveryPrefab.transform.GetChild(0).GetComponent<DeliveryController>();
                StartCoroutine(prefabNameCooldown(deliveryController, "PistolWithLaser"));
            }
            // Second 66 opens the wall, plays the riot sound and saves Level3TimeSkip, which
            // enables the second-3 voice line on later runs.
            if ((int)time == 66 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                GameObject.Find("MechanicalWall").GetComponent<MechanicalWall>().open();
                GameObject.Find("RiotSound").GetComponent<AudioSource>().Play();
                PlayerPrefs.SetInt("Level3TimeSkip", 1);
                PlayerPrefs.Save();
            }
            // Seconds 74 and 81 each place one robot at a fixed BugSpawnPoint: 0, then 1.
            if ((int)time == 74 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                GameObject[] spawns = GameObject.FindGameObjectsWithTag("BugSpawnPoint");
                GameObject robot = Instantiate(RobotPrefab, spawns[0].transform.position, spawns[0].transform.rotation) as GameObject;
            }
            if ((int)time == 81 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                GameObject[] spawns = GameObject.FindGameObjectsWithTag("BugSpawnPoint");
                GameObject robot = Instantiate(RobotPrefab, spawns[1].transform.position, spawns[1].transform.rotation) as GameObject;
            }
            if ((int)time == 95 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                aiHelper.playAudio(4);
            }
            // Second 189 closes the wall and kills every live robot among the
            // floorCollision-tagged objects; objects without RobotController are passed over.
            if ((int)time == 189 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                GameObject.Find("MechanicalWall").GetComponent<MechanicalWall>().close();
                GameObject.Find("RiotSound").GetComponent<AudioSource>().Play();

                GameObject[] currentRobots = GameObject.FindGameObjectsWithTag("floorCollision");
                foreach (var robot in currentRobots)
                {
                    if (robot.GetComponent<RobotController>() != null)
                        if (!robot.GetComponent<RobotController>().getIsDead()) robot.GetComponent<RobotController>().killRobot();
                }
            }
            if ((int)time == 316 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                GameObject.Find("RiotSound").GetComponent<AudioSource>().Play();
            }
            // Second 350 ends Level 3 as a win.
            if ((int)time == 350 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                endLevel(true, 1);
            }
        }

        //--------------------------------- LEVEL 4 AKA THE SQUEEZE ---------------------------------
        if (SceneManager.GetActiveScene().name.Equals("Level4_Squeeze"))
        {
            // Spawn points here carry DiamondController, and getDiamondNumber chooses among the
            // first three.
            GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag("SpawnPoint");

            // Fourteen heating marks from second 6 to 233.
            if ((int)time == 6 || (int)time == 25 || (int)time == 45 || (int)time == 75 || (int)time == 95 || (int)time == 117 || (int)time == 125 || (int)time == 145 || (int)time == 160 || (int)time == 172 ||
                    (int)time == 198 || (int)time == 206 || (int)time == 225 || (int)time == 233)
                if (!customAction1)
                {
                    customAction1 = true;
                    StartCoroutine(actionCooldown(1.5f, customAction1));
                    // When getDiamondNumber runs out of tries it returns 0, so diamond 0 is asked
                    // to start heating whatever its state.
                    spawnPoints[getDiamondNumber(spawnPoints, 0)].GetComponent<DiamondController>().startHeating();
                }
            if ((int)time == 85 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                aiHelper.playAudio(3);
            }
            if ((int)time == 93 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                aiHelper.playAudio(4);
            }
            if ((int)time == 250 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                // Second 250 ends Level 4 as a win.
                endLevel(true, 1);
            }
        }

        //--------------------------------- LEVEL 5 AKA THE DRONE ---------------------------------
        if (SceneManager.GetActiveScene().name.Equals("Level5_Drone"))
        {
            // Second 4 opens the wall except its right side.
            if ((int)time == 4 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                GameObject.Find("MechanicalWall").GetComponent<MechanicalWall>().openExceptRight();
            }
            // Ground deliveries at fifteen marks; the branch only sets the latch, because
            // spawnGroundDelivery starts the cooldown.
            if ((int)time == 10 || (int)time == 40 || (int)time == 70 || (int)time == 90 || (int)time == 110 || (int)time == 130 || (int)time == 160 || (int)time == 185 || (int)time == 200 ||
                    (int)time == 220 || (int)time == 240 || (int)time == 260 || (int)time == 370 || (int)time == 400 || (int)time == 430)
                if (!customAction1)
                {
                    customAction1 = true;
                    spawnGroundDelivery();
                }
            // Second 315 calls validateResult on the planet named Planet8_v2; this block contains
            // no endLevel call.
            if ((int)time == 315 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                GameObject.Find("Planet8_v2").GetComponent<CubicPlanet>().validateResult();
            }
            if ((int)time == 158 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                aiHelper.playAudio(2);
            }
        }

        //--------------------------------- LEVEL 7 AKA THE SPACE ---------------------------------
        if (SceneManager.GetActiveScene().name.Equals("Level7_Space"))
        {
            //Prepare the scene
            if (!allowLevelActions)
            {
                // Before actions are allowed, this is the scripted opening, counted from
                // startWithDelay: second 0 hides holograms 2 to 5, second 4 starts the shaking,
                // second 12 turns gravity off, second 14 opens the wall and the cockpit, and
                // second 18 shows hologram 1.
                if ((int)time == 0 && !customAction1)
                {
                    customAction1 = true;
                    StartCoroutine(actionCooldown(1.5f, customAction1));
                    GameObject.Find("PlanetPart2Hologram").GetComponent<MeshRenderer>().enabled = false;
                    GameObject.Find("PlanetPart3Hologram").GetComponent<MeshRenderer>().enabled = false;
                    GameObject.Find("PlanetPart4Hologram").GetComponent<MeshRenderer>().enabled = false;
                    GameObject.Find("PlanetPart5Hologram").GetComponent<MeshRenderer>().enabled = false;
                }
                if ((int)time == 2 && !customAction1)
                {
                    customAction1 = true;
                    StartCoroutine(actionCooldown(1.5f, customAction1));
                    aiHelper.playAudio(2);
                }
                if ((int)time == 4 && !customAction1)
                {
                    customAction1 = true;
                    StartCoroutine(actionCooldown(1.5f, customAction1));

                    GameObject[] currentObjectsFloor = GameObject.FindGameObjectsWithTag("floorCollision");
                    // Every floorCollision and Grabbable object must carry Shake, and for the
                    // gravity step also a Rigidbody, since the GetComponent results are used
                    // directly.
                    foreach (var item in currentObjectsFloor)
                        item.GetComponent<Shake>().setIsShaking(true);

                    GameObject[] currentObjectsGrabbable = GameObject.FindGameObjectsWithTag("Grabbable");
                    foreach (var item in currentObjectsGrabbable)
                        item.GetComponent<Shake>().setIsShaking(true);

                    Camera.main.GetComponent<Shake>().setIsShaking(true);
                    GameObject.Find("AdditionalSound").GetComponent<AudioSource>().Play();
                }
                if ((int)time == 12 && !customAction1)
                {
                    customAction1 = true;
                    StartCoroutine(actionCooldown(1.5f, customAction1));

                    // Gravity is turned off for the radio and for every tagged object while the
                    // shaking stops.
                    GameObject.Find("RadioModel").GetComponent<Rigidbody>().useGravity = false;

                    GameObject[] currentObjectsFloor = GameObject.FindGameObjectsWithTag("floorCollision");
                    foreach (var item in currentObjectsFloor)
                    {
                        item.GetComponent<Rigidbody>().useGravity = false;
                        item.GetComponent<Shake>().setIsShaking(false);
                    }

                    GameObject[] currentObjectsGrabbable = GameObject.FindGameObjectsWithTag("Grabbable");
                    foreach (var item in currentObjectsGrabbable)
                    {
                        item.GetComponent<Rigidbody>().useGravity = false;
                        item.GetComponent<Shake>().setIsShaking(false);
                    }
                    Camera.main.GetComponent<Shake>().setIsShaking(false);
                    Camera.main.GetComponent<AudioSource>().Play();
                }
                if ((int)time == 14 && !customAction1)
                {
                    customAction1 = true;
                    StartCoroutine(actionCooldown(1.5f, customAction1));
                    // Second 14 opens the wall quickly, moves the cockpit to its closed position
                    // and sets the space clock.
                    GameObject.Find("MechanicalWall").GetComponent<MechanicalWall>().fastOpen();

                    customAction1 = true;
                    StartCoroutine(actionCooldown(1.5f, customAction1));
                    GameObject.Find("CockpitStatics").GetComponent<SpaceCockpitController>().moveToClosedPosition();
                    GameObject.Find("SpaceClock").GetComponent<SpaceClock>().setSpaceClock();

                }
                if ((int)time == 18 && !customAction1)
                {
                    customAction1 = true;
                    StartCoroutine(actionCooldown(1.5f, customAction1));
                    GameObject.Find("PlanetPart1Hologram").GetComponent<MeshRenderer>().enabled = true;
                    aiHelper.playAudio(3);
                }
            }
            // After setAllowLevelActions(true, ...), this main schedule applies, and its seconds
            // count from that call if it reset the time. Meteors come in threes, at points 0, 1
            // and 2, on fifteen marks from second 4 to 560.
            if (allowLevelActions)
            {
                if ((int)time == 4 || (int)time == 44 || (int)time == 88 || (int)time == 140 || (int)time == 180 || (int)time == 220 || (int)time == 240 || (int)time == 280 || (int)time == 320 || (int)time == 360 ||
                    (int)time == 400 || (int)time == 440 || (int)time == 480 || (int)time == 520 || (int)time == 560)
                {
                    if (!customAction1)
                    {
                        customAction1 = true;
                        StartCoroutine(actionCooldown(1.5f, customAction1));
                        spawnMeteor(0);
                        spawnMeteor(1);
                        spawnMeteor(2);
                    }
                }
                // Seconds 6 and 25 of the main phase play voice lines; at second 4, the meteor
                // wave above takes the latch.
                if ((int)time == 6 && !customAction1)
                {
                    customAction1 = true;
                    StartCoroutine(actionCooldown(1.5f, customAction1));
                    aiHelper.playAudio(4);
                }
                if ((int)time == 25 && !customAction1)
                {
                    customAction1 = true;
                    StartCoroutine(actionCooldown(1.5f, customAction1));
                    aiHelper.playAudio(5);
                }
            }
        }

        //--------------------------------- LEVEL 8 AKA THE NIGHT SHIFT ---------------------------------
        if (SceneManager.GetActiveScene().name.Equals("Level8_NightShift"))
        {
            // Fifteen symbol activations, from second 8 to 320, on the object named SymbolPanel.
            if ((int)time == 8 || (int)time == 30 || (int)time == 50 || (int)time == 75 || (int)time == 100 || (int)time == 120 || (int)time == 140 || (int)time == 160 || (int)time == 180 || (int)time == 210 ||
                (int)time == 240 || (int)time == 260 || (int)time == 280 || (int)time == 300 || (int)time == 320)
                if (!customAction1)
                {
                    customAction1 = true;
                    StartCoroutine(actionCooldown(1.5f, customAction1));
                    GameObject.Find("SymbolPanel").GetComponent<PanelSymbolController>().activateSymbol();
                }
            // Second 52 activates the stalker. The symbol mark at 50 takes the latch shortly
            // before, but it clears at about 51.5 (50.0 + 1.5), ahead of this mark.
            if ((int)time == 52 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                GameObject.Find("Stalker").GetComponent<StalkerController>().activateStalker();
            }
        }

        //--------------------------------- LEVEL 9 AKA FLAT EARTH CONSPIRACY ---------------------------------
        if (SceneManager.GetActiveScene().name.Equals("Level9_FlatEarth"))
        {
            // Seconds 5 and 20 place planes at the fixed sorted spawn indexes 2 and 5, and second
            // 40 brings the first shuttle along with a voice line.
            if ((int)time == 5 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                spawnPlane(2);
            }
            if ((int)time == 20 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                spawnPlane(5);
            }
            // The plane at second 20 holds the latch until about 21.5, so this voice line plays in
            // the second half of second 21.
            if ((int)time == 21 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                GameObject.Find("AIHelper").GetComponent<AIHelper>().playAudio(2);
            }
            if ((int)time == 40 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                spawnSpaceShuttle(Random.Range(0, 3));
                GameObject.Find("AIHelper").GetComponent<AIHelper>().playAudio(3);
            }
            // Shuttle marks call spawnSpaceShuttle with an index from 0 to 2.
            if ((int)time == 90 || (int)time == 125 || (int)time == 160 || (int)time == 190 || (int)time == 220 || (int)time == 245 || (int)time == 270 || (int)time == 330)
            {
                if (!customAction1)
                {
                    customAction1 = true;
                    StartCoroutine(actionCooldown(1.5f, customAction1));
                    spawnSpaceShuttle(Random.Range(0, 3));
                }
            }
            // Plane marks pick one of six sorted SpawnPoint objects, index 0 to 5.
            if ((int)time == 45 || (int)time == 60 || (int)time == 70 || (int)time == 80 || (int)time == 92 || (int)time == 105 || (int)time == 120 || (int)time == 132 ||
                (int)time == 145 || (int)time == 158 || (int)time == 171 || (int)time == 185 || (int)time == 200 || (int)time == 215 || (int)time == 229 || (int)time == 241 ||
                (int)time == 255 || (int)time == 268 || (int)time == 285)
            {
                if (!customAction1)
                {
                    customAction1 = true;
                    StartCoroutine(actionCooldown(1.5f, customAction1));
                    spawnPlane(Random.Range(0, 6));
                }
            }
            if ((int)time == 340 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                // Second 340 ends Level 9 as a win.
                endLevel(true, 1);
            }
        }

        //--------------------------------- LEVEL 10 ---------------------------------
        if (SceneManager.GetActiveScene().name.Equals("Level10_TwoPlanets"))
        {
            //Spawn Infested Egg
            if ((int)time == 7 || (int)time == 20 || (int)time == 29 || (int)time == 70 || (int)time == 86 || (int)time == 100 || (int)time == 115 || (int)time == 125 || (int)time == 140 || (int)time == 180 || (int)time == 195 ||
                    (int)time == 205 || (int)time == 220 || (int)time == 215 || (int)time == 247 || (int)time == 255 || (int)time == 273 || (int)time == 283 || (int)time == 265 ||
                    (int)time == 295 || (int)time == 241 || (int)time == 350 || (int)time == 306 || (int)time == 317 || (int)time == 330)
            {
                // Eggs go to a random SpawnPoint that getInfestedSpawnPoint accepts. A result of
                // -1 means 31 random picks all hit occupied points, and nothing is spawned.
                if (!customAction1)
                {
                    customAction1 = true;
                    StartCoroutine(actionCooldown(1.5f, customAction1));

                    GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag("SpawnPoint");
                    int spawnId = getInfestedSpawnPoint(spawnPoints, 0);

                    if (spawnId != -1)
                    {
                        GameObject eggPrefab = Instantiate(InfestedEggPrefab, spawnPoints[spawnId].transform.position, spawnPoints[spawnId].transform.rotation) as GameObject;
                        // The egg becomes a child of its spawn point, which is how
                        // getInfestedSpawnPoint later sees that point as taken.
                        eggPrefab.transform.parent = spawnPoints[spawnId].transform;
                    }
                }
            }
            //Spawn Infested Shell
            if ((int)time == 45 || (int)time == 60 || (int)time == 80 || (int)time == 92 || (int)time == 105 || (int)time == 120 || (int)time == 132 || (int)time == 145 || (int)time == 171 || (int)time == 136 ||
                    (int)time == 158 || (int)time == 190 || (int)time == 140 || (int)time == 160 || (int)time == 185 || (int)time == 200 || (int)time == 229 || (int)time == 249 || (int)time == 257 || (int)time == 304 ||
                    (int)time == 315 || (int)time == 325 || (int)time == 339 || (int)time == 268 || (int)time == 295)
            {
                if (!customAction1)
                {
                    customAction1 = true;
                    StartCoroutine(actionCooldown(1.5f, customAction1));

                    // Shells use the BugSpawnPoint objects, with the same occupancy rules as eggs.
                    GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag("BugSpawnPoint");
                    int spawnId = getInfestedSpawnPoint(spawnPoints, 0);

                    if (spawnId != -1)
                    {
                        GameObject shellPrefab = Instantiate(InfestedShell, spawnPoints[spawnId].transform.position, spawnPoints[spawnId].transform.rotation) as GameObject;
                        // Setting transform.parent keeps the world transform and changes
                        // localScale to make up for the parent's scale; restoring the saved value
                        // keeps the prefab's own scale relative to the spawn point.
                        Vector3 originalSize = shellPrefab.transform.localScale;
                        shellPrefab.transform.parent = spawnPoints[spawnId].transform;
                        shellPrefab.transform.localScale = originalSize;

                        // Only the shells at seconds 45 and 60 get a set color (2 and 1); the
                        // others keep the prefab's own.
                        if ((int)time == 45) shellPrefab.GetComponentInChildren<InfestedShell>().setColor(2);
                        if ((int)time == 60) shellPrefab.GetComponentInChildren<InfestedShell>().setColor(1);
                    }
                }
            }
            // The shell at second 60 frees the latch near 61.5, ahead of this voice line at 62.
            if ((int)time == 62 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                GameObject.Find("AIHelper").GetComponent<AIHelper>().playAudio(2);
            }
            if ((int)time == 360 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                // Second 360 ends Level 10 as a win.
                endLevel(true, 1);
            }
        }

        //--------------------------------- LEVEL 11 ---------------------------------
        if (SceneManager.GetActiveScene().name.Equals("Level11_Soundwave"))
        {
            // Before actions are allowed, only the panel music timer starts, at second 5 of the
            // opening.
            if (!allowLevelActions)
            {
                if ((int)time == 5 && !customAction1)
                {
                    customAction1 = true;
                    StartCoroutine(actionCooldown(1.5f, customAction1));
                    GameObject.Find("LeftPanelMask").GetComponent<PanelMusicPlanet>().setPanelMusicTimer();
                }
            }
            // Main phase: the phones ring at six marks and the song changes at six others, each
            // with a voice line on its first mark.
            if (allowLevelActions)
            {
                //Ring Calls
                if ((int)time == 5 || (int)time == 55 || (int)time == 95 || (int)time == 125 || (int)time == 155 || (int)time == 185)
                {
                    if (!customAction1)
                    {
                        customAction1 = true;
                        StartCoroutine(actionCooldown(1.5f, customAction1));

                        GameObject[] currentObjects = GameObject.FindGameObjectsWithTag("Grabbable");
                        foreach (var item in currentObjects)
                        {
                            // Rings only Grabbable objects whose name contains HandlePhone and
                            // that carry PhoneHandleController; the component test relies on
                            // Unity's implicit bool conversion.
                            if (item.name.Contains("HandlePhone"))
                                if (item.GetComponent<PhoneHandleController>()) item.GetComponent<PhoneHandleController>().ringTelephone();
                        }
                        if ((int)time == 5) GameObject.Find("AIHelper").GetComponent<AIHelper>().playAudio(2);
                    }
                }
                //Change Planet 'music' / change song
                if ((int)time == 30 || (int)time == 70 || (int)time == 90 || (int)time == 160 || (int)time == 200 || (int)time == 225)
                {
                    if (!customAction1)
                    {
                        customAction1 = true;
                        StartCoroutine(actionCooldown(1.5f, customAction1));
                        // Each change asks the radio for song index 13.
                        GameObject.Find("RadioModel").GetComponent<RadioController>().changeSong(13);
                        if ((int)time == 30) GameObject.Find("AIHelper").GetComponent<AIHelper>().playAudio(3);
                    }
                }
            }
        }

        //--------------------------------- LEVEL 12 ---------------------------------
        if (SceneManager.GetActiveScene().name.Equals("Level12_ShootingGallery"))
        {
            //Skip logic
            if (Input.GetKey(KeyCode.Space) && time < 23)
            {
                // Same hold-to-skip as in Level 3, but only before second 23.
                skipCanvas.SetActive(true);
                skipImage.fillAmount += 0.03f;
            }
            else
            {
                skipCanvas.SetActive(false);
                skipImage.fillAmount = 0;
            }

            if (skipImage.fillAmount >= 1f && time < 23)
            {
                // Moves the clock to second 24; for example, a skip completed at time 10 lowers
                // startTime by 14. The second-24 event, which delivers the pistol, opens the wall
                // and saves Level12TimeSkip, then fires on a later frame if the latch is clear
                // during that second.
                startTime -= 24 - time;
                if (GameObject.Find("Alarm") != null) GameObject.Find("Alarm").SetActive(false);
                GameObject.Find("ClockArrow").transform.rotation = Quaternion.Euler(new Vector3(GameObject.Find("ClockArrow").transform.rotation.x, GameObject.Find("ClockArrow").transform.rotation.y, GameObject.Find("ClockArrow").transform.rotation.z - 10));
                aiHelper.playAudio(6);
                // The skip also wakes Planet3 and opens the wall, steps that the scheduled path
                // performs at seconds 5 and 24.
                GameObject.Find("Planet3").GetComponent<SleepyPlanet>().activateSleepyPlanet();
                GameObject.Find("MechanicalWall").GetComponent<MechanicalWall>().open();
            }

            if ((int)time == 5 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                GameObject.Find("Planet3").GetComponent<SleepyPlanet>().activateSleepyPlanet();
            }
            // Level12TimeSkip is saved at second 24, so this voice line at second 6 plays only on
            // runs after one that reached second 24.
            if (PlayerPrefs.GetInt("Level12TimeSkip") == 1 && (int)time == 6 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                aiHelper.playAudio(9);
            }
            if ((int)time == 15 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                GameObject.Find("Alarm").GetComponent<Alarm>().activate();
            }
            if ((int)time == 17 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                aiHelper.playAudio(2);
            }
            if ((int)time == 21 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                aiHelper.playAudio(3);
                // Second 21 plays a voice line and hides the alarm found by name; Find returns
                // only active objects, so the alarm must still be active at this point.
                GameObject.Find("Alarm").SetActive(false);
            }
            if ((int)time == 24 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                GameObject deliveryPrefab = Instantiate(DeliveryPistolPrefab, new Vector3(-9.13f, 3.88f, -6.47f), Quaternion.identity) as GameObject;
                DeliveryController deliveryController = deliveryPrefab.transform.GetChild(0).GetComponent<DeliveryController>();
                StartCoroutine(prefabNameCooldown(deliveryController, "PistolWithLaser"));
                GameObject.Find("MechanicalWall").GetComponent<MechanicalWall>().open();
                PlayerPrefs.SetInt("Level12TimeSkip", 1);
                PlayerPrefs.Save();
            }
            // Twenty-four drone marks from second 40 to 215, each spawning at a random SpawnPoint;
            // Random.Range(0, Length) covers every index.
            if ((int)time == 40 || (int)time == 50 || (int)time == 60 || (int)time == 70 || (int)time == 80 || (int)time == 85 || (int)time == 88 || (int)time == 91 || (int)time == 95 || (int)time == 105 || (int)time == 112 ||
                    (int)time == 115 || (int)time == 120 || (int)time == 125 || (int)time == 130 || (int)time == 133 || (int)time == 138 || (int)time == 145 || (int)time == 150 || (int)time == 158 || (int)time == 165 ||
                    (int)time == 170 || (int)time == 206 || (int)time == 215)
            {
                if (!customAction1)
                {
                    customAction1 = true;
                    StartCoroutine(actionCooldown(1.5f, customAction1));

                    GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag("SpawnPoint");
                    int spawnId = Random.Range(0, spawnPoints.Length);

                    GameObject prefab = Instantiate(UfoDrone, spawnPoints[spawnId].transform.position, spawnPoints[spawnId].transform.rotation) as GameObject;
                }
            }
            if ((int)time == 180 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));

                // Second 180 activates every direct child of PortalCruiser.
                foreach (Transform child in GameObject.Find("PortalCruiser").transform)
                {
                    child.gameObject.SetActive(true);
                }
            }
            if ((int)time == 186 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                aiHelper.playAudio(5);
            }
            if ((int)time == 220 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                // Second 220 closes the wall and kills the UFOs not yet shot down among the
                // floorCollision objects.
                GameObject.Find("MechanicalWall").GetComponent<MechanicalWall>().close();

                GameObject[] currentObjects = GameObject.FindGameObjectsWithTag("floorCollision");
                foreach (var item in currentObjects)
                {
                    if (item.GetComponent<UfoInvaderController>() != null)
                        if (!item.GetComponent<UfoInvaderController>().getIsShotDown()) item.GetComponent<UfoInvaderController>().killUfo();
                }
            }
            if ((int)time == 230 && !customAction1)
            {
                customAction1 = true;
                StartCoroutine(actionCooldown(1.5f, customAction1));
                // Second 230 ends Level 12 as a win.
                endLevel(true, 1);
            }
        }


    }

    //Level Based End Actions
    void endGameActions(int endId)
    {

        // ---------------------------- LEVEL 1 ----------------------------
        if (SceneManager.GetActiveScene().name.Equals("Level1_Intern"))
        {
            // Reached only on a loss, once per scene, through endLevel. Each level maps its endId
            // values to an ending, and an id that a level does not list starts no coroutine and no
            // restart.
            if (endId == 1)
            {
                // Shows the first child of EndGameBug and starts the 12.5-second bug sequence,
                // which then restarts the level itself.
                GameObject.Find("EndGameBug").transform.GetChild(0).gameObject.SetActive(true);
                StartCoroutine("gameEndSectionBug");
            }
            else if (endId == 2)
                StartCoroutine(delayedRestart(5f));
        }
        // ---------------------------- LEVEL 2 ----------------------------
        else if (SceneManager.GetActiveScene().name.Equals("Level2_ShakerLaser"))
        {
            if (endId == 1)
            {
                aiHelper.playAudio(7);
                StartCoroutine(delayedRestart(5f));
            }
        }
        // ---------------------------- LEVEL 3 ----------------------------
        else if (SceneManager.GetActiveScene().name.Equals("Level3_Robbery"))
        {
            if (endId == 1)
            {
                aiHelper.playAudio(7);
                StartCoroutine(delayedRestart(5f));
            }
            else if (endId == 2)
            {
                GameObject wastedCanvas = GameObject.Find("WastedCanvas");
                // This ending runs in scaled time. At 0.75 s, timeScale drops to 0.1, so the
                // remaining 0.37 s before the canvas child appears takes 3.7 real seconds, and the
                // remaining 0.7 s before the restart takes 7; restartLevel then sets timeScale
                // back to 1.
                StartCoroutine(delayedSlowDown(0.75f, 0.1f, wastedCanvas));
                StartCoroutine(delayedSetActive(1f + 0.12f, wastedCanvas.transform.GetChild(0).transform.GetChild(0).gameObject));
                StartCoroutine(delayedRestart(1.45f));
            }
        }
        // ---------------------------- LEVEL 4 ----------------------------
        else if (SceneManager.GetActiveScene().name.Equals("Level4_Squeeze"))
        {
            if (endId == 1)
            {
                GameObject.Find("BattleShipEndGame").transform.GetChild(0).gameObject.SetActive(true);
                // The shot fires at 6.2 seconds, 0.8 seconds before the restart at 7.
                StartCoroutine(delayedBattleShipShot(5f + 1.2f));
                StartCoroutine(delayedRestart(7f));
            }
        }
        // ---------------------------- LEVEL 5 ----------------------------
        else if (SceneManager.GetActiveScene().name.Equals("Level5_Drone"))
        {
            if (endId == 1)
            {
                aiHelper.playAudio(7);
                StartCoroutine(delayedRestart(7f));
            }
        }
        // ---------------------------- LEVEL 7 ----------------------------
        else if (SceneManager.GetActiveScene().name.Equals("Level7_Space"))
        {
            if (endId == 1)
                StartCoroutine(delayedRestart(1.25f));
            else if (endId == 2)
            {
                GameObject.Find("AIHelper").GetComponent<AIHelper>().playAudio(7);
                StartCoroutine(delayedRestart(7f));
            }
        }
        // ---------------------------- LEVEL 8 ----------------------------
        else if (SceneManager.GetActiveScene().name.Equals("Level8_NightShift"))
        {
            // Level 8 has three endings, with restart delays of 1.55, 7 and 2 seconds.
            if (endId == 1)
                StartCoroutine(delayedRestart(1.55f));
            else if (endId == 2)
                StartCoroutine(delayedRestart(7f));
            else if (endId == 3)
            {
                GameObject.Find("AIHelper").GetComponent<AIHelper>().playAudio(3);
                StartCoroutine(delayedRestart(2f));
            }
        }
        // ---------------------------- LEVEL 9 ----------------------------
        else if (SceneManager.GetActiveScene().name.Equals("Level9_FlatEarth"))
        {
            if (endId == 1)
            {
                GameObject.Find("AIHelper").GetComponent<AIHelper>().playAudio(4);
                StartCoroutine(delayedRestart(6.5f));
            }
            else if (endId == 2)
            {
                GameObject.Find("AIHelper").GetComponent<AIHelper>().playAudio(5);
                StartCoroutine(delayedRestart(7.5f));
            }
        }
        // ---------------------------- LEVEL 10 ----------------------------
        else if (SceneManager.GetActiveScene().name.Equals("Level10_TwoPlanets"))
        {
            if (endId == 1)
            {
                GameObject.Find("AIHelper").GetComponent<AIHelper>().playAudio(7);
                StartCoroutine(delayedRestart(9.5f));
            }
        }
        // ---------------------------- LEVEL 11 ----------------------------
        else if (SceneManager.GetActiveScene().name.Equals("Level11_Soundwave"))
        {
            if (endId == 1)
            {
                GameObject.Find("AIHelper").GetComponent<AIHelper>().playAudio(7);
                StartCoroutine(delayedRestart(9.5f));
            }
            else if (endId == 2)
            {
                GameObject.Find("AIHelper").GetComponent<AIHelper>().playAudio(6);
                StartCoroutine(delayedRestart(7.5f));
            }
        }
        // ---------------------------- LEVEL 12 ----------------------------
        else if (SceneManager.GetActiveScene().name.Equals("Level12_ShootingGallery"))
        {
            // Level 12 uses separate ifs rather than else-if; the ids differ, so at most one
            // branch runs.
            if (endId == 1)
            {
                StartCoroutine(delayedRestart(2.5f));
            }
            if (endId == 2)
            {
                StartCoroutine(delayedRestart(1.2f));
            }
            if (endId == 3)
            {
                GameObject.Find("AIHelper").GetComponent<AIHelper>().playAudio(7);
                StartCoroutine(delayedRestart(7.5f));
            }
        }
    }

    /// <summary>
    /// Activates the given object once the scaled delay has passed.
    /// </summary>
    IEnumerator delayedSetActive(float time, GameObject avtivatedObject)
    {
        yield return new WaitForSeconds(time);
        avtivatedObject.SetActive(true);
    }

    /// <summary>
    /// After the delay, sets the global timeScale to slowDownTime, then enables the Canvas and
    /// plays the AudioSource on the given object, which must carry both.
    /// </summary>
    IEnumerator delayedSlowDown(float time, float slowDownTime, GameObject wastedScreen)
    {
        yield return new WaitForSeconds(time);
        Time.timeScale = slowDownTime;
        wastedScreen.GetComponent<Canvas>().enabled = true;
        wastedScreen.GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Fires a bullet from the object named BattleShipBulletSpawn once the delay has passed.
    /// </summary>
    IEnumerator delayedBattleShipShot(float time)
    {
        yield return new WaitForSeconds(time);
        GameObject.Find("BattleShipBulletSpawn").GetComponent<BattleShipBullet>().shotBullet();
    }

    /// <summary>
    /// Started by name from endGameActions, and it finds the red canvas before its first wait. It
    /// switches the canvas on and off while moving the main camera to five fixed positions: four
    /// steps 1.5 seconds apart, then one after 1 second. The restart follows 5.5 seconds later,
    /// 12.5 seconds in all.
    /// </summary>
    IEnumerator gameEndSectionBug()
    {
        Canvas redCanvas = GameObject.Find("RedCanvas").GetComponent<Canvas>();
        yield return new WaitForSeconds(1.5f);
        redCanvas.enabled = true;
        Camera.main.transform.position = new Vector3(-0.3f, 1.01f, -9.77f);

        yield return new WaitForSeconds(1.5f);
        redCanvas.enabled = false;
        Camera.main.transform.position = new Vector3(-0.62f, 1.06f, -9.39f);

        yield return new WaitForSeconds(1.5f);
        redCanvas.enabled = true;
        Camera.main.transform.position = new Vector3(-0.80f, 1.06f, -9.19f);

        yield return new WaitForSeconds(1.5f);
        redCanvas.enabled = false;
        Camera.main.transform.position = new Vector3(-0.80f, 1.04f, -8.88f);

        yield return new WaitForSeconds(1f);
        redCanvas.enabled = true;
        Camera.main.transform.position = new Vector3(-0.80f, 1.22f, -8.48f);

        yield return new WaitForSeconds(5.5f);

        restartLevel();
    }

    /// <summary>
    /// Lets a wave stagger its bugs; spawnBug starts a new cooldown when each bug appears.
    /// </summary>
    IEnumerator delayedBugSpawn(float time, int spawnId)
    {
        yield return new WaitForSeconds(time);
        spawnBug(spawnId);
    }

    // ---------------------------- LEVEL 5 ----------------------------
    void spawnGroundDelivery()
    {
        // The cooldown starts here, so the Level 5 branch only sets the latch; deliveries always
        // appear at the same fixed position.
        StartCoroutine(actionCooldown(1.5f, customAction1));
        GameObject groundDeliveryPrefab = Instantiate(GroundDeliveryPrefab, new Vector3(-10f, -2f, 5.76f), Quaternion.identity) as GameObject;
    }

    // ---------------------------- LEVEL 1 ----------------------------
    void spawnBug(int spawnId)
    {
        // spawnId indexes the BugSpawnPoint objects in the order FindGameObjectsWithTag returns
        // them (Level 1 uses 0 to 3). Each call starts a cooldown on the shared latch, even when
        // it comes from a delayed coroutine.
        GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag("BugSpawnPoint");
        StartCoroutine(actionCooldown(1.5f, customAction1));
        GameObject bug = Instantiate(bugPrefab, spawnPoints[spawnId].transform.position, spawnPoints[spawnId].transform.rotation) as GameObject;
    }

    // ---------------------------- LEVEL 3 ----------------------------
    void spawnRobot(int spawnId)
    {
        // Called with index 0 or 1; unlike spawnBug, it leaves the latch and cooldown to its
        // caller.
        GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag("BugSpawnPoint");
        GameObject robot = Instantiate(RobotPrefab, spawnPoints[spawnId].transform.position, spawnPoints[spawnId].transform.rotation) as GameObject;
    }

    // ---------------------------- LEVEL 7,8 ----------------------------
    void spawnMeteor(int spawnId)
    {
        // Only Level 7 loads MeteorPrefab in Start, so this method spawns meteors only there.
        GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag("BugSpawnPoint");
        GameObject meteor = Instantiate(MeteorPrefab, spawnPoints[spawnId].transform.position, spawnPoints[spawnId].transform.rotation) as GameObject;
    }

    // ---------------------------- LEVEL 9 ----------------------------
    void spawnSpaceShuttle(int spawnId)
    {
        GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag("BugSpawnPoint");
        GameObject shuttle = Instantiate(SpaceShuttlePrefab, spawnPoints[spawnId].transform.position, spawnPoints[spawnId].transform.rotation) as GameObject;
    }

    // ---------------------------- LEVEL 9 ----------------------------
    void spawnPlane(int spawnId)
    {
        // Sorting by name gives each spawnId a fixed point whatever order FindGameObjectsWithTag
        // returns, and the fixed indexes 2 and 5 in the Level 9 schedule depend on that.
        GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag("SpawnPoint");
        System.Array.Sort(spawnPoints, compareGameObjectsByName);

        GameObject plane = Instantiate(PlanePrefab, spawnPoints[spawnId].transform.position, spawnPoints[spawnId].transform.rotation) as GameObject;
        Vector3 originalSize = plane.transform.localScale;
        // Parents the plane to the object tagged Planet and restores its scale, as with the Level
        // 10 shells.
        plane.transform.parent = GameObject.FindGameObjectWithTag("Planet").transform;
        plane.transform.localScale = originalSize;
    }

    /// <summary>
    /// String comparison goes character by character, so names such as Spawn10 sort before Spawn2.
    /// </summary>
    int compareGameObjectsByName(GameObject x, GameObject y)
    {
        return x.name.CompareTo(y.name);
    }

    // ---------------------------- LEVEL 1 ----------------------------
    IEnumerator prefabNameCooldown(DeliveryController deliveryController, string name)
    {
        // Applies the name one short scaled wait after Instantiate, rather than in the same frame.
        yield return new WaitForSeconds(0.01f);
        deliveryController.setPrefabName(name);
    }

    // ---------------------------- LEVELS 10, 2 ----------------------------
    void spawnInfestedEgg(GameObject[] spawnPoints)
    {
        // Sets the latch and starts the cooldown itself, so the Level 2 schedule only checks the
        // latch before calling.
        customAction1 = true;
        StartCoroutine(actionCooldown(1.5f, customAction1));

        int spawnId = getInfestedSpawnPoint(spawnPoints, 0);

        if (spawnId != -1)
        {
            GameObject eggPrefab = Instantiate(InfestedEggPrefab, spawnPoints[spawnId].transform.position, spawnPoints[spawnId].transform.rotation) as GameObject;
            eggPrefab.transform.parent = spawnPoints[spawnId].transform;
        }
    }

    /// <summary>
    /// Picks a random spawn point. It returns the index when the point has no children, when its
    /// first child has no children, or when its first child has exactly one child; in that last
    /// case it first destroys all of the point's children. If the first child has more than one
    /// child, the point counts as taken and another pick is made. recursionCount starts at 0 and
    /// each retry adds 1; the call made with 30 returns -1, so at most 31 picks happen.
    /// </summary>
    int getInfestedSpawnPoint(GameObject[] spawnPoints, int recursionCount)
    {
        int spawnId = Random.Range(0, spawnPoints.Length);

        if (spawnPoints[spawnId].transform.childCount > 0 && spawnPoints[spawnId].transform.GetChild(0).childCount > 1)
        {
            if (recursionCount < 30)
            {
                recursionCount += 1;
                return getInfestedSpawnPoint(spawnPoints, recursionCount);
            }
            else
                return -1; //escape point
        }
        else if (spawnPoints[spawnId].transform.childCount > 0 && spawnPoints[spawnId].transform.GetChild(0).childCount == 1)
        {
            // Destroy takes effect at the end of the frame, so the caller can instantiate and
            // parent the new object in the same frame, and the old children disappear afterwards.
            for (int i = 0; i < spawnPoints[spawnId].transform.childCount; i++)
                GameObject.Destroy(spawnPoints[spawnId].transform.GetChild(i).gameObject);
        }

        return spawnId;
    }

    // ---------------------------- LEVEL 3 ----------------------------
    int getTreeNumber(GameObject[] trees)
    {
        // Candidates are indexes 0 to 5, so the tree array needs at least six entries carrying
        // TreeController. Picks repeat until a tree that is not diseased comes up.
        int spawnId = Random.Range(0, 6);

        if (trees[spawnId].GetComponent<TreeController>().getIsDiseased())
            return getTreeNumber(trees);

        return spawnId;
    }

    // ---------------------------- LEVEL 4 ----------------------------
    int getDiamondNumber(GameObject[] diamonds, int tries)
    {
        // tries counts failed picks; after 20 of them the method returns 0 without checking
        // diamond 0.
        if (tries >= 20) return 0;

        int spawnId = Random.Range(0, 3);

        // A diamond is passed over while it is heating or when it cannot be heated. Indexes 0 to 2
        // are drawn, so the array needs at least three entries with DiamondController.
        if (diamonds[spawnId].GetComponent<DiamondController>().isHeatingUp || !diamonds[spawnId].GetComponent<DiamondController>().canBeHeated)
        {
            tries++;
            return getDiamondNumber(diamonds, tries);
        }

        return spawnId;
    }
}
