/*
 * Initializes the GameAnalytics SDK when this object's Start runs.
 */
using GameAnalyticsSDK;
using UnityEngine;

public class StartGameAnalytics : MonoBehaviour {
    private void Start() {
        GameAnalytics.Initialize();
    }
}
