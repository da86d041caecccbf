/*
 * Loads and shows a Google Mobile Ads interstitial, using the ad unit ID for the current platform.
 * OnGameStarted starts a load, and OnGameOver shows the loaded ad on every showEachNTime-th game
 * over. The banner methods do nothing.
 */
using UnityEngine;
using GoogleMobileAds.Api;

[System.Serializable]
public class GoogleMobileAdsSettings
{
	public string interstitialPubID;
}

public class GoogleMobileAdsController : MonoBehaviour
{
	public GoogleMobileAdsSettings android;
	public GoogleMobileAdsSettings iOS;

	private BannerView bannerView;
	private InterstitialAd interstitial;

	public int showEachNTime = 5;

	/// <summary>
	/// Static, so the count is shared by all instances and survives scene reloads. It starts at 1,
	/// so with 5 the ad first shows on the 4th game over and then on every 5th one.
	/// </summary>
	private static int gameoverCounter = 1;

	public void StartLoadBanner ()
	{
	}

	public void HideBanner ()
	{
	}

	public void StartLoadInterstitialBanner ()
	{
		GoogleMobileAdsSettings ids = GetPubID ();
		if (string.IsNullOrEmpty (ids.interstitialPubID))
		{
			return;
		}

		// An interstitial that is already loaded is kept. An existing one that has not loaded is
		// reused for a new request.
		if (interstitial != null)
		{
			if (interstitial.IsLoaded ())
			{
				return;
			}
		}
		else
		{
			interstitial = new InterstitialAd (ids.interstitialPubID);
		}

		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder ()
			.Build ();

		// Load the interstitial with the request.
		interstitial.LoadAd (request);
	}

	public void ShowInterstitialBanner ()
	{
		string id = GetPubID ().interstitialPubID;
		if (string.IsNullOrEmpty (id))
		{
			return;
		}

		if (interstitial == null)
		{
			return;
		}
		
		if (!interstitial.IsLoaded ())
		{
			return;
		}

		interstitial.Show ();
	}

	public void OnGameOver ()
	{
		gameoverCounter++;

		// A value of 0 turns ads off and avoids a modulo by zero.
		if (showEachNTime != 0 && gameoverCounter % showEachNTime == 0)
		{
			ShowInterstitialBanner ();
		}
	}

	public void OnGameStarted ()
	{
		StartLoadInterstitialBanner ();
	}

	/// <summary>
	/// The iOS settings on an iPhone, else the Android ones.
	/// </summary>
	private GoogleMobileAdsSettings GetPubID ()
	{
		return Application.platform == RuntimePlatform.IPhonePlayer ? iOS : android;
	}
}
