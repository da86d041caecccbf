/*
 * On a repeating coroutine timer, spawns pooled pickups, enemies and numbered scale markers.
 * Pickups and enemies are placed at the generator's x, with y taken from a free entry of points.
 * Each tick frees every slot, may spawn one pickup, then tries up to enemyPerSpawn enemies that
 * each claim a slot, then adds a scale number. A queued preset line takes the place of one whole
 * tick. StartGenerator builds the slots and starts the loop, and OnGameOver stops it so it can be
 * started again.
 */
using UnityEngine;
using System.Collections;

public class GeneratorController : MonoBehaviour
{
	public GameController gameController;

	private const float randLength = 50f;

	public float pickupsSpawnFactor;

	public float enemy_1_SpawnFactor;
	public float enemy_2_SpawnFactor;
	public float enemy_3_SpawnFactor;
	public float enemy_4_SpawnFactor;

	public float spawnTime;
	public float[] points;
	public int enemyPerSpawn;

	public int startScaleNumbersCount;
	public Vector2 whereGenerate;
	public ZeroLineController lineController;

	private IEnumerator coroutine;
	/// <summary>
	/// One flag per entry of points, true while that height is still free in the current tick.
	/// </summary>
	private bool[] slots;
	private int scaleNumbersCount;

	private bool needSpawnPresetLine = false;
	private int spawnPresetLineCounter = 0;
	private string presetLineText;

	/// <summary>
	/// Queues a preset line. The counter goes back to 0 and is raised to 1 on the next tick, which
	/// spawns the line.
	/// </summary>
	public void SpawnPresetLine (string text)
	{
		needSpawnPresetLine = true;
		spawnPresetLineCounter = 0;
		presetLineText = text;
	}

	private void OnSpawnPresetLine ()
	{
		GameObject go = gameController.controllers.objectPool.GivePresetLine ();
		go.transform.position = gameObject.transform.position;
		PresetLineController controller = go.GetComponent<PresetLineController> ();
		controller.SetText (presetLineText);
	}

	public void StartGenerator ()
	{
		// A running coroutine blocks a second start, so two loops never spawn at once.
		if (coroutine != null)
		{
			return;
		}

		// The marker count restarts with every run, so the first marker of a run triggers the
		// zero-line start in SpawnScaleNumber.
		scaleNumbersCount = startScaleNumbersCount;
		
		slots = new bool[points.Length];
		ClearSlots();

		coroutine = SpawnObject ();
		StartCoroutine (coroutine);
	}

	public void OnGameOver ()
	{
		if (coroutine != null)
		{
			StopCoroutine (coroutine);
			coroutine = null;
		}
	}

	private IEnumerator SpawnObject ()
	{
		while (true)
		{
			OnSpawnObject ();
			yield return new WaitForSeconds (spawnTime);
		}
	}

	private void OnSpawnObject ()
	{
		ClearSlots ();

		// A preset-line tick returns early, so that tick spawns no pickup, enemy or scale number.
		if (needSpawnPresetLine) {
			spawnPresetLineCounter += 1;
			if (spawnPresetLineCounter == 1) {
				needSpawnPresetLine = false;
				OnSpawnPresetLine ();
			}
			return;
		}

		SpawnPickup ();

		// Clamps the field itself to the number of points. For example, 5 with 3 points becomes 3
		// and stays 3 on later ticks.
		enemyPerSpawn = enemyPerSpawn >= slots.Length ? slots.Length : enemyPerSpawn;
		for (int i = 0; i < enemyPerSpawn; i++)
		{
			SpawnEnemy ();
		}

		SpawnScaleNumber ();
	}

	private void SpawnScaleNumber ()
	{
		Vector3 generatorPos = gameObject.transform.position;
		SpawnScaleNumber (generatorPos);
	}

	private void SpawnEnemy ()
	{
		Vector3 spawnPos = Vector3.zero;

		GameObject go = CreateEnemyByType ();
		// An enemy is placed only when a type was rolled and a free slot was found.
		if (go != null && GetPosition (ref spawnPos))
		{
			OnEnemySpawned (go, spawnPos);
		}
	}

