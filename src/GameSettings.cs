/*
 * Exposes tuning values that are read from Unity Remote Settings each time a property is accessed,
 * so every read reflects the latest fetched value. When a key is absent, the hard-coded default is
 * returned instead.
 */
using UnityEngine;

public static class GameSettings {

    public static int DeathsCountToShowAd {
        get {
            // With no remote value, the count defaults to 4 deaths.
            return UnityEngine.RemoteSettings.GetInt("DeathsCountToShowAd", 4);
        }
    }

    public static float RewardedLightAmount {
        get {
            return UnityEngine.RemoteSettings.GetFloat("RewardedLightAmount", 2f);
        }
    }


    public static float NoAdsPrice {
        get {
            return UnityEngine.RemoteSettings.GetFloat("NoAdsPrice", 0.99f);
        }
    }

    public static float GoldPrice {
        get {
            return UnityEngine.RemoteSettings.GetFloat("GoldPrice", 0.99f);
        }
    }

    public static int GoldInappAmount {
        get {
            return UnityEngine.RemoteSettings.GetInt("GoldInappAmount", 1000);
        }
    }

    public static float TappxChance {
        get {
            return UnityEngine.RemoteSettings.GetFloat("TappxChance", 0.5f);
        }
    }

}
