// The game's scene, built in code as the Unity scene holds it: one object for each component, with the
// references and button wiring that the inspector sets. Values are chosen so that a run, a crash and
// the tutorial play out in seconds of game time. Art is blank placeholders.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>Stands for an event trigger's pointer down and up, as a held button sends them.</summary>
public class PointerEvents : Component
{
    /// <summary>
    /// Commands.Run invokes onDown for a hold and onUp for a release. HoldButton fills both, so a
    /// held button reports to analytics and starts its action on onDown, and ends it on onUp.
    /// </summary>
    public UnityEvent onDown = new UnityEvent();
    public UnityEvent onUp = new UnityEvent();
}

/// <summary>
/// Register hands Build to the engine under Name. Build then makes every object of the scene and
/// wires the references between them, in an order where each part exists before another part refers
/// to it.
/// </summary>
public static class Scene
{
    public const string Name = "main_scene_diff_textures";

    /// <summary>
    /// Set in Build before the first button is made. The click listeners read this field when they
    /// run, so after a rebuild every button reports to the newest analytics controller.
    /// </summary>
    private static GameAnalyticsController analytics;

    public static void Register()
    {
        // Build is passed as a delegate and is not run here; Main registers the scene before it
        // loads it by the same name.
        Engine.RegisterScene(Name, Build);
    }

