using System;
using Advertisements;

/// <summary>
/// The game's two ads: an interstitial after deaths and a rewarded one for more light.
/// </summary>
public static class Ads
{
    private const string DeathPlacement = "death";
    private const string MoreLightPlacement = "moreLight";

    /// <summary>
    /// The callback, which may be null, runs once the ad is closed, or at once when none is ready.
    /// </summary>
    public static void ShowDeathAd(Action callback)
    {
        if (Advertisement.IsReady(DeathPlacement))
        {
            Advertisement.Show(DeathPlacement, result => callback?.Invoke());
        }
        else
        {
            callback?.Invoke();
        }
    }

    public static bool IsMoreLightAdAvailable()
    {
        return Advertisement.IsReady(MoreLightPlacement);
    }

    /// <summary>
    /// Tells the callback whether the ad was watched to the end.
    /// </summary>
    public static void ShowMoreLightAd(Action<bool> callback)
    {
        Advertisement.Show(MoreLightPlacement, result => callback(result == ShowResult.Finished));
    }
}
