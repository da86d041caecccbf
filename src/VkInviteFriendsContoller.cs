/*
 * Builds the friend list. StartBuildFriendsList asks the VK API for the signed-in user's friends
 * with the photo_100 field. The reply handler parses the JSON, clears the old list, instantiates
 * one friend prefab per item under content and queues its avatar download. Each invite button
 * sends an app invite request for its friend and is turned off once the call returns, and logout
 * stops the downloads and clears everything.
 */
using com.playGenesis.VkUnityPlugin;
using Facebook.MiniJSON;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists the signed-in user's VK friends, each with a name, an avatar and an invite button.
/// </summary>
public class VkInviteFriendsContoller : MonoBehaviour
{
    public GameObject content;
    public GameObject friendPrefab;
    public float space = 100f;

    private AvatarDownloadQuery avatarQuery = new AvatarDownloadQuery();
    private List<GameObject> friends = new List<GameObject>();

    public void StartBuildFriendsList()
    {
        string url = "friends.get?user_id=" + VkApi.currentToken.user_id + "&fields=photo_100";
        VkApi.VkApiInstance.Call(url, OnFriendsLoaded);
    }

    void OnFriendsLoaded(VkResponseRaw arg1, object[] arg2)
    {
        var dict = Json.Deserialize(arg1.text) as Dictionary<string, object>;
        var items = (List<object>)((Dictionary<string, object>)dict["response"])["items"];

        ClearList();
        foreach (object item in items)
        {
            VKUser user = VKUser.Deserialize(item);
            GameObject go = Instantiate(friendPrefab);
            go.transform.SetParent(content.transform);
            // Rows stack downwards by space: with the default 100, the third friend (Count 2) sits
            // at y = -200.
            go.transform.localPosition = new Vector3(0f, -friends.Count * space);
            go.transform.Find("Name").GetComponent<Text>().text = user.first_name + " " + user.last_name;

            Button invite = go.transform.Find("Invite").GetComponent<Button>();
            // Copied to a local per item so that each listener keeps its own friend's id.
            long userId = user.id;
            invite.onClick.AddListener(() => { Invite(userId, invite); });

            avatarQuery.AddToQuery(new AvatarDownloadQuery.QueryElement { url = user.photo_100, image = go.transform.Find("Avatar").GetComponent<Image>() });
            friends.Add(go);
        }
        avatarQuery.Run(this);
    }

    void Invite(long userId, Button invite)
    {
        string url = "apps.sendRequest?user_id=" + userId + "&type=invite";
        VkApi.VkApiInstance.Call(url, (response, args) => { invite.interactable = false; });
    }

    public void OnUserLogout()
    {
        // The downloads are stopped before ClearList destroys the rows that hold their Image
        // targets.
        avatarQuery.Stop(this);
        ClearList();
    }

    void ClearList()
    {
        for (int i = 0; i < friends.Count; i++)
        {
            Destroy(friends[i]);
        }
        friends.Clear();
        avatarQuery.ClearQuery();
    }
}
