/*
 * Runs the game's lifecycle and links the other controllers and UI groups through two
 * inspector-filled structs. On its first Update it shows the lobby or, when a flag left in
 * PlayerPrefs by RestartGame says so, starts play at once. StartGame, SetGameOver, SortRestartGame
 * and BackToLobby each fan out to the controllers in a fixed order; a game over allows one UI
 * restart or return to the lobby, and two seconds after it OnGameComplete runs once. Full restarts
 * reload the scene, while SortRestartGame resets state in place.
 */
using UnityEngine;

using System;

public class GameController : MonoBehaviour
{
    [HideInInspector]
    public bool isRestarted;

	public float gameSpeed = 1;
    public float fadeSpeedWhenDie = -0.1f;
    public float startGameSpeed = 2;

    public Controllers controllers;
    public UIElements uiElements;

    private float gameStartTime;

    private bool isGameStarted;
    private bool isGameOver;

    private float gameOverTime;

    private bool allowRestartFromUI;

    private bool isFirstUpdate = true;

    /// <summary>
    /// Starts true and goes false when OnGameComplete fires, so that call happens once per game
    /// over; Reset and BackToLobby arm it again.
    /// </summary>
    private bool isGameCompleted = true;

    private string sceneName = "main_scene_diff_textures";

    // Инициализация игры 
    void Start()
    {
        isRestarted = false;

        // скорость игры
        gameSpeed = startGameSpeed;
    }

    void Update()
    {
        if(isFirstUpdate)
        {
            isFirstUpdate = false;
            OnFirstUpdate();
        }

        // если игра закончилась
        if (isGameOver == true && isGameCompleted == true && Time.time - gameOverTime > 2)
        {
            isGameCompleted = false;
            OnGameComplete();
        }
    }

    public void StartGame()
    {
        // A second call while a game is running is ignored; BackToLobby clears the flag so the
        // lobby can start play again.
        if (isGameStarted == true)
        {
            return;
        }

        gameStartTime = Time.time;

        gameSpeed = startGameSpeed;
        isGameStarted = true;


        // In the tutorial the tutorial controller drives play, and the generator and mobile ads
        // are not started here.
        if (controllers.tutorialController.isActive == true)
        {
            controllers.tutorialController.StartTutorial();
        }
        else
        {
            controllers.generatorController.StartGenerator();
            controllers.googleMobileAdsController.OnGameStarted();
        }

        controllers.difficultyLevel.OnGameStart();
        controllers.controlController.OnGameStart();
    }

    void Reset()
    {
        isGameStarted = true;
        isGameOver = false;
        isGameCompleted = true;
    }

    public bool IsInGame()
    {
        return isGameStarted == true && isGameOver == false;
    }

    public bool IsGameOver()
    {
        return isGameStarted == true && isGameOver == true;
    }

    public bool IsGameStarted()
    {
        return isGameStarted;
    }

    public void SetGameOver()
    {
        float gameCycleTime = UnityEngine.Time.time - gameStartTime;
        controllers.gameAnalyticsController.GameCycleLen(gameCycleTime);

        controllers.soundManager.Character_Death();

        // Only a game over grants the single UI action that SortRestartGame or BackToLobby
        // consumes.
        allowRestartFromUI = true;

        isGameStarted = true;
        isGameOver = true;

        controllers.generatorController.OnGameOver();
        controllers.difficultyLevel.OnGameOver();
        controllers.controlController.OnGameOver();
        controllers.scoreController.OnGameOver();
        controllers.unityAdsController.OnGameOver();
        controllers.googleMobileAdsController.OnGameOver();

        gameOverTime = Time.time;

        // The complete screen is skipped only when the tutorial is both active and in game.
        if ( controllers.tutorialController.IsActive() == false ||
			controllers.tutorialController.IsIngame() == false )
        {
            uiElements.ingame.Hide();
            uiElements.gameComplete.Show();
        }

        controllers.screenShotController.MakeScreenshot();
    }

    /// <summary>
    /// Returns null and logs which lookup failed when no object is tagged GameController or it
    /// lacks this component.
    /// </summary>
    public static GameController Get()
    {
        GameController gameController = null;

        GameObject gameControllerObj = GameObject.FindWithTag("GameController");
        if (gameControllerObj)
        {
            gameController = gameControllerObj.GetComponent<GameController>();
            if (!gameController)
            {
                Debug.Log("Can't find component 'GameController' class");
            }
        }
        else
        {
            Debug.Log("Can't find game object with tag 'GameController'");
        }
        return gameController;
    }

    // ------------------------------------------------------

    private void OnFirstUpdate()
    {
        // RestartGame(true) leaves this key before reloading the scene; deleting it here makes the
        // immediate start happen once, and later loads show the lobby.
        if(PlayerPrefs.HasKey("startImmediately"))
        {
            isRestarted = true;
            PlayerPrefs.DeleteKey("startImmediately");
            uiElements.ingame.Show();
            StartGame();
        }
        else
        {
            uiElements.lobby.Show();
        }

        if (isRestarted == false)
        {
            BackgroundMusicController.Instance.StartBackgroundMusic();
        }
    }

