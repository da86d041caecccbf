/*
 * Ties the game's VK sign-in to its UI. It toggles the logged-in and logged-out object groups,
 * shows the user's name and avatar, and handles joining two communities. On the first frame,
 * VkApiController subscribes to the VK login events and syncs with the current state. A login
 * loads the user, after which each CommunitySettings asks VK whether the user is a member. Join
 * buttons either open a joined community's page or ask for confirmation and send groups.join,
 * whose reply updates the join status.
 */
using com.playGenesis.VkUnityPlugin;
using Facebook.MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

[Serializable]
public class CommunitySettings
{
    public string groupId;
    public string url;
    public string inviteMessageLocalizationID;

    [HideInInspector]
    public JoinStatus joinStatus;

    public enum JoinStatus
    {
        Unknown,
        Joined,
        NotJoined
    }



    /// <summary>
    /// VK is asked only while the status is Unknown, so each community is queried once per login,
    /// and EndWorkingWithVk resets it. The user id in the query comes from VkApi.currentToken.
    /// </summary>
    public void UpdateJoinStatus(string user_id)
    {
        groupId = groupId.Trim();
        if (joinStatus == JoinStatus.Unknown)
        {
            string url = "groups.isMember?group_id=" + groupId + "&user_id=" + VkApi.currentToken.user_id + "&extended=0";
            VkApi.VkApiInstance.Call(url, OnResponceGet);
        }
    }

    public void OnResponceGet(VkResponseRaw arg1, object[] arg2)
    {
        // The reply's response field is read as a long. 0 means not a member, 1 means a member,
        // and anything else leaves the status Unknown.
        Dictionary<string, object> dict = Json.Deserialize(arg1.text) as Dictionary<string, object>;
        long resp = (long)dict["response"];
        if (resp == 0)
        {
            this.joinStatus = JoinStatus.NotJoined;
        }
        else if (resp == 1)
        {
            this.joinStatus = JoinStatus.Joined;
        }
        else
        {
            this.joinStatus = JoinStatus.Unknown;
        }


        // The page opens only when arg2 holds exactly one element and that element is true. The
        // join request passes true; the membership query passes nothing. Here, url is the
        // community's url field.
        if (arg2.Length == 1)
        {
            bool needOpenLink = (bool)arg2[0];
            if (needOpenLink)
            {
                Application.OpenURL(url);
            }
        }
    }


    public void Reset()
    {
        joinStatus = JoinStatus.Unknown;
    }
}


public class VkApiController : MonoBehaviour
{
    public GameController gameController;

    [Header("Community")]
    public CommunitySettings vkGames;
    public CommunitySettings thisGameComunity;


    [Header("Buttons and UI")]
    public GameObject[] vkNotLogin;
    public GameObject[] vkLoginSet;
    public Text userNameAndSurname;
    public Image avatar;


    [Header("Dialogs")]
    public ConfirmationDialogController confirmationDialog;


    private bool isFirstUpdate = true;


    void Update()
    {
        // Runs once. OnDestroy removes the handlers again, so the VK instance stops calling into a
        // destroyed component.
        if (isFirstUpdate)
        {
            isFirstUpdate = false;
            VkApi.VkApiInstance.LoggedIn += StartWorkingWithVk;
            VkApi.VkApiInstance.LoggedOut += EndWorkingWithVk;

            if (VkApi.VkApiInstance.isUserLoggedIn)
            {
                StartWorkingWithVk();
            }
            else
            {
                EndWorkingWithVk();
            }
        }
    }

    void OnDestroy()
    {
        VkApi.VkApiInstance.LoggedIn -= StartWorkingWithVk;
        VkApi.VkApiInstance.LoggedOut -= EndWorkingWithVk;
    }

