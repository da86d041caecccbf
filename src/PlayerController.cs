/*
 * Each frame, moves the player along the wave y = amplitude·sin(phase·(offset+dx)), with offset
 * scrolling by offsetSpeed·gameSpeed. A trailing small object follows the same wave, shifted by
 * smallObjectOffset. Trigger contacts can end the game, destroy enemies during rage, collect
 * pickups or award preset-line stars, reported through gameController.controllers to score, sound
 * and pool. Rage lasts rageTime seconds from OnRageStarted, is checked in Update, and reports back
 * to ScoreController when it ends. After game over, this class also decays gameSpeed toward zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
	public GameController gameController;

	public float offsetSpeed;
	public float offset;

	public float amplitude { get; set; }
	public float phase { get; set; }

	public GameObject head;
	public GameObject smallObject;
	public float smallObjectOffset = -0.5f;
	public ParticleSystem frictionEffect;
	public ParticleSystem deathEffect;
	public ParticleSystem craftCharacterEffect;
	public ParticleSystem rageEffect;
	public ParticleSystem enemyDestroy;

	private Vector3 startPos;
	private Animator smallObjectAnimator;
	private bool isInRage = false;
	private float rageStartTime;

	public float rageTime = 3f;

	public float dx { get; set; }

	void Start ()
	{
		// Captured once. Its x is the base position, while y is replaced every frame by the wave.
		startPos = gameObject.transform.position;
		// Needs a child named PickupEffect with an Animator under smallObject, otherwise Start
		// throws.
		Transform tr = smallObject.transform.Find ("PickupEffect");
		smallObjectAnimator = tr.gameObject.GetComponent<Animator> ();
	}

	void Update ()
	{
		UpdatePosition ();

		if (isInRage)
		{
			float time = Time.time;
			float deltaTime = time - rageStartTime;
			if (deltaTime > rageTime)
			{
				OnRageCompleted ();
			}
		}
	}

	private void UpdatePosition ()
	{
		UpdateOffset ();
		// The wave argument. With phase 2, offset 0.5 and dx 0, x is 1 and y is about
		// 0.84·amplitude.
		float x = phase * (offset + dx);
		float y = amplitude * Mathf.Sin (x);
		Vector3 pos = startPos;
		pos.y = y;
		pos.x += dx;
		gameObject.transform.position = pos;

		RotateHead (x, y);

		// The small object sits smallObjectOffset further along the wave, by default 0.5 behind.
		// Its x is shifted by the same amount, so it stays on the same curve.
		y = amplitude * Mathf.Sin (phase * (offset + dx + smallObjectOffset));
		Vector3 smallObjPos = startPos;
		smallObjPos.y = y;
		smallObjPos.x += dx + smallObjectOffset;
		smallObject.transform.position = smallObjPos;
	}

	private void UpdateOffset ()
	{
		float speed = offsetSpeed;
		// After game over, fadeSpeedWhenDie·deltaTime is added to gameSpeed each frame. Once
		// gameSpeed is within 0.02 of zero it is set to exactly 0, which stops the scrolling.
		if (gameController.IsGameOver ())
		{
			if (Mathf.Abs (gameController.gameSpeed) <= 0.02f)
			{
				gameController.gameSpeed = 0f;
			}
			else
			{
				gameController.gameSpeed += gameController.fadeSpeedWhenDie * Time.deltaTime;
			}
		}

		offset -= speed * gameController.gameSpeed * Time.deltaTime;

		// Wraps offset back toward zero by one wave period, 2π/phase, to keep the float small. With
		// phase 2, a period is about 3.14.
		float period = 2 * Mathf.PI;
		if (Mathf.Abs (offset) >= period / phase)
		{
			offset = offset - Mathf.Sign (offset) * period / phase;
		}
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.CompareTag ("Enemy"))
		{
			EnemyController enemyController = other.gameObject.GetComponent<EnemyController> ();
			// Enemies whose EnemyController has hasBody false are passed through. A tagged object
			// without an EnemyController still counts as a hit.
			if (enemyController != null  &&  !enemyController.hasBody)
			{
				return;
			}
			other.gameObject.SetActive (false);

			Vector3 start = transform.position;
			Vector3 end = other.gameObject.transform.position;

			// The direction from player to enemy sets the rotation of whichever effect plays next.
			Vector3 dir = end - start;
			dir.Normalize ();

			var angle = Mathf.Atan2 (dir.y, dir.x) * Mathf.Rad2Deg;
			Quaternion q = Quaternion.AngleAxis (angle, Vector3.forward);

			gameController.controllers.soundManager.Character_Crash ();
			// Outside rage any hit is fatal. During rage, the kill is scored through
			// AddScoreForPickup(true), which also adds one to the pickup balance.
			if (!isInRage)
			{
				deathEffect.transform.rotation = q;
				deathEffect.Play ();
				gameController.SetGameOver ();
				gameController.controllers.soundManager.Character_Death ();
			}
			else
			{
				enemyDestroy.transform.rotation = q;
				enemyDestroy.Play ();
				gameController.controllers.scoreController.AddScoreForPickup (true);
			}
		}
		else if (other.CompareTag ("Pickup"))
		{
			OnPickupCollected (other.gameObject);
			gameController.controllers.soundManager.Pickup_Star ();
		}
		else if (other.CompareTag ("PresetLine"))
		{
			gameController.controllers.scoreController.AddStarsForPresetLine ();
			gameController.controllers.soundManager.Checkpoint_Complete ();
		}
	}

	public void OnFrictionDetection (Bounds bounds, Transform tr)
	{
		// Places the friction effect halfway between the player and tr. It faces along that offset
		// rotated -90° about z, across the line between the two.
		Vector3 pos1 = gameObject.transform.position;
		Vector3 pos2 = tr.position;
		Vector3 dist = (pos2 - pos1) / 2f;

		Vector3 dir = Quaternion.Euler (0f, 0f, -90f) * dist;

		frictionEffect.transform.rotation = Quaternion.LookRotation (dir);
		frictionEffect.transform.position = pos1 + dist;
		frictionEffect.Play ();

		gameController.controllers.soundManager.Character_Friction ();
	}

	public void RecalculateOffset ()
	{
		float y = gameObject.transform.position.y;
		// Stores in phase the value asin(y/amplitude)/offset. A y outside ±amplitude gives NaN,
		// and an offset of 0 divides by zero.
		float newOffset = Mathf.Asin (y / amplitude) / offset;
		phase = newOffset;
	}

	public Vector3 GetStartPosition ()
	{
		return startPos;
	}

	private void RotateHead (float x, float y)
	{
		// The angle is atan(cos x) in degrees, the slope of sin at x: 45° at x = 0 and 0° at x =
		// π/2.
		float tanY = Mathf.Cos (x);
		tanY = Mathf.Atan (tanY);
		float angle = Mathf.Rad2Deg * tanY;

		Quaternion q = Quaternion.AngleAxis (angle, Vector3.forward);
		head.transform.rotation = q;
	}

	private void OnPickupCollected (GameObject pickup)
	{
		// The pickup goes back to the pool before the score rises and the small object's Pickup
		// animation fires.
		gameController.controllers.objectPool.Return (pickup);
		gameController.controllers.scoreController.AddScoreForPickup (false);
		smallObjectAnimator.SetTrigger ("Pickup");
	}

	public void OnRageStarted ()
	{
		// Calls made while rage is active are ignored, so they do not extend the timer.
		if (isInRage)
		{
			return;
		}

		isInRage = true;
		rageEffect.Play ();
		rageStartTime = Time.time;

		gameController.controllers.soundManager.RageStart();
	}

	private void OnRageCompleted ()
	{
		isInRage = false;
		rageEffect.Stop ();
		gameController.controllers.scoreController.OnRageCompleted ();

		gameController.controllers.soundManager.RageStop ();
	}
}