    private void OnGameComplete()
    {
        if (controllers.tutorialController.IsActive())
        {
            // A finished tutorial game reloads straight into play; otherwise the score is
            // reported.
            RestartGame(true);
        }
        else
        {
            controllers.socialManager.ReportScore();
        }
    }

    public void RestartGame(bool startImmediately)
    {
        if (startImmediately)
        {
            PlayerPrefs.SetInt("startImmediately", 1);
        }

        // Reloading the scene starts this controller's in-memory state over, so only PlayerPrefs
        // carries the start flag across.
        Application.LoadLevel(sceneName);
    }

    public void SortRestartGame()
    {
        // Ignored unless a game over granted it, so repeated button presses restart only once.
        if (allowRestartFromUI == false)
        {
            return;
        }
        allowRestartFromUI = false;

        gameStartTime = Time.time;

        // return AD elements
        controllers.objectPool.ReturnGroup("Enemy");
        controllers.objectPool.ReturnGroup("Pickup");
        controllers.objectPool.ReturnGroup("PresetLine");
        controllers.difficultyLevel.Reset();
        // OnGameStart can start the difficulty timer again because its OnGameOver cleared the
        // coroutine.
        controllers.difficultyLevel.OnGameStart();

        gameSpeed = startGameSpeed;

        uiElements.gameComplete.Hide();
        uiElements.ingame.Show();

        controllers.zeroLineController.Reset();

        controllers.generatorController.StartGenerator();
        controllers.controlController.OnGameStart();
        controllers.scoreController.Reset();
        controllers.googleMobileAdsController.OnGameStarted();

        // Reset comes last, flipping the flags to a running game after every controller has been
        // restarted.
        Reset();
    }

    public void BackToLobby()
    {
        if ( allowRestartFromUI == false )
        {
            return;
        }
        allowRestartFromUI = false;

        // return AD elements
        controllers.objectPool.ReturnGroup("Enemy");
        controllers.objectPool.ReturnGroup("Pickup");
        controllers.objectPool.ReturnGroup("PresetLine");
        controllers.difficultyLevel.Reset();

        gameSpeed = startGameSpeed;

        uiElements.gameComplete.Hide();
        uiElements.lobby.Show();

        controllers.zeroLineController.Reset();
        // Controls and wave values are reset here even though no game runs in the lobby.
        controllers.controlController.OnGameStart();
        controllers.scoreController.Reset();

        // Clearing isGameStarted lets OnPlaySelect start a new game.
        isGameStarted = false;
        isGameOver = false;
        isGameCompleted = true;
    }

    public void OnCharacterSelect()
    {
        // Lobby buttons act only while the lobby group is enabled.
        if ( !uiElements.lobby.IsEnabled() )
        {
            return;
        }

        uiElements.lobby.Hide();
        uiElements.characterCraft.Show();
        controllers.playersSetController.UpdateUI();
    }
    public void OnPlaySelect()
    {
        if(uiElements.lobby.IsEnabled() == false)
        {
            return;
        }

        uiElements.lobby.Hide();
        uiElements.ingame.Show();
        StartGame();
    }
    public void OnTutorialSelect()
    {
        controllers.tutorialController.ShowMeTutorial();
        RestartGame(true);
    }

    public void OnVkInviteFriendSelect()
    {
        if (uiElements.lobby.IsEnabled() == false)
        {
            return;
        }

        uiElements.lobby.Hide();
        uiElements.vkInviteFriends.Show();
    }

    public void ResetAll()
    {
        // Deleting every key, the immediate-start flag included, means the reload opens the lobby.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        Application.LoadLevel(sceneName);
    }


    public void OnRewardedVideoShow()
    {
        controllers.scoreController.OnRewardVideoComplete();
        controllers.googleMobileAdsController.ShowInterstitialBanner();
    }

    [System.Serializable]
    public struct Controllers
    {
        public PlayerController playerController;
        public ObjectsPool objectPool;
        public GeneratorController generatorController;
        public ControlController controlController;
        public ScoreController scoreController;
        public DifficultyController difficultyLevel;
        public SocialManager socialManager;
        public SoundManager soundManager;
        public TutorialController tutorialController;
        public ZeroLineController zeroLineController;
        public ScreenShotController screenShotController;
        public PlayersSetController playersSetController;
        public UnityAdsContorller unityAdsController;
        public GameAnalyticsController gameAnalyticsController;
        public GoogleMobileAdsController googleMobileAdsController;

    }

    [System.Serializable]
    public struct UIElements
    {
        public UIGroupController lobby;
        public UIGroupController gameComplete;
        public UIGroupController ingame;
        public UIGroupController characterCraft;
        public UIGroupController vkInviteFriends;
    }
}