    void StartWorkingWithVk()
    {
        gameController.controllers.gameAnalyticsController.OnVkLogin();
        Common.ControlGameObjectsGroup(ref vkNotLogin, false);
        Common.ControlGameObjectsGroup(ref vkLoginSet, true);
        // The friends list is handled only when a VkInviteFriendsContoller sits on the same
        // GameObject.
        VkInviteFriendsContoller ifc = gameObject.GetComponent<VkInviteFriendsContoller>();
        if (ifc)
        {
            ifc.StartBuildFriendsList();
        }
        StartLoadUserInfo();

    }

    void EndWorkingWithVk()
    {
        Common.ControlGameObjectsGroup(ref vkNotLogin, true);
        Common.ControlGameObjectsGroup(ref vkLoginSet, false);
        VkInviteFriendsContoller ifc = gameObject.GetComponent<VkInviteFriendsContoller>();
        if (ifc)
        {
            ifc.OnUserLogout();
        }

        vkGames.Reset();
        thisGameComunity.Reset();
    }

    public void LoginButton()
    {
        VkApi.VkApiInstance.Login();
    }

    public void LogOutButton()
    {
        VkApi.VkApiInstance.Logout();
    }
    void StartLoadUserInfo()
    {
        //get info about me
        string url = "users.get?user_ids=" + VkApi.currentToken.user_id + "&fields=photo_100&name_case=nom";
        VkApi.VkApiInstance.Call(url, OnUserInfoLoaded);
    }


    void OnUserInfoLoaded(VkResponseRaw arg1, object[] arg2)
    {
        var dict = Json.Deserialize(arg1.text) as Dictionary<string, object>;

        var response = (List<object>)dict["response"];
        // The request names a single user; any other count leaves the name, avatar and join
        // statuses as they were.
        if (response.Count != 1)
        {
            return;
        }

        VKUser user = VKUser.Deserialize(response[0]);
        userNameAndSurname.text = user.first_name + " " + user.last_name;

        string avatarURL = user.photo_100;
        if (!String.IsNullOrEmpty(avatarURL))
        {
            StartCoroutine(DownloadAvatar(avatarURL));
        }

        //get current user (me) and other community status
        vkGames.UpdateJoinStatus(VkApi.currentToken.user_id);
        thisGameComunity.UpdateJoinStatus(VkApi.currentToken.user_id);
    }


    IEnumerator DownloadAvatar(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (String.IsNullOrEmpty(www.error))
        {
            Sprite spr = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f), 100f);
            avatar.sprite = spr;
        }
        www.Dispose();
        yield return null;
    }

    void JoinComunityLogic(ref CommunitySettings comunity)
    {
        if (VkApi.VkApiInstance.isUserLoggedIn)
        {
            // Members go straight to the page. Others see the localized invite in a dialog, with
            // the community passed along so OnUIClickYES knows which one to join.
            if (comunity.joinStatus == CommunitySettings.JoinStatus.Joined)
            {
                Application.OpenURL(comunity.url);
            }
            else
            {
                ConfirmationDialogController.CallbackDelegate OnYesClicked = OnUIClickYES;
                string text = LanguageManager.Instance.GetTextValue(comunity.inviteMessageLocalizationID);
                confirmationDialog.Show(text, OnYesClicked, new object[] { comunity });
            }

        }
        else
        {
            // When the user is not signed in, the button starts login, and the join logic runs
            // only on a later press.
            VkApi.VkApiInstance.Login();
        }
    }


    public void OnVkGamesJoin()
    {
        JoinComunityLogic(ref vkGames);
    }




    public void OnVkThisGameGroupJoin()
    {
        JoinComunityLogic(ref thisGameComunity);
    }




    void OnUIClickYES(object[] param)
    {
        // The dialog's parameters must be exactly the one community set in JoinComunityLogic;
        // anything else is ignored.
        if (param == null)
            return;

        if (param.Length != 1)
            return;

        CommunitySettings comunity = (CommunitySettings)param[0];

        string url = "groups.join?group_id=" + comunity.groupId;
        VkApi.VkApiInstance.Call(url, comunity.OnResponceGet, true);
    }

}
