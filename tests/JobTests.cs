/*
 * Plays each job of the game on the start's scene with xunit, driving it by taps, holds and
 * simulated time, then checking screens, texts, saved prefs and the log. JobTests starts with the
 * default setup, and TutorialJobTest passes tutorial: true to its base to play the tutorial path.
 * The helpers read the persisted prefs file, gather world TextMesh texts and put a pickup on the
 * player for one frame. The VK test logs out in a finally block because VkApi keeps its login in
 * static state shared by every test.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using com.playGenesis.VkUnityPlugin;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job in shared/JOBS.md, played on the start's scene.</summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Tests match "key=value" substrings in this file, so they check what reached disk, not only
    /// what is held in memory.
    /// </summary>
    private static string Saved() => File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"));

    private static string[] WorldTexts() => Object.FindObjectsOfType<TextMesh>().Select(t => t.text).ToArray();

    private static void CollectPickup()
    {
        // A single Engine.Frame after the move is enough for the pickup to count: the next lines
        // see its score and star.
        C.objectPool.GivePickup().transform.position = C.playerController.transform.position;
        Engine.Frame();
    }

    [Fact]
    public void Launch_ShowsLobbyStarsAndBestScore_MusicGoesOnAcrossReloads()
    {
        Assert.True(Shown("Lobby"));
        Assert.Equal("200", Text("Top", "Stars"));
        AudioSource music = BackgroundMusicController.Instance.music;
        Assert.True(music.isPlaying);

        // Set before Reload so the lobby must read the best score again while loading.
        PlayerPrefs.SetInt("game.bestScore", 42);
        Reload();

        Assert.Equal("42", Text("Top", "Best"));
        // The same AudioSource with a playCount of 1 shows the music neither restarted nor gained
        // a second controller across the reload.
        Assert.Same(music, BackgroundMusicController.Instance.music);
        Assert.Equal(1, music.playCount);
        Assert.Single(Object.FindObjectsOfType<BackgroundMusicController>());
    }

    [Fact]
    public void Run_SpawnsScrollsAndAdvancesDifficultyWithCheckpoints()
    {
        FarLanes();
        Tap("Play");
        Assert.True(Shown("Ingame"));
        // After 2.6 seconds an enemy exists, and one more frame must move it to a smaller x.
        Engine.Run(2.6f);

        Transform enemy = Object.FindObjectsOfType<EnemyController>().First().transform;
        float x = enemy.position.x;
        Engine.Frame();
        Assert.True(enemy.position.x < x);
        Assert.Contains("A2", WorldTexts());
        Assert.Contains("3", WorldTexts());
        Assert.Equal(3.5f, Game.gameSpeed);

        // At 6.2 seconds in total the zero line is back at the player's start x and level B1 is
        // shown; the speed drops from 3.5 to 3.25, so a new level can be slower.
        Engine.Run(3.6f);
        Assert.Equal(C.playerController.GetStartPosition().x, C.zeroLineController.transform.position.x);
        Assert.Contains("B1", WorldTexts());
        Assert.Equal(3.25f, Game.gameSpeed);
    }

    [Fact]
    public void Steer_HoldMovesTowardMaxAndReleaseFadesBack()
    {
        FarLanes();
        Tap("Play");
        PlayerController p = C.playerController;
        Hold("Amplitude");
        // One second of holding is enough to reach 100%, which maps to an amplitude of 2.5; the y
        // position is compared with the sine formula to 4 decimals.
        Engine.Run(1f);
        Assert.Equal("100%", Text("Ingame", "AmplitudePercent"));
        Assert.Equal(2.5f, p.amplitude);
        Assert.Equal(p.amplitude * Mathf.Sin(p.phase * (p.offset + p.dx)), p.transform.position.y, 4);

        Release("Amplitude");
        Hold("Phase");
        // After 1.5 seconds the released amplitude has faded to 0%, which maps to 0.5, and phase
        // at 100% puts the player 1 unit right of its start.
        Engine.Run(1.5f);
        Assert.Equal("0%", Text("Ingame", "AmplitudePercent"));
        Assert.Equal("100%", Text("Ingame", "PhasePercent"));
        Assert.Equal(0.5f, p.amplitude);
        Assert.Equal(p.GetStartPosition().x + 1f, p.transform.position.x);
    }

    [Fact]
    public void Collect_PickupAddsScoreAndStar_CheckpointAddsStars()
    {
        FarLanes();
        Tap("Play");
        // One pickup gives 10 points and one star, 200 to 201, saved at once; a preset line on the
        // player then adds 5 stars, 201 to 206.
        CollectPickup();
        Assert.Equal(10, C.scoreController.currentScore);
        Assert.Equal("201", Text("Top", "Stars"));
        Assert.Contains("game.pickupCollected=201", Saved());

        C.objectPool.GivePresetLine().transform.position = C.playerController.transform.position;
        Engine.Frame();
        Assert.Equal("206", Text("Top", "Stars"));
    }

    [Fact]
    public void Avoid_EnemyPassingZeroLineScores_BodilessOneGivesFriction()
    {
        C.difficultyLevel.difficultyLevels = OneLevel(0f, 0f, 1);
        Tap("Play");
        Engine.Run(3.5f);
        // An enemy placed at x -3 and y 5 passes the zero line within one second and scores 5.
        PlaceEnemy(C.objectPool.GiveEnemy_1(), -3f, 5f);
        Engine.Run(1f);
        Assert.Equal(5, C.scoreController.currentScore);

        Vector3 at = C.playerController.transform.position;
        // Enemy_4 overlapping the player only starts the friction effect; it stays active and the
        // run goes on.
        GameObject ghost = PlaceEnemy(C.objectPool.GiveEnemy_4(), at.x, at.y);
        Engine.Frame();
        Assert.True(C.playerController.frictionEffect.isPlaying);
        Assert.True(ghost.activeSelf);
        Assert.True(Game.IsInGame());
    }

    [Fact]
    public void Crash_EndsRunShowsResultsAndReportsScore()
    {
        FarLanes();
        Tap("Play");
        CollectPickup();
        Crash();
        Assert.True(Shown("Results"));
        Assert.False(Shown("Ingame"));
        Assert.Equal("10", Text("Results", "FinalScore"));
        Assert.Equal("10", Text("Top", "Best"));
        Assert.Contains("game.bestScore=10", Saved());

        // Pressing amplitude after the crash must not count: 1.9 seconds later it is still at 0%,
        // the speed is 0 and no scale numbers are added.
        C.controlController.OnAmplitudeDown();
        int scaleNumbers = WorldTexts().Length;
        Engine.Run(1.9f);
        Assert.Equal(0f, C.controlController.amplitude.inPercent);
        Assert.Equal(0f, Game.gameSpeed);
        Assert.True(WorldTexts().Length <= scaleNumbers);
        Assert.Same(C.screenShotController.renderCamera.targetTexture, RenderTexture.active);
        Assert.DoesNotContain("reported", log.ToString());

        // The score report comes between 1.9 and 2.1 seconds after the crash, which is why the
        // check before it finds none.
        Engine.Run(0.2f);
        Assert.Contains("Play Games: score 10 reported to CgkI-leaderboard-best", log.ToString());
    }

    [Fact]
    public void Rage_SpendsStarsAndDestroysEnemiesUntilItEnds()
    {
        FarLanes();
        Tap("Play");
        // Rage costs 10 stars, 200 to 190; an enemy placed on the player is then deactivated
        // instead of ending the run, and the score is 20 after that frame.
        Tap("Rage");
        Assert.Equal("190", Text("Top", "Stars"));

        Vector3 at = C.playerController.transform.position;
        GameObject enemy = PlaceEnemy(C.objectPool.GiveEnemy_2(), at.x, at.y);
        Engine.Frame();
        Assert.False(enemy.activeSelf);
        Assert.True(Game.IsInGame());
        Assert.Equal(20, C.scoreController.currentScore);

        // After 2.1 more seconds rage is over and the button is usable again; the next rage costs
        // 15, 5 more than the first.
        Engine.Run(2.1f);
        Assert.False(C.playerController.rageEffect.isPlaying);
        Assert.True(C.scoreController.rageButton.interactable);
        CollectPickup();
        Assert.Equal("15", Text("Ingame", "RagePrice"));
        Crash();
    }

    [Fact]
    public void RestartFromResults_OrBackToLobby()
    {
        FarLanes();
        Tap("Play");
        CollectPickup();
        Crash();
        // Restart starts a new run at score 0, while Lobby leaves the game unstarted until Play is
        // tapped.
        Tap("Restart");
        Assert.True(Shown("Ingame"));
        Assert.True(Game.IsInGame());
        Assert.Equal("0", Text("Ingame", "Score"));

        Crash();
        Tap("Lobby");
        Assert.True(Shown("Lobby"));
        Assert.False(Game.IsGameStarted());
        Tap("Play");
        Assert.True(Game.IsInGame());
    }

    [Fact]
    public void Characters_CraftChargesOpensAndSelects()
    {
        Tap("Characters");
        Assert.Equal("50", Text("Characters", "CraftCost"));
        // Crafting takes 1.1 seconds to finish: 50 stars are spent, 200 to 150, the next craft
        // costs 100, a second character button appears and the content grows to 250 wide.
        Tap("Craft");
        Engine.Run(1.1f);
        Assert.Equal("150", Text("Top", "Stars"));
        Assert.Equal("100", Text("Characters", "CraftCost"));
        Assert.Equal(2, Object.FindObjectsOfType<Button>().Count(b => b.gameObject.name == "Character"));
        Assert.Equal(250f, C.playersSetController.craftUISettings.content.GetComponent<RectTransform>().sizeDelta.x);
        Assert.Contains("game.lastOpenedCharacterID=1", Saved());
        SpriteRenderer head = C.playerController.head.GetComponent<SpriteRenderer>();
        // The newly opened character is put on the player's head at once, without a tap to select
        // it.
        Assert.Same(C.playersSetController.playersSet[1].sprite, head.sprite);

        // Tapping Character with index 1 selects set entry 0 and saves selectedCharacterID=0.
        Tap("Character", 1);
        Assert.Same(C.playersSetController.playersSet[0].sprite, head.sprite);
        Assert.Contains("game.selectedCharacterID=0", Saved());
        Tap("Back");
        Assert.True(Shown("Lobby"));
    }

    [Fact]
    public void ResetAll_ForgetsProgress()
    {
        Tap("Characters");
        Tap("Craft");
        Engine.Run(1.1f);
        Tap("Back");
        // After a craft, ResetAll restores 200 stars, turns the tutorial back on and removes every
        // saved key that starts with "game.".
        Tap("ResetAll");
        Engine.Frame();
        Assert.Equal("200", Text("Top", "Stars"));
        Assert.True(C.tutorialController.IsActive());
        Assert.DoesNotContain("game.", Saved());
    }

    [Theory]
    [InlineData("ru-RU", "Оседлай волну", "ru")]
    [InlineData("de-DE", "Ride the wave", "en")]
    public void Language_FollowsTheDeviceOrEnglish(string culture, string title, string code)
    {
        CultureInfo host = CultureInfo.CurrentUICulture;
        try
        {
            // ru-RU gets the Russian title and _ru assets, while de-DE has none of its own and
            // falls back to the English ones; the finally block restores the host culture for the
            // other tests.
            CultureInfo.CurrentUICulture = new CultureInfo(culture);
            Reload();
            Assert.Equal(title, Text("Lobby", "Title"));
            Sprite logo = Object.FindObjectsOfType<Image>().Single(i => i.gameObject.name == "Logo").sprite;
            Assert.Equal("logo_" + code + ".png", logo.texture.name);
            Assert.Equal(32f, logo.pivot.x);
            Button play = Object.FindObjectsOfType<Button>().Single(b => b.gameObject.name == "Play");
            Assert.Equal("button_play_" + code + ".png", play.GetComponent<Image>().sprite.texture.name);
            Assert.Equal(32f, play.GetComponent<Image>().sprite.pivot.x);
            Assert.Equal("button_play_pressed_" + code + ".png", play.spriteState.pressedSprite.texture.name);
        }
        finally
        {
            CultureInfo.CurrentUICulture = host;
        }
    }

    [Fact]
    public void Share_SendsMessageAndScreenshot()
    {
        FarLanes();
        Tap("Play");
        CollectPickup();
        Crash();
        // Half a second after the crash the screenshot exists, and Share writes it as a JPEG,
        // checked by the FF D8 start-of-image marker.
        Engine.Run(0.5f);
        Tap("Share");

        string jpg = Path.Combine(Application.persistentDataPath, "screenshot.jpg");
        Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(jpg).Take(2));
        string hash = C.socialManager.twitterHashTag;
        // The logged Android intent carries the subject, the score 10 with the hashtag and store
        // link, and the screenshot's file path.
        Assert.Contains("startActivity: Intent { action=android.intent.action.SEND, type=image/*, android.intent.extra.SUBJECT=My score in the wave game, "
            + "android.intent.extra.TEXT=I scored 10 riding the wave! " + hash + " https://play.google.com/store/apps/details?id=com.example.wavegame, "
            + "android.intent.extra.STREAM=file://" + jpg + " }", log.ToString());
    }

    [Fact]
    public void LeaderboardRateAndPages()
    {
        // Leaderboard, Rate and both page buttons only log; each check matches the leaderboard id
        // or the URL that was opened.
        Tap("Leaderboard");
        Tap("Rate");
        Tap("Facebook");
        Tap("VkPage");
        Assert.Contains("leaderboard CgkI-leaderboard-best", log.ToString());
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.wavegame", log.ToString());
        Assert.Contains("OpenURL: " + C.socialManager.facebookPage, log.ToString());
        Assert.Contains("OpenURL: " + C.socialManager.vkontaktePage, log.ToString());
    }

    [Fact]
    public void Vk_LoginJoinInviteAndLogout()
    {
        try
        {
            Reload();
            // Login shows the first account's name, hides the VkLogin button and logs the
            // analytics event exactly once.
            Tap("VkLogin");
            Assert.Equal("Anna Volkova", Text("Lobby", "VkName"));
            Assert.Equal("VkLogin is hidden", Commands.Run("tap VkLogin"));
            Assert.Single(log.ToString().Split('\n'), l => l.Contains("GameAnalytics: OnVkontakteLogin"));

            // JoinThisGame opens its club without a dialog, while JoinVkGames asks first and opens
            // its club only after Yes.
            Tap("JoinThisGame");
            Assert.Contains("OpenURL: https://vk.com/club70002", log.ToString());
            Assert.False(Shown("Dialog"));
            Tap("JoinVkGames");
            Assert.Equal("Join our games community on VK?", Text("Dialog", "Message"));
            Tap("Yes");
            Assert.False(Shown("Dialog"));
            Assert.Contains("OpenURL: https://vk.com/club70001", log.ToString());

            Tap("InviteFriends");
            // The avatars load within 0.1 seconds; the third one is friend 5004's, and Invite 2
            // reaches 5003, the second friend in the same order, then stops being interactable.
            Engine.Run(0.1f);
            Image[] avatars = Object.FindObjectsOfType<Image>().Where(i => i.gameObject.name == "Avatar").ToArray();
            Assert.Equal("https://vk.example/avatars/5004.jpg", avatars[2].sprite.texture.name);
            Tap("Invite", 2);
            Assert.Contains("VK: invite request sent to 5003", log.ToString());
            Assert.Equal("Invite is not interactable", Commands.Run("tap Invite 2"));

            Tap("Back");
            Tap("VkLogout");
            // Logout must remove every friend row under Content, inactive ones included.
            Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(true), t => t.gameObject.name == "Friend" && t.parent.gameObject.name == "Content");
            Tap("VkLogin");
            // Logging out and in again directly on the API, then reopening the list, must give
            // exactly the three friends once each, so repeated login events must not add rows
            // twice.
            VkApi.VkApiInstance.Logout();
            VkApi.VkApiInstance.Login();
            Tap("InviteFriends");
            Engine.Run(0.1f);
            Assert.Equal(new[] { "5002", "5003", "5004" }.Select(id => "https://vk.example/avatars/" + id + ".jpg"),
                Object.FindObjectsOfType<Image>().Where(i => i.gameObject.name == "Avatar").Select(i => i.sprite.texture.name));
        }
        finally
        {
            VkApi.VkApiInstance.Logout();
        }
    }

    [Fact]
    public void RewardedVideo_GrantsStarsAndShowsInterstitial()
    {
        FarLanes();
        Tap("Play");
        Engine.Run(1.1f);
        Crash();
        // The rewarded video adds 25 stars, 200 to 225, hides its button and then shows an
        // interstitial.
        Tap("Video");
        Assert.Equal("225", Text("Top", "Stars"));
        Assert.Equal("Video is hidden", Commands.Run("tap Video"));
        Assert.Contains("Google Mobile Ads: interstitial", log.ToString());
    }

    [Fact]
    public void Interstitial_ShownOnEveryThirdCrash()
    {
        FarLanes();
        Tap("Play");
        // Three crashes with restarts must log exactly one shown interstitial.
        for (int i = 0; i < 3; i++)
        {
            Crash();
            Tap("Restart");
        }
        Assert.Single(Regex.Matches(log.ToString(), "interstitial '.*' shown"));
    }

    [Fact]
    public void Analytics_ButtonsRunLengthAndDifficulty()
    {
        FarLanes();
        Tap("Play");
        // The logged run length matches the 2.1 seconds played, and difficulty ID_3 is reported
        // with the value 1.
        Engine.Run(2.1f);
        Crash();
        Assert.Contains("GameAnalytics: GuiClick.Play", log.ToString());
        Assert.Contains("GameAnalytics: GameCycle = 2.1", log.ToString());
        Assert.Contains("GameAnalytics: Difficulty:ID_3 = 1", log.ToString());
    }

    [Fact]
    public void Screen_FrameRateCameraRectAndFpsLabel()
    {
        // One frame runs at 1024x768, and the size then changes without another frame, so the
        // checks must hold the values of that frame: about 1024/1334 = 0.7676, divided by 768/750
        // = 1.024, gives 0.7496, plus 0.001 makes 0.7506.
        Screen.width = 1024;
        Screen.height = 768;
        Engine.Frame();
        Screen.width = 1280;
        Screen.height = 720;
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(1024f / 1334f / (768f / 750f) + 0.001f, GameObject.FindWithTag("MainCamera").GetComponent<Camera>().rect.height, 3);
        Assert.Contains(GUI.labels, l => l.EndsWith("fps)"));
    }

    [Fact]
    public void CombineTextures_BlendsByOverlayAlpha()
    {
        Texture2D a = new Texture2D(2, 1, TextureFormat.ARGB32, false);
        a.SetPixels(new[] { new Color(1f, 0f, 0f), new Color(1f, 0f, 0f) });
        Texture2D b = new Texture2D(2, 1, TextureFormat.ARGB32, false);
        b.SetPixels(new[] { new Color(0f, 0f, 1f, 0f), new Color(0f, 0f, 1f, 0.5f) });
        // Pixel 0 has overlay alpha 0 and stays red; pixel 1, at alpha 0.5, gives 1·0.5 red and
        // 1·0.5 blue, with alpha 1·0.5 + 0.5·0.5 = 0.75, which matches lerping each channel by the
        // overlay's alpha.
        Color[] c = Common.CombineTextures(a, b).GetPixels();
        Assert.Equal(new Color(1f, 0f, 0f), c[0]);
        Assert.Equal(new Color(0.5f, 0f, 0.5f, 0.75f), c[1]);
    }
}

public class TutorialJobTest : GameTest
{
    public TutorialJobTest() : base(tutorial: true)
    {
    }

    [Fact]
    public void Tutorial_ThreeStages_CrashInStageThreeResumesThere_FinishTurnsItOff()
    {
        // Stage 1 passes after one second of holding amplitude and three seconds of play, and
        // stage 2 does the same with phase; stage 3 asks the player to avoid enemies.
        Tap("Tutorial");
        Engine.Frame();
        FarLanes();
        Assert.Equal("1/3", Text("Tutorial", "Stage"));
        Hold("Amplitude");
        Engine.Run(1f);
        Release("Amplitude");
        Engine.Run(3f);
        Assert.Equal("2/3", Text("Tutorial", "Stage"));
        Hold("Phase");
        Engine.Run(1f);
        Release("Phase");
        Engine.Run(3f);
        Assert.Equal("Avoid 2 more enemies", Text("Tutorial", "Instructions"));
        Assert.Contains("GameAnalytics: OnTutorialStep_8 = 5", log.ToString());

        // A crash in stage 3 shows no results; 2.1 seconds and one frame later the run resumes in
        // stage 3.
        Crash();
        Assert.False(Shown("Results"));
        Engine.Run(2.1f);
        Engine.Frame();
        FarLanes();
        C.objectPool.ReturnGroup("Enemy");
        Assert.True(Game.IsInGame());
        Assert.Equal("3/3", Text("Tutorial", "Stage"));
        Assert.Equal("Dodge the enemies", Text("Tutorial", "Hint"));

        // Eight more seconds finish the tutorial, which saves tutorial.disable as 1 and shows the
        // rage button.
        Engine.Run(8f);
        Assert.False(C.tutorialController.IsActive());
        Assert.Equal(1, PlayerPrefs.GetInt("tutorial.disable"));
        Assert.True(C.scoreController.rageButton.gameObject.activeSelf);
    }
}