    public static void Build()
    {
        // Stands for the project's prefab assets: never active, only instantiated.
        GameObject prefabs = Make("Prefabs");
        // Everything made under this object stays inactive in the hierarchy, so Show lists none of
        // the prefabs; the copies the pool makes with Instantiate are the ones that take part.
        prefabs.SetActive(false);

        GameController game = Make("GameController", tag: "GameController").AddComponent<GameController>();
        game.startGameSpeed = 3f;
        game.fadeSpeedWhenDie = -3f;
        analytics = Make("GameAnalytics").AddComponent<GameAnalyticsController>();
        Make("TargetFrameRate").AddComponent<TargetFrameRate>();
        Make("FPSDisplay").AddComponent<FPSDisplay>();
        GameObject mainCamera = Make("Main Camera", tag: "MainCamera");
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<CameraAspectRatio>();

        // Player
        GameObject playerObj = Make("Player", tag: "Player", x: -4f);
        playerObj.AddComponent<Collider2D>().size = new Vector2(0.5f, 0.5f);
        PlayerController player = playerObj.AddComponent<PlayerController>();
        player.gameController = game;
        player.offsetSpeed = 1f;
        player.rageTime = 2f;
        player.head = Make("Head", playerObj);
        // SmallObject is made at the root, not under the player, yet its sprite renderer is the
        // second entry of playersSet.playerHeads.
        player.smallObject = Make("SmallObject");
        Make("PickupEffect", player.smallObject).AddComponent<Animator>();
        player.frictionEffect = Make("FrictionEffect").AddComponent<ParticleSystem>();
        player.deathEffect = Make("DeathEffect").AddComponent<ParticleSystem>();
        player.craftCharacterEffect = Make("CraftCharacterEffect").AddComponent<ParticleSystem>();
        player.rageEffect = Make("RageEffect").AddComponent<ParticleSystem>();
        player.enemyDestroy = Make("EnemyDestroy").AddComponent<ParticleSystem>();

        // Pool and its prefabs
        ObjectsPool pool = Make("ObjectsPool").AddComponent<ObjectsPool>();
        // Enemy_1 to Enemy_3 have bodies, so one that passes the zero line unhit scores a killer.
        // Enemy_4 is bodiless, so the player passes through it with friction instead.
        pool.enemy_1 = Enemy("Enemy_1", prefabs, true);
        pool.enemy_2 = Enemy("Enemy_2", prefabs, true);
        pool.enemy_3 = Enemy("Enemy_3", prefabs, true);
        pool.enemy_4 = Enemy("Enemy_4", prefabs, false);
        // The pool's tags let ReturnGroup clear one kind at once: "Pickup" and "PresetLine" here,
        // and "Enemy" from Enemy. The scale number stays untagged and has no collider.
        pool.pickup = Pooled("Pickup", prefabs, "Pickup", new Vector2(0.5f, 0.5f));
        // A thin 0.2 by 20 collider, far taller than the span of the lanes, which runs from -3 to
        // 3.
        pool.presetLine = Pooled("PresetLine", prefabs, "PresetLine", new Vector2(0.2f, 20f));
        pool.presetLine.AddComponent<TextMesh>();
        pool.presetLine.AddComponent<PresetLineController>();
        pool.scaleNumber = Pooled("ScaleNumber", prefabs, "Untagged", null);
        pool.scaleNumber.AddComponent<TextMesh>();
        pool.scaleNumber.AddComponent<ScaleNumberController>();

        GeneratorController generator = Make("Generator", x: 6f).AddComponent<GeneratorController>();
        generator.gameController = game;
        // Five lanes 1.5 apart, from -3 to 3.
        generator.points = new[] { -3f, -1.5f, 0f, 1.5f, 3f };
        // x = 6 matches the generator and lies right of the zero line at -4. An enemy placed at
        // this x is therefore armed by EnemyController.IsGenerated, since 6 >= -4.
        generator.whereGenerate = new Vector2(6f, -3f);
        generator.startScaleNumbersCount = 0;
        ZeroLineController zeroLine = Make("ZeroLine", x: -4f).AddComponent<ZeroLineController>();
        zeroLine.gameController = game;
        generator.lineController = zeroLine;

        DifficultyController difficulty = Make("Difficulty").AddComponent<DifficultyController>();
        difficulty.gameController = game;
        difficulty.switchTime = 2f;
        difficulty.gameSpeedFactor = 0.25f;
        // Level takes its arguments in this order: pickup factor, the four enemy factors, spawn
        // time, enemies per spawn, game speed. For example, the third level has spawn time 0.4,
        // two enemies per spawn and game speed 4.
        difficulty.difficultyLevels = new[]
        {
            Level(0.5f, 0.5f, 0.3f, 0.3f, 0.3f, 0.5f, 1, 3f),
            Level(0.5f, 0.5f, 0.3f, 0.3f, 0.5f, 0.5f, 2, 3.5f),
            Level(0.4f, 0.6f, 0.4f, 0.3f, 0.5f, 0.4f, 2, 4f)
        };
        // In the tutorial level only Enemy_1 has a non-zero spawn factor and pickups have none; it
        // has one enemy per spawn and a spawn time of 1.
        difficulty.tutorial = Level(0f, 1f, 0f, 0f, 0f, 1f, 1, 3f);

        ControlController control = Make("ControlController").AddComponent<ControlController>();
        control.gameController = game;
        // Wave takes default, maximum and touch values: amplitude rests at 0.5, with maximum 2.5
        // and touch value 4. Every wave shares the same return time and fade delay, which Wave
        // sets.
        control.amplitude = Wave(0.5f, 2.5f, 4f);
        control.dx = Wave(0f, 1f, 2f);
        control.phase = Wave(1f, 3f, 4f);

        PlayersSetController playersSet = Make("PlayersSet").AddComponent<PlayersSetController>();
        ScoreController score = Make("Score").AddComponent<ScoreController>();
        TutorialController tutorial = Make("TutorialController").AddComponent<TutorialController>();
        SocialManager social = Make("SocialManager").AddComponent<SocialManager>();
        GameObject soundObj = Make("SoundManager");
        SoundManager sound = soundObj.AddComponent<SoundManager>();
        // Each call adds that many AudioSource components to the SoundManager object, so
        // characterDeath gets two separate sources and pickupStar three.
        sound.characterDeath = Sounds(soundObj, 2);
        sound.characterCrash = Sounds(soundObj, 1);
        sound.pickupStar = Sounds(soundObj, 3);
        sound.checkpointComplete = Sounds(soundObj, 1);
        sound.characterFriction = Sounds(soundObj, 1);
        sound.rageStart = Sounds(soundObj, 1);
        sound.rageStop = Sounds(soundObj, 1);
        sound.click = Sounds(soundObj, 1);
        GameObject musicObj = Make("BackgroundMusic");
        BackgroundMusicController music = musicObj.AddComponent<BackgroundMusicController>();
        // The music source sits on the music object itself, which BackgroundMusicController keeps
        // across reloads, so the source goes with it.
        music.music = musicObj.AddComponent<AudioSource>();
        music.music.loop = true;
        ScreenShotController screenShot = Make("ScreenShot").AddComponent<ScreenShotController>();
        // The share image uses a camera of its own, 64 by 64, apart from Main Camera.
        screenShot.renderCamera = Make("ScreenShotCamera").AddComponent<Camera>();
        screenShot.width = 64;
        screenShot.height = 64;
        screenShot.shotDelay = 0.2f;
        LocalizationController localization = Make("Localization").AddComponent<LocalizationController>();
        UnityAdsContorller unityAds = Make("UnityAds").AddComponent<UnityAdsContorller>();
        unityAds.gameController = game;
        unityAds.updateTime = 1f;
        unityAds.androidSettings = new VideoAds { unityAdsID = "1000001", rewardZoneID = "rewardedVideo", otherZoneID = "video" };
        GoogleMobileAdsController googleAds = Make("GoogleMobileAds").AddComponent<GoogleMobileAdsController>();
        googleAds.android = new GoogleMobileAdsSettings { interstitialPubID = "ca-app-pub-0000000000000000/0000000001" };
        googleAds.showEachNTime = 3;
        GameObject vkObj = Make("VkApi");
        // The API controller and the friends list share one object, VkApi.
        VkApiController vk = vkObj.AddComponent<VkApiController>();
        VkInviteFriendsContoller inviteFriends = vkObj.AddComponent<VkInviteFriendsContoller>();

        // This is the shared registry. EnemyController and ScrollingObjectController, for example,
        // reach the pool, zero line, tutorial, score and player through
        // GameController.Get().controllers, so each entry must be set here.
        game.controllers = new GameController.Controllers
        {
            playerController = player,
            objectPool = pool,
            generatorController = generator,
            controlController = control,
            scoreController = score,
            difficultyLevel = difficulty,
            socialManager = social,
            soundManager = sound,
            tutorialController = tutorial,
            zeroLineController = zeroLine,
            screenShotController = screenShot,
            playersSetController = playersSet,
            unityAdsController = unityAds,
            gameAnalyticsController = analytics,
            googleMobileAdsController = googleAds
        };

        // UI: a header, the five screens, the dialog and the tutorial
        GameObject top = Make("Top");
        // Top is not one of the five groups hidden below, so the best score and the stars stay on
        // screen with every screen.
        score.bestScore = Label("Best", top);
        Text stars = Label("Stars", top);

        GameObject lobbyObj = Make("Lobby");
        UIGroupController lobby = lobbyObj.AddComponent<UIGroupController>();
        Text title = Label("Title", lobbyObj);
        Image logo = Make("Logo", lobbyObj).AddComponent<Image>();
        logo.sprite = Blank();
        Image canBuy = Make("CanBuy", lobbyObj).AddComponent<Image>();
        canBuy.sprite = Blank();
        Button play = MakeButton("Play", lobbyObj, game.OnPlaySelect);
        // Each state gets a blank sprite; the localization entry for Play below names these states
        // by key.
        play.spriteState = new SpriteState { highlightedSprite = Blank(), pressedSprite = Blank(), disabledSprite = Blank() };
        MakeButton("Characters", lobbyObj, game.OnCharacterSelect);
        MakeButton("Tutorial", lobbyObj, game.OnTutorialSelect);
        MakeButton("ResetAll", lobbyObj, game.ResetAll);
        MakeButton("Leaderboard", lobbyObj, social.ShowLeaderboardUI);
        MakeButton("Rate", lobbyObj, social.RateThisApp);
        MakeButton("Facebook", lobbyObj, social.OpenFacebookPage);
        MakeButton("VkPage", lobbyObj, social.OpenVkontaktePage);
        MakeButton("JoinVkGames", lobbyObj, vk.OnVkGamesJoin);
        MakeButton("JoinThisGame", lobbyObj, vk.OnVkThisGameGroupJoin);
        // These objects are kept for the two login sets that are given to vk further down.
        GameObject vkLogin = MakeButton("VkLogin", lobbyObj, vk.LoginButton).gameObject;
        GameObject vkLogout = MakeButton("VkLogout", lobbyObj, vk.LogOutButton).gameObject;
        GameObject invite = MakeButton("InviteFriends", lobbyObj, game.OnVkInviteFriendSelect).gameObject;
        vk.userNameAndSurname = Label("VkName", lobbyObj);
        vk.avatar = Make("VkAvatar", lobbyObj).AddComponent<Image>();

        GameObject ingameObj = Make("Ingame");
        UIGroupController ingame = ingameObj.AddComponent<UIGroupController>();
        Text scoreText = Label("Score", ingameObj);
        control.amplitudeUIText = Label("AmplitudePercent", ingameObj);
        control.phaseUIText = Label("PhasePercent", ingameObj);
        // Hold buttons get no click action, so a tap on them only reports to analytics, while hold
        // and release run the control's down and up methods.
        HoldButton("Amplitude", ingameObj, control.OnAmplitudeDown, control.OnAmplitudeUp);
        HoldButton("Phase", ingameObj, control.PhaseDown, control.PhaseUp);
        score.rageButton = MakeButton("Rage", ingameObj, score.OnRageButton);
        // The price is a child of the rage button, so it goes whenever the button's object is
        // hidden, as hideDuringTutorial lists it.
        score.ragePriceText = Label("RagePrice", score.rageButton.gameObject);

        GameObject resultsObj = Make("Results");
        UIGroupController results = resultsObj.AddComponent<UIGroupController>();
        Label("GameOver", resultsObj);
        score.scoreOnGameCompleteUIText = Label("FinalScore", resultsObj);
        MakeButton("Restart", resultsObj, game.SortRestartGame);
        MakeButton("Lobby", resultsObj, game.BackToLobby);
        MakeButton("Share", resultsObj, social.ShareImage);
        // Kept so the ads controller gets it as its only rewarded-video button.
        Button video = MakeButton("Video", resultsObj, unityAds.ShowRewardedVideo);

        GameObject charactersObj = Make("Characters");
        UIGroupController characters = charactersObj.AddComponent<UIGroupController>();
        GameObject craftContent = Make("Content", charactersObj);
        craftContent.AddComponent<RectTransform>();
        // The craft list's element prefab, with an Image and a Button, kept inactive under
        // Prefabs.
        GameObject characterIcon = Make("Character", prefabs);
        characterIcon.AddComponent<Image>();
        characterIcon.AddComponent<Button>();
        playersSet.gameController = game;
        playersSet.craftUISettings = new CraftUISettings
        {
            content = craftContent,
            elementPrefrab = characterIcon,
            leftPadding = 20f,
            rightPadding = 20f,
            size = 100f,
            space = 10f,
            delay = 1f,
            craftButton = MakeButton("Craft", charactersObj, playersSet.OnCraftStarted),
            cost = Label("CraftCost", charactersObj)
        };
        // Back returns to the lobby itself, without GameController, through the locals captured
        // here.
        MakeButton("Back", charactersObj, () => { characters.Hide(); lobby.Show(); });
        // Head is a child of the player, while smallObject is at the root.
        playersSet.playerHeads = new[] { player.head.AddComponent<SpriteRenderer>(), player.smallObject.AddComponent<SpriteRenderer>() };
        // Four characters costing 0, 50, 100 and 400, each with a fresh blank sprite.
        playersSet.playersSet = new[] { 0, 50, 100, 400 }.Select(cost => new PlayerSetItem { sprite = Blank(), cost = cost }).ToArray();

        GameObject friendsObj = Make("Friends");
        UIGroupController friends = friendsObj.AddComponent<UIGroupController>();
        inviteFriends.content = Make("Content", friendsObj);
        // The row prefab's children must be named Name, Avatar and Invite, the names
        // VkInviteFriendsContoller finds on each instance.
        inviteFriends.friendPrefab = Make("Friend", prefabs);
        Label("Name", inviteFriends.friendPrefab);
        Make("Avatar", inviteFriends.friendPrefab).AddComponent<Image>();
        // No action here: the friends list adds each row's invite listener when it builds the row.
        MakeButton("Invite", inviteFriends.friendPrefab, null);
        MakeButton("Back", friendsObj, () => { friends.Hide(); lobby.Show(); });

        GameObject dialogObj = Make("Dialog");
        ConfirmationDialogController dialog = dialogObj.AddComponent<ConfirmationDialogController>();
        dialog.text = Label("Message", dialogObj);
        MakeButton("Yes", dialogObj, dialog.OnYes);
        MakeButton("No", dialogObj, dialog.OnNo);
        // Hidden until ConfirmationDialogController.Show activates it; Yes and No hide it again.
        dialogObj.SetActive(false);

        GameObject tutorialObj = Make("Tutorial");
        tutorial.gameController = game;
        // The tutorial's root is a Canvas on Tutorial, which is not among the groups hidden below.
        tutorial.tutorialRoot = tutorialObj.AddComponent<Canvas>();
        tutorial.stage = Label("Stage", tutorialObj);
        // Steps Step1 to Step8, each a Canvas with its own Hint label.
        tutorial.tutorialsSteps = Enumerable.Range(1, 8).Select(i => Make("Step" + i, tutorialObj).AddComponent<Canvas>()).ToArray();
        Text[] hints = tutorial.tutorialsSteps.Select(step => Label("Hint", step.gameObject)).ToArray();
        // Index 6 is Step7, so the Instructions label is active only while that step's object is.
        tutorial.instructions = Label("Instructions", tutorial.tutorialsSteps[6].gameObject);
        tutorial.settings = new TutorialController.Settings { enemyToAvoid = 2, pressTimeDelay = 0.5f, releaseTimeDelay = 0.5f, stageSwitchTime = 1f };
        tutorial.hideDuringTutorial = new[] { score.rageButton.gameObject };

        game.uiElements = new GameController.UIElements
        {
            lobby = lobby,
            gameComplete = results,
            ingame = ingame,
            characterCraft = characters,
            vkInviteFriends = friends
        };
        // GameController shows the lobby, or the run, on its first Update.
        foreach (UIGroupController group in new[] { lobby, results, ingame, characters, friends })
        {
            // Hides all five screens; Top, the dialog and the tutorial are left as they are.
            group.Hide();
        }

        score.gameController = game;
        // Points for a pickup, for an enemy killed in rage and for a killer enemy.
        score.scorePer = new ScoreController.ScorePer { pickup = 10, killEnemyWhenInRage = 20, killerEnemy = 5 };
        score.scoreUIText = new[] { scoreText };
        // No world score meshes, so the score shows only in UI texts.
        score.scoreTextMesh = new TextMesh[0];
        score.pickupUIText = new[] { stars };
        score.canBuyNewCharacterIcon = new[] { canBuy };
        score.rageStartCost = 10;
        score.eachAdditionalRageCost = 5;

        social.gameController = game;
        social.screenShotMessage = new ScreenShotMessage { subjLocalizationID = "share.subject", messageLocalizationID = "share.message" };
        social.android = new Market
        {
            bundleID = "com.example.wavegame",
            scoreBoardID = "CgkI-leaderboard-best",
            marketUrl = "https://play.google.com/store/apps/details?id={bundle_id}"
        };
        screenShot.enableOnStart = new GameObject[0];
        unityAds.uielements = new UnityAdsContorller.UIElements { showRewardedVideo = new[] { video } };

        vk.gameController = game;
        vk.vkGames = new CommunitySettings { groupId = "70001", url = "https://vk.com/club70001", inviteMessageLocalizationID = "vk.invite.games" };
        vk.thisGameComunity = new CommunitySettings { groupId = "70002", url = "https://vk.com/club70002", inviteMessageLocalizationID = "vk.invite.thisgame" };
        vk.vkNotLogin = new[] { vkLogin };
        vk.vkLoginSet = new[] { vkLogout, invite, vk.userNameAndSurname.gameObject, vk.avatar.gameObject };
        vk.confirmationDialog = dialog;

        // Title and instructions come first, then one key per hint numbered from 1: the hint of
        // Step1 (i = 0) gets tutorial.step1, and that of Step8 gets tutorial.step8.
        localization.uiTexts = new[] { Localized(title, "lobby.title"), Localized(tutorial.instructions, "tutorial.avoid") }
            .Concat(hints.Select((hint, i) => Localized(hint, "tutorial.step" + (i + 1)))).ToArray();
        localization.uiImages = new[] { new LocalizationUiImage { obj = logo, key = "lobby.logo" } };
        localization.uiButtons = new[]
        {
            new LocalizationUiButton { obj = play, key = "button.play", hightlightedSpriteKey = "button.play.highlighted", pressedSpriteKey = "button.play.pressed", disabledSpriteKey = "button.play.disabled" }
        };
    }

