/*
 * Drives the game's top-level flow: the main menu, options, pause and continue screens, level
 * loading and the per-frame game update. InitGreenController must run first, because it registers
 * the static instance that Get() returns to the rest of the game. StartGame arms a frame counter,
 * and Update steps through it to clear the old scene, load the current level's prefab and then
 * reveal the in-game controls. Only after that does Update call UpdateGame each frame, while the
 * game is started and not paused. Level progress is read from and written to GreenPrefs.
 */
using UnityEngine;

public class GreenController : MonoBehaviour
{

    public bool gameStarted;

    public CameraFallow cameraFallow;
    public AdStarter adStarter;
    public MenuController menuObject;
    public tk2dTextMesh startText;
    public GameMenuController gameMenuController;
    public GameObject pauseObject;
    public GameObject continueObject;
    public GameObject optionsObject;

    public SceneMissle sceneMissle;
    public Material gateEndMat;
    public GreenScene greenScene;
    public GreenLevelData levelData;

    /// <summary>
    /// Set by InitGreenController; Get() returns null before that call.
    /// </summary>
    private static GreenController instance;

    public tk2dButton startButton;
    public tk2dButton optionsButton;

    public GameObject loadingObject;
    public GameObject titleObject;
    public GameObject bgObject;

    /// <summary>
    /// Seconds to hold Update after key handling; while positive, loading steps and game updates
    /// are skipped.
    /// </summary>
    private float waitTime = 0;
    /// <summary>
    /// Frames left in the load sequence started by StartGame; 0 means no load is in progress.
    /// </summary>
    private int loadGame = 0;
    private bool gamePause = false;

    /// <summary>
    /// Read at the end of loading to show either the in-game controls (false) or only the skip
    /// button (true); ClearGame resets it to false.
    /// </summary>
    public bool blockGameControlls = true;

    /// <summary>
    /// Reaching this level number after an increment ends the run, so the playable levels are 0 to
    /// 82.
    /// </summary>
    public static int MAX_LEVELS = 83;

    /// <summary>
    /// When 0 or more, the next StartGame jumps to this level once and then resets it to -1.
    /// </summary>
    public int testStartLevel = -1;

    public static GreenController Get()
    {
        return instance;
    }

    public void InitGreenController()
    {
        instance = this;
        GreenSinus.InitInstance();
        ShowMainMenu();
    }

    void Update()
    {
        // The back or menu key goes to the first matching screen in this order: pause a running
        // game, leave pause for the menu, close options, continue, skip, and finally quit the
        // application from the main menu.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(GreenInput.menuCode))
        {
            if (gameStarted && gameMenuController.gameObject.activeInHierarchy)
            {
                PauseGame();
            }
            else if (pauseObject.activeInHierarchy)
            {
                ExitToMenu();
            }else if (optionsObject.activeInHierarchy)
            {
                ExitOptions();
            }
            else if (continueObject.activeInHierarchy)
            {
                ContinueGame();
            }
            else if (gameMenuController.skipButton.activeInHierarchy)
            {
                SkipIntro();
            }
            else if (menuObject.gameObject.activeInHierarchy)
            {
                Application.Quit();
            }
        }else if (Input.GetKeyDown(GreenInput.startCode))
        {
            // The loadGame check stops the start key from restarting a level while one is already
            // loading.
            if ((startButton.gameObject.activeInHierarchy || continueObject.activeInHierarchy) && loadGame == 0)
            {
                ContinueGame();
            }else if (gameMenuController.skipButton.activeInHierarchy)
            {
                SkipIntro();
            }else if (pauseObject.activeInHierarchy)
            {
                BackToGame();
            }
        }

        if (waitTime > 0)
        {
            waitTime -= Time.deltaTime;
            return;
        }
        

        // Worked sequence: StartGame sets 10, and the fifth frame after it brings the count to 5,
        // which loads the level. Then comes 0.3 s of delay, and five more frames bring the count
        // to 0 and show the controls. UpdateGame first runs on the frame after that.
        if (loadGame > 0)
        {
            --loadGame;
            if (loadGame == 5)
            {
                // The old scene is removed before the new prefab is instantiated, and the level
                // number is read from GreenPrefs at this point.
                ClearGame();
                LoadGame(GreenPrefs.GetCurrentLevel());
                this.waitTime = 0.3f;
                return;
            }
            else if (loadGame == 0)
            {
                menuObject.gameObject.SetActive(false);
                gameMenuController.LoadLayout();
                gameMenuController.gameObject.SetActive(!blockGameControlls);
                gameMenuController.skipButton.gameObject.SetActive(blockGameControlls);
                
                return;
            }
        }
        else
        {
            if (gameStarted && !gamePause)
                UpdateGame();
        }
    }

