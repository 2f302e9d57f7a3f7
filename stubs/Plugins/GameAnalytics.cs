// Stand-in for the analytics SDK: it sends nothing anywhere and prints each event it is sent.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Start,
        Complete,
        Fail,
    }

    public static class GameAnalytics
    {
        private static bool initialized;

        public static void Initialize()
        {
            initialized = true;
            Debug.Log("GameAnalytics: initialized");
        }

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02 = "", float value = 0f) =>
            Send($"progression {status} {progression01} {progression02} {value:0.##}");

        public static void NewDesignEvent(string eventId, float value = 0f) => Send($"design {eventId} {value:0.##}");

        /// <summary>Events sent before Initialize are dropped, as the SDK drops them.</summary>
        private static void Send(string analyticsEvent) =>
            Debug.Log(initialized ? "GameAnalytics: " + analyticsEvent : "GameAnalytics: not initialized, dropped " + analyticsEvent);
    }
}
