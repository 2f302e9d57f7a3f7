// Stand-in for the ad SDK: no ad network here. An ad is always ready, and an ad shown is reported
// watched to the end.
using System;
using UnityEngine;

namespace Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId) => true;

        public static void Show(string placementId, Action<ShowResult> resultCallback)
        {
            Debug.Log("Advertisement: shown " + placementId);
            resultCallback(ShowResult.Finished);
        }
    }
}
