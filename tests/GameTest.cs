/*
 * Gives each test a fresh game. The constructor points persistent data at a new temporary folder,
 * resets the engine, fixes the random seed and sends the console into log before it loads the
 * scene and runs one frame. Dispose puts the console back and deletes that folder. The helpers
 * drive buttons through Commands.Run and read texts, roots and controllers of the running game.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the start's scene with PlayerPrefs in a temporary folder and plays it through the engine
/// stand-in's loop, with the printed lines captured.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter log = new StringWriter();
    private readonly TextWriter console = Console.Out;

    protected GameTest(bool tutorial = false)
    {
        // The Guid gives each test its own folder under the temp path, so nothing one test saves
        // is there for the next.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid()));
        Directory.CreateDirectory(Application.persistentDataPath);
        Engine.Reset();
        // A fixed seed makes random draws, such as the generator's, repeat from run to run.
        UnityEngine.Random.InitState(7);
        // The console is redirected before the scene loads, so lines printed during loading also
        // land in log.
        Console.SetOut(log);
        if (!tutorial)
        {
            // This is stored before the scene is registered and loaded, so it is already in
            // PlayerPrefs when the game starts.
            PlayerPrefs.SetInt("tutorial.disable", 1);
        }
        Scene.Register();
        Engine.LoadScene(Scene.Name);
        Engine.Frame();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(Application.persistentDataPath, true);
    }

    protected static GameController Game => GameController.Get();
    protected static GameController.Controllers C => Game.controllers;

    /// <summary>
    /// The count is always passed, so Tap("Play") taps the first shown Play. Assert.Null fails the
    /// test with Run's reason when the button is missing, hidden or not interactable.
    /// </summary>
    protected static void Tap(string name, int n = 1) => Assert.Null(Commands.Run("tap " + name + " " + n));
    protected static void Hold(string name) => Assert.Null(Commands.Run("hold " + name));
    protected static void Release(string name) => Assert.Null(Commands.Run("release " + name));

    /// <summary>
    /// Single throws unless exactly one Text has that name under that root.
    /// </summary>
    protected static string Text(string root, string name) =>
        UnityEngine.Object.FindObjectsOfType<Text>().Single(t => t.gameObject.name == name && Root(t.transform).gameObject.name == root).text;

    protected static bool Shown(string root) => UnityEngine.Object.FindObjectsOfType<Transform>().Any(t => t.parent == null && t.gameObject.name == root);

    private static Transform Root(Transform t) => t.parent == null ? t : Root(t.parent);

    protected static DifficultyLevel[] OneLevel(float pickups, float enemies, int enemyPerSpawn) => new[]
    {
        new DifficultyLevel { pickupsSpawnFactor = pickups, enemy_1_SpawnFactor = enemies, spawnTime = 0.5f, enemyPerSpawn = enemyPerSpawn, gameSpeed = 3f }
    };

    /// <summary>Reloads the scene as a fresh load does and runs its first frame.</summary>
    protected static void Reload()
    {
        Game.RestartGame(false);
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>Keeps the generator's lanes out of the player's reach.</summary>
    protected static void FarLanes() => C.generatorController.points = new[] { 6f };

    /// <summary>An enemy of the pool placed as the generator places one.</summary>
    protected static GameObject PlaceEnemy(GameObject enemy, float x, float y)
    {
        enemy.GetComponent<EnemyController>().IsGenerated(new Vector3(x, y));
        return enemy;
    }

    protected static void Crash()
    {
        // The enemy is placed on the player's own position. The assert fails if one frame does not
        // end the game.
        PlaceEnemy(C.objectPool.GiveEnemy_1(), C.playerController.transform.position.x, C.playerController.transform.position.y);
        Engine.Frame();
        Assert.True(Game.IsGameOver());
    }
}
