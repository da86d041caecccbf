/*
 * Connects the game to Google Play Games for sign-in, the leaderboard and score reports, and opens
 * store and community pages or the Android share sheet. Start activates the Play Games platform
 * before anything casts Social.Active to it, then signs the user in. Store data comes from the
 * Market that GetCurrentMarket returns, which is the android entry, and the rate link and share
 * text are built from it. ShareImage sends the localized message together with the JPG that
 * ScreenShotController writes.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.IO;
using System;

using GooglePlayGames.BasicApi;
using SmartLocalization;

[Serializable]
public class Market
{
    public string bundleID;
    public string scoreBoardID;
    public string marketUrl;
}

/// <summary>
/// The share subject and message, localized from the keys that the scene sets.
/// </summary>
[Serializable]
public class ScreenShotMessage
{
    public string subjLocalizationID;
    public string messageLocalizationID;

    public string subj
    {
        get { return LanguageManager.Instance.GetTextValue(subjLocalizationID); }
    }

    public string message
    {
        get { return LanguageManager.Instance.GetTextValue(messageLocalizationID); }
    }
}

public class SocialManager : MonoBehaviour
{
    public GameController gameController;
    public ScreenShotMessage screenShotMessage;
    public string facebookPage = "https://www.facebook.com/examplestudio/";
    public string vkontaktePage = "https://vk.com/examplestudio/";
    public string twitterHashTag = "#VOLNA";
    public Market android;
    public Market ios;

    void Start ()
    {
        Market m = GetCurrentMarket();
        GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build();
        GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        // Activate makes Play Games the Social.Active platform, and the cast below relies on that.
        // The current market's leaderboard then becomes the default one for ShowLeaderboardUI.
        GooglePlayGames.PlayGamesPlatform.Activate();


        ((GooglePlayGames.PlayGamesPlatform)Social.Active).SetDefaultLeaderboardForUI(m.scoreBoardID);
        Authenticate();
    }

    private void Authenticate()
    {
        // Authenticates only when the user is not yet signed in. The result is only logged, so
        // other methods learn of it later through Social.localUser.authenticated.
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Debug.Log("Authentication successful");
                    string userInfo = "Username: " + Social.localUser.userName +
                    "\nUser ID: " + Social.localUser.id +
                    "\nIsUnderage: " + Social.localUser.underage;
                    Debug.Log(userInfo);
                }
                else
                    Debug.Log("Authentication failed");
            });
        }
        else
            Debug.Log("Authentication already completed");
    }

    public void ReportScore()
    {
        long score = gameController.controllers.scoreController.currentScore;

        // On any platform other than Android or iPhone, the score is logged and nothing is sent.
        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
        {
            Debug.Log("Submit score for this platform is dummy, so try to submit " + score );
            return;
        }

        Market m = GetCurrentMarket();
        Debug.Log("Submit score to leaderboard: " + m.scoreBoardID);
        // A score is sent only when the user is signed in and the market has a leaderboard id.
        // Otherwise it is dropped with a log line and never retried.
        if (Social.localUser.authenticated && m.scoreBoardID != null)
        {
            Social.ReportScore(score, m.scoreBoardID, (bool success) =>
            {
                if (success)
                    Debug.Log("==iOS GC report score ok: " + score + "\n");
                else
                    Debug.Log("==iOS GC report score Failed: " + m.scoreBoardID + "\n");
            });
        }
        else
        {
            Debug.Log("==iOS GC can't report score, not authenticated\n");
        }
    }


    public void ShowLeaderboardUI()
    {
        Debug.Log("========== show leaderboard ========== ");

        // If the user is not signed in, this starts sign-in instead of showing the leaderboard, so
        // the UI appears only on a later call.
        if (Social.localUser.authenticated)
        {
            // show leaderboard UI
            Social.ShowLeaderboardUI();
        }
        else
        {
            Authenticate();
        }
    }


    public void RateThisApp()
    {
        Application.OpenURL(GetLinkToLocalMarket());
    }

    public void OpenFacebookPage()
    {
        Application.OpenURL(facebookPage);
    }

    public void OpenVkontaktePage()
    {
        Application.OpenURL(vkontaktePage);
    }


    public void ShareImage()
    {
        string message = PrepareShareMessage();
        NativeShare(screenShotMessage.subj, message);
    }




    Market GetCurrentMarket()
    {
        return android;
    }


    string GetLinkToLocalMarket()
    {
        Market m = GetCurrentMarket();
        string link = m.marketUrl;
        // The store link comes from the market's URL template; the {bundle_id} tag is handed to
        // Common.ReplaceTag together with the bundle id.
        Common.ReplaceTag(ref link, "{bundle_id}", m.bundleID);
        return link;
    }


    string PrepareShareMessage()
    {
        // This starts from the localized message text, not the subject. The tags {score},
        // {twitter_hash} and {store_link} are each passed to Common.ReplaceTag with the current
        // score, the hashtag and the store link.
        string subj = screenShotMessage.message;
        Common.ReplaceTag(ref subj, "{score}", gameController.controllers.scoreController.currentScore.ToString() );
        Common.ReplaceTag(ref subj, "{twitter_hash}", twitterHashTag);
        Common.ReplaceTag(ref subj, "{store_link}", GetLinkToLocalMarket());
        return subj;
    }

    



    void NativeShare(string subj, string message)
    {
        Debug.Log("call share via android");

        //create intent
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        // Builds an Android ACTION_SEND intent over JNI with an image MIME type, the subject and
        // the text. The Intent class supplies the extra names as static fields.
        AndroidJavaObject intentObj = new AndroidJavaObject("android.content.Intent");
        intentObj.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));


        // Set type of info for share
        intentObj.Call<AndroidJavaObject>("setType", "image/*");

        // Add subject
        intentObj.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subj);

        // Add some text with all our needed info
        intentObj.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);


        // Saving happens here, so the shared file holds whatever MakeScreenshot last captured.
        string filePath = gameController.controllers.screenShotController.SaveScreenshot();
        
        if (filePath != null)
        {
            // Instance file with our saved image
            AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", filePath);

            //get URI from file
            AndroidJavaClass Uri = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = Uri.CallStatic<AndroidJavaObject>("fromFile", fileObject);

            // The image is attached as EXTRA_STREAM only if the file exists. Otherwise the share
            // still goes out with the subject and text alone.
            bool exist = fileObject.Call<bool>("exists");
            Debug.Log("File exist : " + exist);
            if (exist)
            {
                // Add image (URI)
                intentObj.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            }
            else
            {
                Debug.Log("Can't find screenshot");
            }
        }
        else
        {
            Debug.Log("'ScreenShotController.SaveScreenshot' return null");
        }



        // Start intent
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // The intent is started from Unity's current activity, which hands it to the system to
        // pick an app.
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObj);
    }


}
