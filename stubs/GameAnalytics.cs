// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): each design event is printed.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName) => Debug.Log("GameAnalytics: " + eventName);
        public static void NewDesignEvent(string eventName, float eventValue) => Debug.Log("GameAnalytics: " + eventName + " = " + eventValue);
    }
}
