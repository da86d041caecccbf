// Stand-in for the VK plugin (com.playGenesis.VkUnityPlugin), a sign-in and social service: Login signs
// the first account of vk_data.json in, and Call answers from VkServer, the small replacement of the
// VK server below, at once.
using System;
using System.Collections.Generic;

namespace com.playGenesis.VkUnityPlugin
{
    public class VkResponseRaw
    {
        public string text;
    }

    public class VKToken
    {
        public string user_id;
    }

    public class VKUser
    {
        public long id;
        public string first_name;
        public string last_name;
        public string photo_100;

        public static VKUser Deserialize(object user)
        {
            Dictionary<string, object> d = (Dictionary<string, object>)user;
            return new VKUser
            {
                id = (long)d["id"],
                first_name = (string)d["first_name"],
                last_name = (string)d["last_name"],
                photo_100 = d.GetValueOrDefault("photo_100") as string
            };
        }
    }

    public class VkApi
    {
        public static VkApi VkApiInstance { get; } = new VkApi();
        public static VKToken currentToken = new VKToken();

        public event Action LoggedIn;
        public event Action LoggedOut;

        public bool isUserLoggedIn { get; private set; }

        /// <summary>
        /// Signs in at once with no VK authorization step, and the token holds only user_id, while
        /// the real plugin authorizes through VK and keeps an access token as well.
        /// </summary>
        public void Login()
        {
            currentToken.user_id = VkServer.FirstAccount();
            isUserLoggedIn = true;
            LoggedIn?.Invoke();
        }

        public void Logout()
        {
            currentToken.user_id = null;
            isUserLoggedIn = false;
            LoggedOut?.Invoke();
        }

        public void Call(string methodAndQuery, Action<VkResponseRaw, object[]> callback, params object[] args)
        {
            callback(new VkResponseRaw { text = VkServer.Answer(methodAndQuery, currentToken.user_id) }, args);
        }
    }
}
