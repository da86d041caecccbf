// Stand-in for the engine's bridges to the device and its social platform: AndroidJavaClass and
// AndroidJavaObject (only what a share intent needs; startActivity prints the intent) and Social, which
// forwards to the active ISocialPlatform (UnityEngine.SocialPlatforms).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        string id { get; }
        bool underage { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active.localUser;

        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }

    public class AndroidJavaObject
    {
        protected readonly string className;
        readonly object[] args;
        string action, type;
        readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            this.args = args;
        }

        public T Call<T>(string method, params object[] callArgs) => (T)Invoke(method, callArgs);
        public void Call(string method, params object[] callArgs) => Invoke(method, callArgs);

        object Invoke(string method, object[] callArgs)
        {
            switch (className + "." + method)
            {
                case "android.content.Intent.setAction":
                    action = (string)callArgs[0];
                    return this;
                case "android.content.Intent.setType":
                    type = (string)callArgs[0];
                    return this;
                case "android.content.Intent.putExtra":
                    extras[(string)callArgs[0]] = callArgs[1];
                    return this;
                case "java.io.File.exists":
                    return File.Exists((string)args[0]);
                case "android.app.Activity.startActivity":
                    Debug.Log("startActivity: " + callArgs[0]);
                    return null;
            }
            // Any other class and method throws here, where Unity would invoke the named Java
            // method through JNI.
            throw new NotSupportedException(className + "." + method);
        }

        public override string ToString() => className switch
        {
            "java.io.File" => (string)args[0],
            "android.net.Uri" => "file://" + args[0],
            "android.content.Intent" => "Intent { action=" + action + ", type=" + type
                + string.Concat(extras.Select(e => ", " + e.Key + "=" + e.Value)) + " }",
            _ => className
        };
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string field) => (T)(field switch
        {
            "currentActivity" => new AndroidJavaObject("android.app.Activity"),
            _ when field.StartsWith("ACTION_") => (object)("android.intent.action." + field.Substring(7)),
            _ => "android.intent.extra." + field.Substring(6)
        });

        /// <summary>
        /// Every static call gives an android.net.Uri of its first argument, whatever the class or
        /// method, where Unity calls the named Java static method.
        /// </summary>
        public T CallStatic<T>(string method, params object[] callArgs) =>
            (T)(object)new AndroidJavaObject("android.net.Uri", callArgs[0].ToString());
    }
}