	private void SpawnPickup ()
	{
		bool needSpawnPickup = NeedSpawn (pickupsSpawnFactor);

		Vector3 spawnPos = Vector3.zero;

		if (needSpawnPickup && GetPosition (ref spawnPos))
		{
			GameObject go = gameController.controllers.objectPool.GivePickup ();
			OnPickupSpawned (go, spawnPos);
		}
	}

	/// <summary>
	/// Makes at most 4 random picks. A pick can hit an already used slot, so this may return false
	/// while a free slot remains; spawnPos then keeps the generator position. A successful pick
	/// marks its slot as used for the rest of the tick.
	/// </summary>
	private bool GetPosition (ref Vector3 spawnPos)
	{
		Vector3 poolPos = gameObject.transform.position;
		spawnPos = poolPos;
		bool success = false;

		int attempts = 4;
		while (attempts > 0)
		{
			attempts--;

			int pointNumber = Random.Range (0, points.Length);
			if (slots[pointNumber])
			{
				spawnPos.y = points[pointNumber];
				slots[pointNumber] = false;
				success = true;
				break;
			}
		}

		return success;
	}

	/// <summary>
	/// Works as a probability because the random range and the threshold share randLength. Factor
	/// 0.3 means a value in [0,50) below 15, a 30% chance. A factor of 1 or more always passes, and
	/// 0 or less never does.
	/// </summary>
	private bool NeedSpawn (float factor)
	{
		float randomValue = Random.Range (0f, randLength);
		return randomValue < factor * randLength;
	}

	private void OnPickupSpawned (GameObject go, Vector3 spawnPos)
	{
		go.transform.position = spawnPos;
	}

	private void OnEnemySpawned (GameObject go, Vector3 spawnPos)
	{
		EnemyController enemy = go.GetComponent<EnemyController> ();
		enemy.IsGenerated (spawnPos);
	}

	private void SpawnScaleNumber (Vector3 generatorPos)
	{
		// The first marker after StartGenerator also moves the zero line to whereGenerate with y
		// set to 0 and starts its movement.
		if (scaleNumbersCount == 0)
		{
			Vector3 whereGeneratePos = whereGenerate;
			whereGeneratePos.y = 0f;
			lineController.gameObject.transform.position = whereGeneratePos;
			lineController.StartMove ();
		}

		GameObject go = gameController.controllers.objectPool.GiveScaleNumber ();
		ScaleNumberController numberController = go.GetComponent<ScaleNumberController> ();

		if (numberController)
		{
			// Each marker shows its index and is placed at whereGenerate.
			numberController.Reset (scaleNumbersCount, whereGenerate);
		}
		scaleNumbersCount++;
	}

	/// <summary>
	/// Types are tried in order, each with its own roll, so a later type is reached only when every
	/// earlier roll fails. With factors 0.5 and 0.5, type 1 spawns 50% of the time, type 2 25%, and
	/// the rest falls through to types 3 and 4 or to none.
	/// </summary>
	private GameObject CreateEnemyByType ()
	{
		GameObject go = null;

		if (NeedSpawn (enemy_1_SpawnFactor))
		{
			go = gameController.controllers.objectPool.GiveEnemy_1 ();
		}
		else if (NeedSpawn (enemy_2_SpawnFactor))
		{
			go = gameController.controllers.objectPool.GiveEnemy_2 ();
		}
		else if (NeedSpawn (enemy_3_SpawnFactor))
		{
			go = gameController.controllers.objectPool.GiveEnemy_3 ();
		}
		else if (NeedSpawn (enemy_4_SpawnFactor))
		{
			go = gameController.controllers.objectPool.GiveEnemy_4 ();
		}

		return go;
	}

	private void ClearSlots ()
	{
		// Does nothing until StartGenerator has created the slots.
		if (slots == null)
		{
			return;
		}

		for (int i = 0; i < slots.Length; i++)
		{
			slots[i] = true;
		}
	}
}
