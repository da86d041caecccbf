/*
 * Steps the game through a list of difficulty presets on a timer, pushing each preset's spawn
 * settings into the generator and its speed into the GameController. A coroutine started by
 * OnGameStart fires every switchTime seconds; outside the tutorial it moves to the next preset,
 * wraps to the first after the last while counting laps, and asks the generator for a preset line
 * named by a letter and the preset number. OnGameOver reports lap and preset to analytics and
 * stops the coroutine; Reset only rewinds the counters.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DifficultyLevel
{
	public float pickupsSpawnFactor;
	public float enemy_1_SpawnFactor;
	public float enemy_2_SpawnFactor;
	public float enemy_3_SpawnFactor;
	public float enemy_4_SpawnFactor;
	public float spawnTime;
	public int enemyPerSpawn;
	public float gameSpeed;
}

public class DifficultyController : MonoBehaviour
{
	public float gameSpeedFactor = 0.1f; // разница между интервалами игровой скорости в ходе одного интервала простоты

	public GameController gameController;	

    public DifficultyLevel[] difficultyLevels;
    public DifficultyLevel tutorial;

    public float switchTime = 4; // переключаем интервалы простоты каждые 4 секунды

    public int startID;

    private int currentID;

    private int lapCounter;

    private IEnumerator coroutine;

    private int lineLetter = 65;

	void Start()
	{
		Reset();
	}

	/**
	 * Initialize and run coroutine of level difficulties.
	 */
	public void OnGameStart()
    {
        // A non-null coroutine means the timer is already running, so a second call does not start
        // a parallel one.
        if ( coroutine != null )
        {
            return;
        }

        UpdateParams();

        coroutine = SwitchDifficultyLevel();
        StartCoroutine(coroutine);
    }

/**
 * Reset parameters
 */
    public void Reset()
    {
        currentID = startID;
        lapCounter = 0;
        lineLetter = 65;
    }

    public void OnGameOver()
    {
        if ( coroutine != null )
        {
            gameController.controllers.gameAnalyticsController.DifficultyStat(lapCounter, currentID, difficultyLevels.Length);

            StopCoroutine(coroutine);
            coroutine = null;
        }       
    }

    private IEnumerator SwitchDifficultyLevel()
    {
        while(true)
        {
			yield return new WaitForSeconds(switchTime);
			OnDiffucultyLevelChanded();
		}
    }

    private void OnDiffucultyLevelChanded()
    {
        if ( ! gameController.controllers.tutorialController.IsActive() )
        {
            currentID++;
            if (currentID >= difficultyLevels.Length)
            {
                OnLapComplete();
            }

            // Name example: on the first lap currentID 2 gives "A3"; after one wrap currentID 0
            // gives "B1".
            char ch = (char)lineLetter;
            string nPresetLineName = ch + (currentID + 1).ToString();

            gameController.controllers.generatorController.SpawnPresetLine(nPresetLineName);
        }

        UpdateParams();
    }

    private void UpdateParams()
    {
        var generator = gameController.controllers.generatorController;
        var difficulty = difficultyLevels[currentID];

		// While the tutorial runs, its own spawn settings replace the preset's, and currentID does
		// not advance.
		if ( gameController.controllers.tutorialController.IsActive() )
		{
			difficulty = tutorial;
		}

        generator.pickupsSpawnFactor = difficulty.pickupsSpawnFactor;
        generator.enemy_1_SpawnFactor = difficulty.enemy_1_SpawnFactor;
        generator.enemy_2_SpawnFactor = difficulty.enemy_2_SpawnFactor;
        generator.enemy_3_SpawnFactor = difficulty.enemy_3_SpawnFactor;
        generator.enemy_4_SpawnFactor = difficulty.enemy_4_SpawnFactor;
        generator.spawnTime = difficulty.spawnTime;
        generator.enemyPerSpawn = difficulty.enemyPerSpawn;

        // Speed comes from the current preset even during the tutorial, plus gameSpeedFactor per
        // finished lap: preset speed 2, factor 0.1 and lap 3 give 2.3.
        gameController.gameSpeed = difficultyLevels[currentID].gameSpeed + gameSpeedFactor * lapCounter;
    }

    private void OnLapComplete()
    {
        currentID = 0;
        lapCounter++;

        lineLetter += 1;
        // The letter cycles through codes 65 to 90, 'A' to 'Z', then wraps.
        if ( lineLetter > 90 )
        {
            lineLetter = 65;
        }
    }
}
