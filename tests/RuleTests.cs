/*
 * Tests that drive the game through the GameTest base (Tap, Engine.Frame and Engine.Run, Reload,
 * Crash, Commands) and check wave easing, lane use, checkpoint naming, rage pricing, best score,
 * character index clamping, offset wrapping, community answers and localization fallbacks. Most
 * tests set fields on the controllers reached through C, advance simulated time, then read back
 * scene objects, UI texts or PlayerPrefs. The second class passes the tutorial flag to the base
 * constructor, so its run starts in tutorial mode.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using com.playGenesis.VkUnityPlugin;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// FindObjectsOfType without the include-inactive flag returns only active objects, so disabled
    /// pooled objects are not counted.
    /// </summary>
    private static GameObject[] Active(string tag) => Object.FindObjectsOfType<Transform>().Where(t => t.CompareTag(tag)).Select(t => t.gameObject).ToArray();

    [Theory]
    [InlineData(1f, 3f)]
    [InlineData(1f, -1f)]
    public void Wave_RisesClampsHoldsThenFadesBack(float defaultValue, float maxValue)
    {
        // The two cases cover a wave that rises (1 to 3) and one whose maximum lies below the
        // default (1 to -1).
        WaveSettings wave = new WaveSettings { defaultValue = defaultValue, maxValue = maxValue, touchValue = 4f, timeToReturnInDefault = 1f, delayBeforeFade = 0.5f };
        wave.Init();
        wave.delayBeforeFade = Time.time;
        Assert.Equal(defaultValue, wave.Current);
        wave.delayBeforeFade = 0.5f;
        Engine.Frame();
        wave.Touch();
        // The expected value assumes a 1/60 s frame; for the first case it is 1 + (3 - 1) / 2 * 4
        // / 60, about 1.067.
        Assert.Equal(defaultValue + (maxValue - defaultValue) / 2f * 4f / 60f, wave.Current, 4);
        // Forty more touches would overshoot, so Current must clamp at maxValue and inPercent must
        // read 100.
        for (int i = 0; i < 40; i++)
        {
            Engine.Frame();
            wave.Touch();
        }
        Assert.Equal(maxValue, wave.Current);
        Assert.Equal(100f, wave.inPercent);

        // Within the 0.5 s delayBeforeFade the value must hold at the maximum.
        Engine.Run(0.45f);
        Assert.Equal(maxValue, wave.Current);
        // At 1.0 s total, half of the 1 s timeToReturnInDefault has passed, so Current sits at the
        // midpoint: 2 in the first case and 0 in the second, both reading 50 percent.
        Engine.Run(0.55f);
        Assert.Equal((defaultValue + maxValue) / 2f, wave.Current, 1);
        Assert.Equal((defaultValue + maxValue) / 2f, wave.Current, 1);
        Assert.Equal(50f, wave.inPercent, 0);
        // Once the fade has finished, Current is back at the default and inPercent is 0.
        Engine.Run(0.6f);
        Assert.Equal(defaultValue, wave.Current);
        Assert.Equal(defaultValue, wave.Current);
        Assert.Equal(0f, wave.inPercent);
    }

    [Fact]
    public void Generator_UsesEachLaneOnceATick_CheckpointTakesAWholeTick()
    {
        C.generatorController.points = new[] { 5f, 6f, 7f };
        C.difficultyLevel.difficultyLevels = OneLevel(1f, 1f, 9);
        Tap("Play");
        // The three lane points give three enemies per spawn.
        Assert.Equal(3, C.generatorController.enemyPerSpawn);
        // Only freshly spawned objects sit above y = 4, on lanes 5, 6 and 7; distinct y values
        // show that no lane is used twice in one tick.
        float[] lanes = Active("Enemy").Concat(Active("Pickup")).Select(o => o.transform.position.y).Where(y => y > 4f).ToArray();
        Assert.Equal(lanes.Length, lanes.Distinct().Count());
        Assert.Single(Active("Pickup"));

        // After a preset line, the 0.5 s run must add no pickups or enemies, and one PresetLine
        // object must show the line's name.
        C.generatorController.SpawnPresetLine("Q7");
        int enemies = Active("Enemy").Length;
        Engine.Run(0.5f);
        Assert.Single(Active("Pickup"));
        Assert.Equal(enemies, Active("Enemy").Length);
        Assert.Equal("Q7", Active("PresetLine").Single().GetComponent<TextMesh>().text);
    }

    [Fact]
    public void Generator_FactorOneAlwaysSpawns_ZeroNever()
    {
        FarLanes();
        C.difficultyLevel.difficultyLevels = OneLevel(1f, 0f, 1);
        Tap("Play");
        // With a pickup factor of 1 and an enemy factor of 0, 1.95 s must give four pickups and no
        // enemies.
        Engine.Run(1.95f);
        Assert.Equal(4, Active("Pickup").Length);
        Assert.Empty(Active("Enemy"));
    }

    [Fact]
    public void Difficulty_CheckpointLetterWrapsAfterZ()
    {
        FarLanes();
        C.difficultyLevel.difficultyLevels = OneLevel(0f, 0f, 1);
        C.difficultyLevel.switchTime = 0.01f;
        Tap("Play");
        // presetLineText is private, so it is read through reflection on each frame.
        FieldInfo text = typeof(GeneratorController).GetField("presetLineText", BindingFlags.Instance | BindingFlags.NonPublic);
        List<string> names = new List<string>();
        List<float> speeds = new List<float>();
        for (int i = 0; i < 30; i++)
        {
            names.Add((string)text.GetValue(C.generatorController));
            speeds.Add(Game.gameSpeed);
            Engine.Frame();
        }
        // The name before Z1 must be Y1 and the one after must wrap to A1, and across that wrap
        // the game speed must step up by 0.25.
        int z = names.IndexOf("Z1");
        Assert.Equal("Y1", names[z - 1]);
        Assert.Equal("A1", names[z + 1]);
        Assert.Equal(0.25f, speeds[z + 1] - speeds[z], 3);
    }

    [Fact]
    public void Score_RagePriceIsRefusedWithoutStarsOrOutsideARun()
    {
        ScoreController score = C.scoreController;
        // Outside a run the rage button must leave the displayed 200 stars untouched.
        score.OnRageButton();
        Assert.Equal("200", Text("Top", "Stars"));

        FarLanes();
        Tap("Play");
        // Taking 195 leaves 5, which is below the price, so the button is not interactable and
        // calling OnRageButton directly changes nothing.
        score.SubstractFromPickup(195);
        Assert.Equal("Rage is not interactable", Commands.Run("tap Rage"));
        score.OnRageButton();
        Assert.Equal(5, score.GetCollectedPickups());
        Assert.False(C.playerController.rageEffect.isPlaying);

        // Once the preset-line stars are added, rage spends every collected pickup, leaving 0.
        score.AddStarsForPresetLine();
        Tap("Rage");
        Assert.Equal(0, score.GetCollectedPickups());
    }

    [Fact]
    public void Score_BestScoreOnlyRises()
    {
        // The stored best of 100 must survive a run that ends with a final score of 5.
        PlayerPrefs.SetInt("game.bestScore", 100);
        FarLanes();
        Tap("Play");
        C.scoreController.AddScoreForKiller();
        Crash();
        Assert.Equal("5", Text("Results", "FinalScore"));
        Assert.Equal("100", Text("Top", "Best"));
        Assert.Equal(100, PlayerPrefs.GetInt("game.bestScore"));
    }

    [Theory]
    [InlineData(99, 99, 3, 3)]
    [InlineData(-5, -5, 0, 0)]
    [InlineData(1, 3, 1, 1)]
    public void PlayersSet_StoredIndicesAreClamped(int lastOpened, int selected, int expectedOpened, int expectedSelected)
    {
        // In the first case 99 clamps to the top index 3, in the second -5 clamps to 0, and in the
        // third a selection of 3 beyond the opened 1 clamps to 1; opened + 1 Character buttons are
        // expected under Content.
        PlayerPrefs.SetInt("game.lastOpenedCharacterID", lastOpened);
        PlayerPrefs.SetInt("game.selectedCharacterID", selected);
        Reload();
        Assert.Same(C.playersSetController.playersSet[expectedSelected].sprite, C.playerController.head.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(expectedOpened + 1, Object.FindObjectsOfType<Button>(true).Count(b => b.gameObject.name == "Character" && b.transform.parent.gameObject.name == "Content"));
    }

    [Fact]
    public void Player_OffsetWrapsBackTowardZero()
    {
        FarLanes();
        Tap("Play");
        PlayerController p = C.playerController;
        // period is one full cycle of phase; an offset just past -period must wrap near zero after
        // one frame, with y almost unchanged.
        float period = 2 * Mathf.PI / p.phase;
        p.offset = -period + 0.01f;
        float y = p.transform.position.y;
        Engine.Frame();
        Assert.InRange(p.offset, -0.1f, 0f);
        Assert.Equal(y, p.transform.position.y, 0);
        Engine.Run(5f);
        Assert.InRange(p.offset, -period, 0f);
    }

    [Theory]
    [InlineData(0, CommunitySettings.JoinStatus.NotJoined)]
    [InlineData(1, CommunitySettings.JoinStatus.Joined)]
    [InlineData(7, CommunitySettings.JoinStatus.Unknown)]
    public void Community_ReadsMembershipAnswer(int answer, CommunitySettings.JoinStatus status)
    {
        // An answer of 0 gives NotJoined, 1 gives Joined and anything else gives Unknown.
        CommunitySettings community = new CommunitySettings { url = "https://vk.com/club1" };
        community.OnResponceGet(new VkResponseRaw { text = "{\"response\":" + answer + "}" }, new object[0]);
        Assert.Equal(status, community.joinStatus);
        // Only a true first argument opens the community url; an empty array or false logs no
        // OpenURL.
        community.OnResponceGet(new VkResponseRaw { text = "{\"response\":" + answer + "}" }, new object[] { false });
        Assert.DoesNotContain("OpenURL", log.ToString());
        community.OnResponceGet(new VkResponseRaw { text = "{\"response\":" + answer + "}" }, new object[] { true });
        Assert.Contains("OpenURL: https://vk.com/club1", log.ToString());
    }

    [Fact]
    public void Localization_MissingKeysKeepWhatIsThere()
    {
        GameObject go = new GameObject();
        Text text = go.AddComponent<Text>();
        text.text = "kept";
        // A missing key, or an entry with no obj at all, must leave the existing text as it is.
        new LocalizationUiText { obj = text, key = "no.such.key" }.Localize();
        new LocalizationUiText().Localize();
        Assert.Equal("kept", text.text);

        Sprite sprite = Sprite.Create(new Texture2D(1, 1, TextureFormat.ARGB32, false), new Rect(0, 0, 1, 1), Vector2.zero, 1f);
        Image image = go.AddComponent<Image>();
        image.sprite = sprite;
        new LocalizationUiImage { obj = image, key = "no.such.key" }.Localize();
        Assert.Same(sprite, image.sprite);

        Button button = go.AddComponent<Button>();
        button.spriteState = new SpriteState { pressedSprite = sprite };
        // The play key swaps the Image sprite, the empty pressed key keeps the existing pressed
        // sprite, and the highlighted and disabled slots stay null.
        new LocalizationUiButton { obj = button, key = "button.play", pressedSpriteKey = "", hightlightedSpriteKey = "no.such.key", disabledSpriteKey = "button.play.disabled" }.Localize();
        Assert.Equal("button_play_en.png", image.sprite.texture.name);
        Assert.Same(sprite, button.spriteState.pressedSprite);
        Assert.Null(button.spriteState.highlightedSprite);
        Assert.Null(button.spriteState.disabledSprite);

        // This button has no Image on its object; the test only requires that Localize does not
        // throw.
        new LocalizationUiButton { obj = new GameObject().AddComponent<Button>(), key = "button.play" }.Localize();
    }
}

public class TutorialRuleTests : GameTest
{
    public TutorialRuleTests() : base(tutorial: true)
    {
    }

    [Fact]
    public void Difficulty_TutorialSpawnSettingsWithTheLevelsSpeed()
    {
        // In tutorial mode the spawn time is 1, the pickup factor is 0 and the speed of 3 holds
        // past 2.1 s.
        Tap("Play");
        Assert.Equal(1f, C.generatorController.spawnTime);
        Assert.Equal(0f, C.generatorController.pickupsSpawnFactor);
        Assert.Equal(3f, Game.gameSpeed);
        Engine.Run(2.1f);
        Assert.Equal(3f, Game.gameSpeed);
    }
}
