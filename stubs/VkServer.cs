// Small replacement of the VK server for the VK plugin stand-in: made-up accounts, their friends and the
// communities' members, read from vk_data.json, answering users.get, friends.get, groups.isMember,
// groups.join and apps.sendRequest in VK's JSON shapes, computed from that state.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;

namespace com.playGenesis.VkUnityPlugin
{
    static class VkServer
    {
        static JsonObject data;
        static int requests;

        static JsonObject Data => data ??= JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "vk_data.json"))).AsObject();

        internal static string FirstAccount() => Data["users"][0]["id"].ToString();

        static JsonNode Account(string id) => Data["users"].AsArray().First(u => u["id"].ToString() == id);

        static JsonObject User(string id)
        {
            JsonObject user = Account(id).DeepClone().AsObject();
            user.Remove("friends");
            return user;
        }

        static JsonArray Members(string groupId) => Data["groups"][groupId].AsArray();

        internal static string Answer(string call, string self)
        {
            string[] parts = call.Split('?');
            var q = (parts.Length > 1 ? parts[1] : "").Split('&', StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split('=')).ToDictionary(p => p[0], p => p.Length > 1 ? Uri.UnescapeDataString(p[1]) : "");
            JsonNode response;
            // A missing query parameter or an unknown id throws here, where VK answers with an
            // error object; users.get also returns every stored field except friends, whatever
            // fields are asked for.
            switch (parts[0])
            {
                case "users.get":
                    response = new JsonArray(q["user_ids"].Split(',').Select(id => (JsonNode)User(id)).ToArray());
                    break;
                case "friends.get":
                    JsonNode[] friends = Account(q["user_id"])["friends"].AsArray()
                        .Select(f => (JsonNode)User(f.ToString())).ToArray();
                    response = new JsonObject { ["count"] = friends.Length, ["items"] = new JsonArray(friends) };
                    break;
                case "groups.isMember":
                    response = Members(q["group_id"]).Any(m => m.ToString() == q["user_id"]) ? 1 : 0;
                    break;
                case "groups.join":
                    Members(q["group_id"]).Add(long.Parse(self));
                    response = 1;
                    break;
                case "apps.sendRequest":
                    Debug.Log("VK: " + q["type"] + " request sent to " + q["user_id"]);
                    // The answer is a count of requests since start, not a request id issued by
                    // VK.
                    response = ++requests;
                    break;
                default:
                    return "{\"error\":{\"error_code\":3,\"error_msg\":\"Unknown method passed\"}}";
            }
            return new JsonObject { ["response"] = response }.ToJsonString();
        }
    }
}
