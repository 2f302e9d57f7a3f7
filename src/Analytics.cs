/*
 * Each method turns one game event into a single GameAnalytics call and keeps no state, so the
 * calls can come in any order. Level events put the level name in the first progression slot and
 * pass the light left as the event's value. Infinite levels also put the level number in the
 * second slot. Exits, secrets and the other actions go out as design events, whose ids join a
 * fixed prefix and any names with colons.
 */
using GameAnalyticsSDK;

/// <summary>
/// Sends the game's events to the analytics SDK: progression events for the levels, design events
/// for the rest.
/// </summary>
public static class Analytics
{
    public static void LevelStart(string levelName)
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, levelName);
    }

    public static void LevelComplete(string levelName, float lightLeft)
    {
        // Plain levels have no second progression, so the empty string fills that slot and
        // lightLeft can still go out as the value.
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, levelName, string.Empty, lightLeft);
    }

    public static void LevelFail(string levelName, float lightLeft)
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, levelName, string.Empty, lightLeft);
    }

    public static void LevelExit(string levelName)
    {
        GameAnalytics.NewDesignEvent("LevelExit:" + levelName);
    }

    public static void InfiniteLevelStart(string levelName, int level)
    {
        // The level number becomes the second progression, so level 3 goes out as "3" under the
        // same level name.
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, levelName, level.ToString());
    }

    public static void InfiniteLevelComplete(string levelName, int level, float lightLeft)
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, levelName, level.ToString(), lightLeft);
    }

    public static void InfiniteLevelFail(string levelName, int level, float lightLeft)
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, levelName, level.ToString(), lightLeft);
    }

    public static void InfiniteLevelExit(string levelName, int level)
    {
        // A level name L at level 4 gives the id InfiniteLevelExit:L:4.
        GameAnalytics.NewDesignEvent("InfiniteLevelExit:" + levelName + ":" + level);
    }

    public static void SecretFound(string secretName)
    {
        GameAnalytics.NewDesignEvent("SecretFound:" + secretName);
    }

    public static void Shared()
    {
        GameAnalytics.NewDesignEvent("Shared");
    }

    public static void MoreLightAdClicked()
    {
        GameAnalytics.NewDesignEvent("MoreLightAdClicked");
    }

    public static void MoreLightNoAdClicked()
    {
        GameAnalytics.NewDesignEvent("MoreLightNoAdClicked");
    }

    public static void NoAdsClicked()
    {
        GameAnalytics.NewDesignEvent("NoAdsClicked");
    }

    public static void BuyGoldClicked()
    {
        GameAnalytics.NewDesignEvent("BuyGoldClicked");
    }

    public static void RateUsClicked()
    {
        GameAnalytics.NewDesignEvent("RateUsClicked");
    }
}