    public void IncrementLevel()
    {
        // Saves the next level number and the level data's gem count, so a later start continues
        // from there.
        GreenPrefs.SetCurrentLevel(GreenPrefs.GetCurrentLevel() + 1);
        GreenPrefs.UpdateGemCount( levelData.GetCurrentGems());
    }

    public void ChangeLevel(bool incLevel)
    {
        if (incLevel)
        {
            GreenPrefs.UpdateTimeCount(GreenLevelData.Get().GetCurrentTime());
            IncrementLevel();
        }
            
        // Example: finishing level 82 stores 83, which equals MAX_LEVELS, so the stored level is
        // reset to 0 and the player returns to the menu instead of loading another level.
        if(MAX_LEVELS == GreenPrefs.GetCurrentLevel())
        {
            Get().TheEnd();
            Get().ExitToMenu();
        }
        else
        {
            Get().StartGame();
        }
        
    }

    public void TheEnd()
    {
        GreenPrefs.SetCurrentLevel(0);
    }

    public void NewGame()
    {
        GreenPrefs.SetCurrentLevel(0);
        ShowMainMenu();
    }

    public void StartGame()
    {
        // Cleared here and set again by LoadGame once the new scene exists.
        gameStarted = false;
        startButton.gameObject.SetActive(false);
        menuObject.lockedButton.gameObject.SetActive(false);
        optionsButton.gameObject.SetActive(false);
        titleObject.SetActive(false);
        menuObject.bestSceneScore.gameObject.SetActive(false);
        loadingObject.SetActive(true);

        if (testStartLevel >= 0)
        {
            GreenPrefs.SetCurrentLevel(testStartLevel);
            testStartLevel = -1;
        }

        // Level 0 means a fresh run, so the stored run statistics are reset.
        if (GreenPrefs.GetCurrentLevel() == 0)
        {
            GreenPrefs.NewGameStats();
        }

        // The actual loading happens in Update, which counts this down one step per frame.
        loadGame = 10;
        Sounds.Get().FadeOutMusic();
    }

    public void SkipIntro()
    {
        // Skipping counts as finishing the level, so play moves on to the next one.
        Get().ChangeLevel(true);
    }

    public void ShowMainMenu()
    {
        // Any stored level above 0 means a run is in progress, so the start button resumes it.
        if(GreenPrefs.GetCurrentLevel() > 0)
        {
            startText.text = "Continue";
            menuObject.lockedButton.gameObject.SetActive(true);
        }
        else
        {
            startText.text = "Start";
            menuObject.lockedButton.gameObject.SetActive(false);
        }

        if (GreenPrefs.HasHighScore())
        {
            menuObject.ShowBestScore();
        }

        menuObject.gameObject.SetActive(true);
        Sounds.Get().PlayMusic(0);
    }

    public void ShowOptions()
    {
        menuObject.gameObject.SetActive(false);
        optionsObject.SetActive(true);
        gameMenuController.pauseButton.SetActive(false);
        gameMenuController.LoadLayout();
        gameMenuController.gameObject.SetActive(true);
        gameMenuController.SetControllsVisible();
    }

    public void ExitOptions()
    {
        ShowMainMenu();
        optionsObject.SetActive(false);
        gameMenuController.pauseButton.SetActive(true);
        gameMenuController.gameObject.SetActive(false);
    }

    public void ShowContinueGame()
    {
        cameraFallow.StopFallowing();
        gameMenuController.gameObject.SetActive(false);
        continueObject.gameObject.SetActive(true);
        if (adStarter.CheckPlayAd())
        {
            adStarter.JustPlayAd();
        }
        
        Sounds.Get().FadeOutMusic();
    }
    public void ContinueGame()
    {
        // StartGame is called with the stored level unchanged, so the current level is loaded
        // again from its beginning.
        menuObject.gameObject.SetActive(true);
        continueObject.SetActive(false);
        StartGame();
    }

    public void PauseGame()
    {
        gameMenuController.gameObject.SetActive(false);
        pauseObject.SetActive(true);
        // With timeScale at 0, Time.deltaTime is zero, which freezes time-based code; gamePause
        // also stops UpdateGame from running at all.
        Time.timeScale = 0;
        gamePause = true;
        Sounds.Get().FadeOutMusic();
    }

