/*
 * Manages unlockable characters: which ones are opened and which is selected, both saved in
 * PlayerPrefs. It also builds the horizontal craft UI of icons for opened characters and drives
 * the craft button that spends pickups on the next one. Start reads and clamps the saved indices,
 * applies the selected sprite to every playerHeads entry and lays out one icon per opened
 * character from left to right. OnCraftStarted disables the button and, after delay, deducts the
 * next cost via ScoreController, opens and selects that character, widens the content and appends
 * its icon.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[System.Serializable]
public class CraftUISettings
{
	public GameObject content;
	/// <summary>
	/// Instantiated once per icon, and must carry both an Image and a Button.
	/// </summary>
	public GameObject elementPrefrab;
	public float leftPadding;
	public float rightPadding;
	public float size;
	public float space;
	public float delay;
	public Button craftButton;
	public Text cost;
}

[System.Serializable]
public class PlayerSetItem
{
	public Sprite sprite;
	public int cost;
	/// <summary>
	/// Written when the icon is created: the icon's centre x inside the content.
	/// </summary>
	public float xPos;
}

public class PlayersSetController : MonoBehaviour
{
	public GameController gameController;

	public CraftUISettings craftUISettings;

	public SpriteRenderer[] playerHeads;

	public PlayerSetItem[] playersSet;

	/// <summary>
	/// Characters 0 through this index are opened.
	/// </summary>
	private int lastOpenedCharacter;
	private int selectedCharacter;
	private RectTransform viewPortRectTransform;
	/// <summary>
	/// Left edge for the next icon; each icon advances it by size + space.
	/// </summary>
	private float lastXPos;

	void Start ()
	{
		// Must run before GetSelectedCharacter, which clamps against it.
		lastOpenedCharacter = GetLastOpenedCharacter ();
		selectedCharacter = GetSelectedCharacter ();
		UpdatePlayerIcon (selectedCharacter);

		// The content's RectTransform, which must be set before InitCraftUI resizes it.
		viewPortRectTransform = craftUISettings.content.GetComponent<RectTransform> ();

		InitCraftUI ();
	}

	private void InitCraftUI ()
	{
		float w = GetUIContentWidth ();
		ChangeUIContentWidth (w);

		CreateUIViewportElements ();
	}

	private void CreateUIViewportElements ()
	{
		lastXPos = craftUISettings.leftPadding;

		for (int i = 0; i <= lastOpenedCharacter; i++)
		{
			InitializeIcon (i);
		}
	}

	/// <summary>
	/// Centres each icon at lastXPos + size/2, so calls must follow index order. With leftPadding
	/// 20, size 100 and space 10, the centres are 70, 180 and 290.
	/// </summary>
	private void InitializeIcon (int ind)
	{
		float half = craftUISettings.size / 2f;

		GameObject go = Instantiate (craftUISettings.elementPrefrab, Vector3.zero, Quaternion.identity) as GameObject;
		go.transform.SetParent (craftUISettings.content.transform);

		float xPos = lastXPos + half;
		playersSet[ind].xPos = xPos;
		go.transform.localPosition = new Vector3 (xPos, 0f);

		Image icon = go.GetComponent<Image> ();
		icon.sprite = playersSet[ind].sprite;

		Button b = go.GetComponent<Button> ();
		// Each call captures its own ind, so every button selects its own character.
		AddListner (b, ind);

		lastXPos += craftUISettings.size + craftUISettings.space;
	}

	private void ChangeUIContentWidth (float w)
	{
		Vector2 size = viewPortRectTransform.sizeDelta;
		size.x = w;
		viewPortRectTransform.sizeDelta = size;
	}

	/// <summary>
	/// Counts lastOpenedCharacter + 1 slots and one fewer gap. With 3 opened (index 2), size 100,
	/// space 10 and padding 20 + 20, the width is 360.
	/// </summary>
	private float GetUIContentWidth ()
	{
		float w = craftUISettings.leftPadding + (lastOpenedCharacter + 1) * craftUISettings.size
			+ lastOpenedCharacter * craftUISettings.space + craftUISettings.rightPadding;
		return w;
	}

	private void AddListner (Button b, int ind)
	{
		b.onClick.AddListener (
			() =>
			{
				OnCharacterSelect (ind);
			}
		);
	}

	private void UpdatePlayerIcon (int ind)
	{
		for (int i = 0; i < playerHeads.Length; i++)
		{
			playerHeads[i].sprite = playersSet[ind].sprite;
		}
	}

	private void OnCharacterSelect (int ind)
	{
		UpdatePlayerIcon (ind);
		selectedCharacter = ind;
		SetSelectedCharacter (selectedCharacter);

		gameController.controllers.soundManager.Click ();
	}

	private int GetLastOpenedCharacter ()
	{
		// Clamps the saved value to 0..playersSet.Length-1. With an empty playersSet the first
		// clamp gives -1 and the second clamp gives 0.
		int id = PlayerPrefs.GetInt ("game.lastOpenedCharacterID", 0);
		if (id >= playersSet.Length)
		{
			id = playersSet.Length - 1;
		}
		if (id < 0)
		{
			id = 0;
		}
		return id;
	}

	private void SetLastOpenedCharacter (int ind)
	{
		PlayerPrefs.SetInt ("game.lastOpenedCharacterID", ind);
		PlayerPrefs.Save ();
	}

	private int GetSelectedCharacter ()
	{
		// Clamps the saved value to 0..playersSet.Length-1. A value inside that range is also
		// limited to at most lastOpenedCharacter.
		int id = PlayerPrefs.GetInt ("game.selectedCharacterID", 0);
		if (id >= playersSet.Length)
		{
			id = playersSet.Length - 1;
		}
		else if (id < 0)
		{
			id = 0;
		}
		else if (id > lastOpenedCharacter)
		{
			id = lastOpenedCharacter;
		}
		return id;
	}

	private void SetSelectedCharacter (int ind)
	{
		PlayerPrefs.SetInt ("game.selectedCharacterID", ind);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// The button is disabled for the whole delay. CraftLogic reads index lastOpenedCharacter + 1,
	/// so it expects at least one character still closed.
	/// </summary>
	public void OnCraftStarted ()
	{
		gameController.controllers.playerController.craftCharacterEffect.Play ();
		craftUISettings.craftButton.interactable = false;

		StartCoroutine (CraftLogic ());
	}

	private IEnumerator CraftLogic ()
	{
		yield return new WaitForSeconds (craftUISettings.delay );

		int cost = playersSet[lastOpenedCharacter + 1].cost;
		gameController.controllers.scoreController.SubstractFromPickup (cost);

		lastOpenedCharacter++;
		selectedCharacter = lastOpenedCharacter;
		SetSelectedCharacter (selectedCharacter);
		SetLastOpenedCharacter (lastOpenedCharacter);
		// Runs after the index rises: it shows the next cost and re-enables the button if
		// affordable, or hides the button once every character is opened.
		UpdateUI ();

		// Widens the content before the new icon is appended at its right end.
		float viewportSize = GetUIContentWidth ();
		ChangeUIContentWidth (viewportSize);

		InitializeIcon (lastOpenedCharacter);
		UpdatePlayerIcon (lastOpenedCharacter);
	}

	public void UpdateUI ()
	{
		if (IsAllCharactersOpened ())
		{
			craftUISettings.craftButton.gameObject.SetActive (false);
		}
		else
		{
			// Update Cost
			int cost = playersSet[lastOpenedCharacter + 1].cost;

			// Update Can Craft
			int collected = gameController.controllers.scoreController.GetCollectedPickups();
			if (cost > collected)
			{
				craftUISettings.craftButton.interactable = false;
			}
			else
			{
				craftUISettings.craftButton.interactable = true;
			}

			craftUISettings.cost.text = cost.ToString();
		}
	}

	public bool IsAllCharactersOpened ()
	{
		// Also true for an empty playersSet, where Length - 1 is -1.
		return lastOpenedCharacter >= playersSet.Length - 1;
	}

	public int GetNextCharacterPrice ()
	{
		if (IsAllCharactersOpened ())
		{
			return 0;
		}
		return playersSet[lastOpenedCharacter + 1].cost;
	}
}
