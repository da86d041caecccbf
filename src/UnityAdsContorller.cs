/*
 * Shows Unity Ads videos and the buttons that offer a rewarded one. Init starts the SDK with the
 * platform's game ID, plus a coroutine that checks every updateTime seconds whether the rewarded
 * and other zones are ready, keeping one flag for each. OnGameOver shows the reward buttons if the
 * rewarded flag is set. A show's callback clears its flag until a later check sets it again.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

[Serializable]
public class VideoAds
{
    public string unityAdsID;
    public string rewardZoneID;
    public string otherZoneID;
}

public class UnityAdsContorller : MonoBehaviour
{
    [Serializable]
    public struct UIElements
    {
        public Button[] showRewardedVideo;
    }


    public GameController gameController;
    public bool testMode = false;
    public VideoAds androidSettings;
    public VideoAds iosSettings;

    public float updateTime = 2f;
    public UIElements uielements;

    private bool isRewardVideoReady = false;
    private bool isOtherVideoReady = false;


    void Start()
    {
        Init();
    }


    private void Init()
    {
        VideoAds settings = GetCurrentSettins();
        // Nothing starts without a game ID or on a platform the SDK does not support; the reward
        // buttons then stay as the scene set them.
        if (!String.IsNullOrEmpty(settings.unityAdsID))
        {
            if (Advertisement.isSupported)
            {
                Advertisement.Initialize(settings.unityAdsID, testMode);
                StartCoroutine(UpdateState());
                // The buttons stay hidden until a game over finds a rewarded video ready.
                ControlRewardedVideoButtons(false);
            }
            else
            {
                Debug.Log("Advertisement.isSupported is false");
            }
        }
        else
        {
            Debug.Log("Setup unity ads ID");
        }
    }


    private IEnumerator UpdateState()
    {
        while (true)
        {
            // The wait comes first, so the first check happens updateTime seconds after Init.
            yield return new WaitForSeconds(updateTime);
            OnCheckState();
        }
    }

    void OnCheckState()
    {
        VideoAds settings = GetCurrentSettins();
        if (Advertisement.isInitialized)
        {
            // The flags are only ever set here; only the show callbacks clear them.
            if (Advertisement.IsReady(settings.rewardZoneID) && !isRewardVideoReady)
            {
                isRewardVideoReady = true;
            }

            if (Advertisement.IsReady(settings.otherZoneID) && !isOtherVideoReady)
            {
                isOtherVideoReady = true;
            }
        }
    }



    private static int gameoverCounter = 1;
    public void OnGameOver()
    {
        gameoverCounter++;
        if (isRewardVideoReady)
        {
            gameController.controllers.gameAnalyticsController.OnRewardedVideoButtonShow();
            ControlRewardedVideoButtons(true);
        }
    }


    public void ShowRewardedVideo()
    {
        if (!isRewardVideoReady)
            return;

        VideoAds settings = GetCurrentSettins();


        ShowOptions opts = new ShowOptions()
        {
            resultCallback = (ShowResult result) =>
            {
                isRewardVideoReady = false;
                ControlRewardedVideoButtons(false);
                gameController.OnRewardedVideoShow();
            }
        };

        Advertisement.Show(settings.rewardZoneID, opts);
    }


    private void ShowOtherVideo()
    {
        if (!isOtherVideoReady)
            return;

        VideoAds settings = GetCurrentSettins();


        ShowOptions opts = new ShowOptions()
        {
            resultCallback = (ShowResult result) =>
            {
                isOtherVideoReady = false;
            }
        };

        Advertisement.Show(settings.otherZoneID, opts);
    }



    /// <summary>
    /// Shows or hides every button in uielements.showRewardedVideo at once.
    /// </summary>
    private void ControlRewardedVideoButtons(bool enabled)
    {
        for (int i = 0; i < uielements.showRewardedVideo.Length; i++)
        {
            uielements.showRewardedVideo[i].gameObject.SetActive(enabled);
        }
    }

    /// <summary>
    /// iosSettings on an iPhone, else the Android settings.
    /// </summary>
    private VideoAds GetCurrentSettins()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer ? this.iosSettings : this.androidSettings;
    }
}