    public void BackToGame()
    {
        gameMenuController.gameObject.SetActive(!blockGameControlls);
        pauseObject.SetActive(false);
        Time.timeScale = 1;
        gamePause = false;
        Sounds.Get().FadeInMusic();
    }

    public void ExitToMenu()
    {
        // This can be reached from the pause screen, where timeScale was 0, so it is restored to 1
        // below.
        ClearGame();
        pauseObject.SetActive(false);
        gameMenuController.gameObject.SetActive(false);
        ShowMainMenu();
        startButton.gameObject.SetActive(true);
        optionsButton.gameObject.SetActive(true);
        titleObject.SetActive(true);
        loadingObject.SetActive(false);
        gamePause = false;
        gameStarted = false;
        Time.timeScale = 1;
    }

    public void ClearGame()
    {
        if (greenScene != null)
        {
            foreach (GameObject xtrailObject in greenScene.xtrailObjects)
            {
                xtrailObject.SetActive(false);
                // Destroy only takes effect at the end of the frame, so objects are also
                // deactivated to disappear at once.
                Destroy(xtrailObject);
            }
            Destroy(greenScene.gameObject);
            greenScene.gameObject.SetActive(false);
            greenScene = null;
        }
        blockGameControlls = false;
        gameMenuController.skipButton.gameObject.SetActive(false);
    }

    public void LoadGame(int level)
    {
        levelData = new GreenLevelData();
        levelData.InitInstance();

        // Level prefabs are looked up by number; for example, level 5 loads Levels/SceneRoot5. A
        // missing resource makes Instantiate throw here.
        greenScene = GameObject.Instantiate(Resources.Load<GreenScene>("Levels/SceneRoot" + level));

        // greenScene is assigned before the GreenSceneReverse steps, and SceneUnitBuilder parents
        // units to GreenController.Get().greenScene. InitScene runs after them because it only
        // collects the SceneObject children present when it is called.
        GreenSceneReverse.ClearCustomComponents();

        greenScene.transform.position = new Vector3(0, 0, 30);
        greenScene.gameObject.SetActive(true);
        GreenSceneReverse.ReverseScene();
        levelData.InitLevel(level);
        GreenSceneReverse.CreateScene();
        levelData.SetGemsCount(GreenPrefs.GetStoredGems());

        greenScene.InitScene();
        gameStarted = true;
        // Music and camera depend on the level range. Level 0 centres the camera. Levels 1-21,
        // 22-41, 42-61 and 62-81 follow the player with tracks 1 to 4. Level 82 also updates the
        // max score and plays track 0.
        if (level == 0)
        {
            
            cameraFallow.InitSceneBounds();
            cameraFallow.ClearAndCenter();
            Sounds.Get().PlayMusic(0);
        }
        else if(level < 22)
        {
            cameraFallow.FallowUnit(levelData.greenPlayer, true);
            Sounds.Get().PlayMusic(1);
        }
        else if (level < 42)
        {
            cameraFallow.FallowUnit(levelData.greenPlayer, true);
            Sounds.Get().PlayMusic(2);
        }
        else if (level < 62)
        {
            cameraFallow.FallowUnit(levelData.greenPlayer, true);
            Sounds.Get().PlayMusic(3);
        }
        else if (level < 82)
        {
            cameraFallow.FallowUnit(levelData.greenPlayer, true);
            Sounds.Get().PlayMusic(4);
        }
        else if (level == 82)
        {
            GreenPrefs.UpdateMaxScore();
            cameraFallow.FallowUnit(levelData.greenPlayer, true);
            Sounds.Get().PlayMusic(0);
        }
    }

    public void UpdateGame()
    {
        GreenInput.Get().UpdateInput();
        GreenInput.Get().UpdateGamepad();
        gameMenuController.UpdateButtonActions();

        GreenTime.dt = Time.deltaTime;
        GreenSinus.UpdateSin(GreenTime.dt);
        levelData.UpdateGame();

        cameraFallow.UpdateCamera(false);

        // A live player that leaves the camera's scene range is dropped.
        if (levelData.greenPlayer.active)
        {
            if (!cameraFallow.IsInSceneRange(levelData.greenPlayer))
            {
                Debug.Log("Quo vadis?");
                levelData.greenPlayer.DropUnit();
            }
        }

        if (greenScene != null)
            greenScene.UpdateScene();

        // These static per-type flags are cleared after every game frame, so each one only holds
        // for the frame in which it was set.
        GreenMissle.soundPlayed = false;
        GreenGearGate.soundPlayed = false;
        GreenLaserGate.soundPlayed = false;
    }
}