    /// <summary>
    /// Position is local, so x and y are relative to the parent when one is given; z is always 0.
    /// </summary>
    private static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", float x = 0f, float y = 0f)
    {
        GameObject go = new GameObject(name) { tag = tag };
        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
        }
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    private static Sprite Blank()
    {
        // A new 4 by 4 texture on each call, pivot in the centre and 100 pixels per unit, so every
        // sprite is a distinct object.
        return Sprite.Create(new Texture2D(4, 4, TextureFormat.ARGB32, false), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f), 100f);
    }

    private static Text Label(string name, GameObject parent)
    {
        return Make(name, parent).AddComponent<Text>();
    }

    /// <summary>A button also reports its name to analytics, before its own action.</summary>
    private static Button MakeButton(string name, GameObject parent, UnityAction onClick)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<Image>().sprite = Blank();
        Button button = go.AddComponent<Button>();
        button.onClick.AddListener(() => analytics.OnButtonClick(name));
        // A null action leaves only the analytics report, which the hold buttons and the friend
        // row's Invite use.
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    private static void HoldButton(string name, GameObject parent, UnityAction down, UnityAction up)
    {
        // Built with no click action, then given pointer events: a hold reports and runs down, and
        // a release runs only up.
        PointerEvents pointer = MakeButton(name, parent, null).gameObject.AddComponent<PointerEvents>();
        pointer.onDown.AddListener(() => analytics.OnButtonClick(name));
        pointer.onDown.AddListener(down);
        pointer.onUp.AddListener(up);
    }

    private static GameObject Pooled(string name, GameObject prefabs, string tag, Vector2? colliderSize)
    {
        // Placed off screen, where the pool leaves an instance that the generator does not place.
        GameObject go = Make(name, prefabs, tag, y: 100f);
        // Every pooled object scrolls left and goes back to the pool once it is past the left
        // edge.
        go.AddComponent<ScrollingObjectController>();
        if (colliderSize != null)
        {
            go.AddComponent<Collider2D>().size = colliderSize.Value;
        }
        return go;
    }

    private static GameObject Enemy(string name, GameObject prefabs, bool hasBody)
    {
        GameObject go = Pooled(name, prefabs, "Enemy", new Vector2(0.6f, 0.6f));
        // hasBody decides between scoring on the zero line and friction on contact.
        go.AddComponent<EnemyController>().hasBody = hasBody;
        // Two parts, each with its own AudioSource; IsGenerated calls EnemySound on every part
        // when the enemy is placed.
        for (int i = 0; i < 2; i++)
        {
            GameObject part = Make("Part", go);
            part.AddComponent<AudioSource>();
            part.AddComponent<EnemyPart>();
        }
        return go;
    }

    private static AudioSource[] Sounds(GameObject go, int count)
    {
        return Enumerable.Range(0, count).Select(i => go.AddComponent<AudioSource>()).ToArray();
    }

    private static DifficultyLevel Level(float pickups, float enemy1, float enemy2, float enemy3, float enemy4, float spawnTime, int enemyPerSpawn, float gameSpeed)
    {
        return new DifficultyLevel
        {
            pickupsSpawnFactor = pickups,
            enemy_1_SpawnFactor = enemy1,
            enemy_2_SpawnFactor = enemy2,
            enemy_3_SpawnFactor = enemy3,
            enemy_4_SpawnFactor = enemy4,
            spawnTime = spawnTime,
            enemyPerSpawn = enemyPerSpawn,
            gameSpeed = gameSpeed
        };
    }

    private static WaveSettings Wave(float defaultValue, float maxValue, float touchValue)
    {
        return new WaveSettings { defaultValue = defaultValue, maxValue = maxValue, touchValue = touchValue, timeToReturnInDefault = 1f, delayBeforeFade = 0.1f };
    }

    private static LocalizationUiText Localized(Text text, string key)
    {
        return new LocalizationUiText { obj = text, key = key };
    }
}
