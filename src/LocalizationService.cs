/*
 * Serializable entries each bind one UI component to SmartLocalization keys and, on Localize, swap
 * in the current language's text or sprites. Sprites are rebuilt from looked-up textures covering
 * the whole texture. They keep the old sprite's relative pivot and pixels-per-unit, so on-screen
 * size and anchoring stay the same. A missing component, key or asset leaves the current value
 * unchanged.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

[System.Serializable]
public abstract class LocalizationItem<T>
{
	public T obj;
	public string key;

	public abstract void Localize ();
}

[System.Serializable]
public class LocalizationUiButton : LocalizationItem<Button>
{
	/// <summary>
	/// Keys for the button's state sprites; an empty key leaves that state's sprite unchanged.
	/// </summary>
	public string hightlightedSpriteKey;
	public string pressedSpriteKey;
	public string disabledSpriteKey;

	public override void Localize ()
	{
		if (obj == null)
		{
			return;
		}

		GameObject go = obj.gameObject;

		var img = go.GetComponent<Image> ();
		if (img == null)
		{
			return;
		}

		// SpriteState is a struct, so this copy is edited and then assigned back at the end;
		// without that assignment the changes would be lost.
		SpriteState spriteState = obj.spriteState;

		Sprite spr = UpdateImage (key, img.sprite);
		if (spr != null)
		{
			img.sprite = spr;
		}

		spr = UpdateImage (hightlightedSpriteKey, spriteState.highlightedSprite);
		if (spr != null)
		{
			spriteState.highlightedSprite = spr;
		}

		spr = UpdateImage (pressedSpriteKey, spriteState.pressedSprite);
		if (spr != null)
		{
			spriteState.pressedSprite = spr;
		}

		spr = UpdateImage (disabledSpriteKey, spriteState.disabledSprite);
		if (spr != null)
		{
			spriteState.disabledSprite = spr;
		}

		obj.spriteState = spriteState;
	}

	/// <summary>
	/// Returns null when there is no current sprite to take a pivot from, when the key is empty, or
	/// when no texture is found. The pivot is turned into a fraction, so a pivot of (50,25) in a
	/// 100x50 rect becomes (0.5,0.5).
	/// </summary>
	private Sprite UpdateImage (string textureKey, Sprite spr)
	{
		if (spr == null)
		{
			return null;
		}

		if (string.IsNullOrEmpty (textureKey))
		{
			return null;
		}
		
		Texture2D texture = LanguageManager.Instance.GetTexture (textureKey) as Texture2D;
		if (texture == null)
		{
			return null;
		}

		Vector2 pivot = new Vector2 (spr.pivot.x / spr.rect.width, spr.pivot.y / spr.rect.height);
		float pixelsPerUnit = spr.pixelsPerUnit;

		Sprite newSpr = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), pivot, pixelsPerUnit);

		return newSpr;
	}
}

[System.Serializable]
public class LocalizationUiText : LocalizationItem<Text>
{
	public override void Localize ()
	{
		if (obj == null)
		{
			return;
		}
		
		string value = LanguageManager.Instance.GetTextValue (key);
		// An empty or missing value keeps the existing text.
		if (string.IsNullOrEmpty (value))
		{
			return;
		}

		obj.text = value;
	}
}

[System.Serializable]
public class LocalizationUiImage : LocalizationItem<Image>
{
	public override void Localize ()
	{
		if (obj == null)
		{
			return;
		}
		
		Texture2D texture = LanguageManager.Instance.GetTexture (key) as Texture2D;
		if (texture == null)
		{
			Debug.Log ("LocalizationUiImage: can't find texture by key: '" + key + "'");
			return;
		}

		// Expects obj to already have a sprite, whose pivot and pixels-per-unit are copied.
		Vector2 pivot = new Vector2 (obj.sprite.pivot.x / obj.sprite.rect.width, obj.sprite.pivot.y / obj.sprite.rect.height);
		float pixelsPerUnit = obj.sprite.pixelsPerUnit;

		Sprite spr = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), pivot, pixelsPerUnit);
		obj.sprite = spr;
	}
}
