/*
 * Static helpers: a keyword replace in a string, playing one randomly chosen audio source,
 * switching a group of objects on or off, and alpha-blending one texture over another into a new
 * texture.
 */
using UnityEngine;
using System;

public static class Common
{
/**
 * Replace the keyword in string.
 */
    public static void ReplaceTag(ref string str, string tag, string what)
    {
        str = str.Replace(tag, what);
    }

    /**
	 * Play random sound 
	 */
     public static void PlayRandomSound(AudioSource[] array)
     {
        // The integer overload of Random.Range excludes its upper bound, so any index of a
        // non-empty array can be picked; a null entry is skipped without sound.
        int randomIndex = UnityEngine.Random.Range(0, array.Length);
        if (array[randomIndex] != null)
        {
            array[randomIndex].Play();
        }
    }

    /**
	 * Activate or deactivate game objects.
	 */
	public static void ControlGameObjectsGroup(ref GameObject[] obj, bool isShow)
    {
        for (int i = 0; i < obj.Length; ++i)
        {
            obj[i].SetActive(isShow);
        }
    }

	/** 
	 * Combine two textures.
	 */
	public static Texture2D CombineTextures(Texture2D aBaseTexture, Texture2D aToCopyTexture)
	{
		var textureWidth = aBaseTexture.width;
		var textureHeight = aBaseTexture.height;
		Texture2D combination = new Texture2D(textureWidth, textureHeight, TextureFormat.ARGB32, false);

		Color[] pixels = aBaseTexture.GetPixels();
		Color[] otherPixels = aToCopyTexture.GetPixels();

		Color[] result = new Color[pixels.Length];
		for (int i = 0; i< pixels.Length; ++i)
		{
			// Each pixel moves toward the overlay by the overlay's alpha: alpha 0 keeps the base
			// pixel, 1 takes the overlay, 0.5 gives the midpoint. The overlay needs at least as
			// many pixels as the base.
			result[i] = Color.Lerp(pixels[i], otherPixels[i], otherPixels[i].a);
		}

		combination.SetPixels(result);
		combination.Apply(false);

		return combination;

	}

}
