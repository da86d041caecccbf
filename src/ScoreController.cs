/*
 * Tracks the run's score and the persistent pickup balance, and writes both to every bound UI
 * text. The balance is saved to PlayerPrefs on each change. It is spent on rage, whose price rises
 * with each use in a run, and on new characters via PlayersSetController. The rage button and
 * can-buy icons are re-evaluated whenever the balance changes. Reset starts a run by zeroing the
 * score and rage count and reloading the balance, and OnGameOver records the best score.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ScoreController : MonoBehaviour
{
	public GameController gameController;

	public int currentScore;
	
	public Text[] scoreUIText;
	public TextMesh[] scoreTextMesh;
	public Text scoreOnGameCompleteUIText;

	public Text[] pickupUIText;

	public Text bestScore;

	private int enemyKilled = 0;
	private int pickupCollected = 0;

	public ScorePer scorePer;

	public int starsForPresetLine = 5;

	/// <summary>
	/// Starting balance, used only while no balance has been saved.
	/// </summary>
	public int pickupsOnStart = 200;

	public int pickupsForRewardVideo = 25;

	public Image[] canBuyNewCharacterIcon;

	/// <summary>
	/// Rage uses in the current run; raises the price and is cleared by Reset.
	/// </summary>
	private int rageCount;
	public int rageStartCost;
	public int eachAdditionalRageCost;
	public Text ragePriceText;
	public Button rageButton;

	[Serializable]
	public struct ScorePer
	{
		public int pickup;
		public int killEnemyWhenInRage;
		public int killerEnemy;
	}

	void Start ()
	{
		Reset ();
	}

	public void Reset ()
	{
		currentScore = 0;
		enemyKilled = 0;
		// The balance carries over between runs, unlike the score.
		pickupCollected = PlayerPrefs.GetInt ("game.pickupCollected", pickupsOnStart);
		rageCount = 0;
		bestScore.text = PlayerPrefs.GetInt ("game.bestScore", 0).ToString ();

		UpdateRageButton ();
		UpdateText ();
		UpdateCanBuyIcon ();
	}

	/// <summary>
	/// isRage is true for enemies killed during rage. Either way the pickup balance rises by one.
	/// </summary>
	public void AddScoreForPickup (bool isRage)
	{
		if (isRage)
		{
			currentScore += scorePer.killEnemyWhenInRage;
		}
		else
		{
			currentScore += scorePer.pickup;
		}
		pickupCollected++;

		PushInConfig ();
		UpdateRageButton ();

		UpdateText ();
		UpdateCanBuyIcon ();
	}

	private void UpdateRageButton ()
	{
		// Enabled whenever the balance covers the current rage price.
		rageButton.interactable = pickupCollected >= GetRagePrice ();
	}

	public int GetCollectedPickups ()
	{
		return pickupCollected;
	}

	public void SubstractFromPickup (int amount)
	{
		pickupCollected -= amount;
		PushInConfig ();

		UpdateText ();
		UpdateCanBuyIcon ();
		UpdateRageButton ();
	}

	/// <summary>
	/// Adds to the score and kill count but does not touch the pickup balance.
	/// </summary>
	public void AddScoreForKiller ()
	{
		currentScore += scorePer.killerEnemy;
		enemyKilled++;

		UpdateText ();
	}

	private void UpdateText ()
	{
		string s = currentScore.ToString ();

		for (int i = 0; i < scoreUIText.Length; i++)
		{
			scoreUIText[i].text = s;
		}

		for (int i = 0; i < scoreTextMesh.Length; i++)
		{
			scoreTextMesh[i].text = s;
		}

		for (int i = 0; i < pickupUIText.Length; i++)
		{
			pickupUIText[i].text = pickupCollected.ToString();
		}

		ragePriceText.text = GetRagePrice ().ToString ();
	}

	private int GetRagePrice ()
	{
		// With rageStartCost 10 and eachAdditionalRageCost 5, successive rages in a run cost 10,
		// 15 and 20.
		return rageStartCost + rageCount * eachAdditionalRageCost;
	}

	public void OnGameOver ()
	{
		scoreOnGameCompleteUIText.text = currentScore.ToString ();

		int bestScoreValue = PlayerPrefs.GetInt ("game.bestScore", 0);
		if (currentScore > bestScoreValue)
		{
			bestScoreValue = currentScore;
			PlayerPrefs.SetInt ("game.bestScore", bestScoreValue);
		}
		bestScore.text = bestScoreValue.ToString ();

		// PlayerPrefs.Save here also writes the best score set just above.
		PushInConfig ();
	}

	public void OnRageButton ()
	{
		// Rage can only be bought while a run is in progress.
		if (!gameController.IsInGame ())
		{
			return;
		}

		int price = GetRagePrice ();

		if (pickupCollected < price)
		{
			return;
		}

		// The price is read before rageCount rises, so the next rage costs more and the price text,
		// refreshed by SubstractFromPickup, shows it. The button stays off until the rage completes.
		rageCount++;
		SubstractFromPickup (price);
		rageButton.interactable = false;

		gameController.controllers.playerController.OnRageStarted ();
	}

	public void OnRageCompleted ()
	{
		// Re-enables the button after rage only when the balance covers the new, higher price.
		UpdateRageButton ();
	}

	public void AddStarsForPresetLine ()
	{
		pickupCollected += starsForPresetLine;

		PushInConfig ();
		UpdateRageButton ();
		UpdateText ();
		UpdateCanBuyIcon ();
	}

	private void UpdateCanBuyIcon ()
	{
		// Icons are hidden once every character is opened. Otherwise they show when the balance
		// covers the next character's price.
		if (gameController.controllers.playersSetController.IsAllCharactersOpened ())
		{
			SetCanBuyIcons (false);
			return;
		}
		else
		{
			int price = gameController.controllers.playersSetController.GetNextCharacterPrice ();
			if (pickupCollected >= price)
			{
				SetCanBuyIcons (true);
			}
			else
			{
				SetCanBuyIcons (false);
			}
		}
	}

	private void SetCanBuyIcons (bool enabled)
	{
		for (int i = 0; i < canBuyNewCharacterIcon.Length; i++)
		{
			canBuyNewCharacterIcon[i].gameObject.SetActive (enabled);
		}
	}

	public void OnRewardVideoComplete ()
	{
		// Adds a fixed reward to the balance and refreshes the same state as any other balance
		// change.
		pickupCollected += pickupsForRewardVideo;

		PushInConfig ();
		UpdateRageButton ();
		UpdateText ();
		UpdateCanBuyIcon ();
	}

	private void PushInConfig ()
	{
		PlayerPrefs.SetInt ("game.pickupCollected", pickupCollected);
		PlayerPrefs.Save ();
	}
}
