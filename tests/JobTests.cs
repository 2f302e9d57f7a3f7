/*
 * Plays the game through the Session base, one job per test. Each test gives Setup pairs of level
 * name and map text, starts with Host.Start or Play, drives input with Host.Press, Touch and Click
 * and the Walk and Tap helpers, and moves game time on with Host.Wait or Host.Step. The checks
 * read scene names from Loaded, counts from Logged, live objects found through Engine.Live and
 * Host.Find, and the progress kept in Data. Switches such as Social.SignInSucceeds and
 * Billing.Store.Pays are turned on partway through a test, so the checks before the switch cover
 * the refused path and those after it cover the granted one.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>One test for each job of the game, played as a player would.</summary>
public class JobTests : Session
{
    /// <summary>
    /// Only objects active in the hierarchy count, which also leaves out destroyed ones. The name
    /// must match exactly, so a copy whose name gained a suffix such as (Clone) is not found.
    /// </summary>
    private static bool Has(string name) => Engine.Live().Any(go => go.activeInHierarchy && go.name == name);

    /// <summary>
    /// If the object found has no TextMesh, GetComponent gives null and reading text throws,
    /// failing the test on that line.
    /// </summary>
    private static string Text(string name) => Host.Find(name).GetComponent<TextMesh>().text;

    /// <summary>
    /// Takes every live object that has a LevelTorch, active or not, and sorts by descending y,
    /// then ascending x. Torches at (0, 0), (11, 9) and (0, 9) come out as (0, 9), (11, 9), (0, 0),
    /// so index 0 is the leftmost torch of the highest row.
    /// </summary>
    private static LevelTorch[] Torches() =>
        Engine.Live().Select(go => go.GetComponent<LevelTorch>()).Where(t => t != null).OrderBy(t => -t.transform.position.y).ThenBy(t => t.transform.position.x).ToArray();

    /// <summary>
    /// The index follows the order in which the children were parented, because Transform
    /// enumerates a copy of its child list in insertion order.
    /// </summary>
    private static Transform Child(LevelTorch torch, int index) => torch.transform.Cast<Transform>().ElementAt(index);

    private static void Tap(string name)
    {
        Host.Touch(name);
        Host.Untouch();
        Host.Wait(0.5f);
    }

    [Fact]
    public void LogoFadesInAndAKeySkipsToTheMenu()
    {
        Setup();
        Host.Start();
        Host.Wait(1.6f);
        Assert.Equal("Logo", Loaded);
        Host.Press(KeyCode.Space);
        Host.Wait(0.2f);
        Assert.Equal("Menu", Loaded);
        // The waits add up to 1.8 s, so a clock still under 3 s shows that the menu came soon
        // after the Space key.
        Assert.True(Time.time < 3f);
    }

    [Fact]
    public void MenuHeroWalksOntoTheTorchesThatOpenTheHubAndClassic()
    {
        Setup("Hub", "@.", "Classic001", "@.E");
        Host.Start();
        Host.Press(KeyCode.Space);
        Host.Wait(1);
        // Start-up logs one analytics start and one refused sign-in, because Social.SignInSucceeds
        // is still off.
        Assert.Equal(1, Logged("GameAnalytics: initialized"));
        Assert.Equal(1, Logged("Social: sign-in refused"));
        var pad = Host.Find("Controller").GetComponent<SpriteRenderer>();
        // Thirty single frames with the pad idle show exactly two distinct sprite names, so the
        // pad changes image on its own.
        Assert.Equal(2, Enumerable.Range(0, 30).Select(_ => { Host.Step(1); return pad.sprite.name; }).Distinct().Count());

        Social.SignInSucceeds = true;
        Host.Click("GooglePlayButton");
        Assert.False(Has("GooglePlayButton"));

        Host.Touch("Controller", 12, 0);
        Host.Wait(0.1f);
        Host.Untouch();
        Host.Wait(0.5f);
        // 16.5 matches the centre of cell 1 on an 11-unit grid that starts at 0 (1 × 11 + 11 / 2).
        // The release puts the pad back on PadNone.
        Assert.Equal(16.5f, Host.Find("MenuPlayer").transform.position.x);
        Assert.Equal("PadNone", pad.sprite.name);
        Walk(KeyCode.RightArrow);
        Host.Wait(3);
        Assert.Equal("Game+Hub", Loaded);

        // Escape takes the hub back to the menu, where two steps left reach the torch that loads
        // Classic001.
        Host.Press(KeyCode.Escape);
        Host.Wait(1);
        Walk(KeyCode.LeftArrow, 2);
        Host.Wait(3);
        Assert.Equal("Game+Classic001", Loaded);
    }

    [Fact]
    public void LevelIsLostOffTheFloorRestartedAndWonOnTheEndTorch()
    {
        // The second map line holds one cell below the start. The first step down stays on it and
        // the second leaves the floor.
        Setup("Extended001", "@.E\n.", "Extended002", "@...........E");
        Play(LevelManager.GameMode.Extended, 1);
        Assert.Equal("Game+Extended001", Loaded);
        Assert.Equal("Level #1", Text("TextNotification"));
        Assert.Equal(Cell(0, 0), Hero);

        Walk(KeyCode.DownArrow, 2);
        Assert.True(LevelManager.Instance.Lost);
        Assert.True(Has("LoseText"));
        Host.Press(KeyCode.Space);
        Host.Wait(1);
        Assert.False(LevelManager.Instance.Lost);
        Assert.Equal(Cell(0, 0), Hero);

        Walk(KeyCode.RightArrow, 2);
        Host.Wait(3);
        Host.Click("NextLevelButton");
        Host.Wait(1);
        Assert.Equal("Game+Extended002", Loaded);
        Walk(KeyCode.RightArrow, 5);
        Host.Wait(2);
        // The last argument is a number of decimal places, not a tolerance. Both values are
        // rounded to one decimal before comparing, so 60.04 and 59.96 pass as 60.0 but 60.2 would
        // not.
        Assert.Equal(Hero.x, Host.Find("Main Camera").transform.position.x, 1);
        Assert.Equal(Hero.x, Host.Find("AudioListener").transform.position.x, 1);
        // Changing the follower's offset while the game runs moves the listener, within a second,
        // to the hero's z plus that offset, here 10 units less.
        Host.Find("AudioListener").GetComponent<FloatingAudioListenerFollower>().offset = new Vector3(0, 0, -10);
        Host.Wait(1);
        Assert.Equal(Hero.z - 10, Host.Find("AudioListener").transform.position.z, 1);
    }

    [Fact]
    public void TorchLightsDrainsAndRunsOutIntoTheExtraLightButton()
    {
        Setup("Extended001", "@.E");
        Play(LevelManager.GameMode.Extended, 1);
        var torch = Host.Find("Torch").transform;
        var rest = torch.localPosition;
        Host.Wait(0.3f);
        // Without any input, the torch has a different local position after 0.3 s.
        Assert.NotEqual(rest, torch.localPosition);
        Assert.True(Has("ToggleLightText"));

        Host.Touch("Torch");
        Host.Wait(1);
        Assert.True(GameLight.Instance.IsLightOn);
        Assert.Equal(1f, Host.Find("LevelTilemap").GetComponent<UnityEngine.Tilemaps.Tilemap>().color.a);
        Assert.Equal("9.0", Text("LightLeft"));
        Assert.False(Has("ToggleLightText"));
        // The release switches the light off at once; there is no wait before the check.
        Host.Untouch();
        Assert.False(GameLight.Instance.IsLightOn);

        Host.Press(KeyCode.Space);
        // Holding Space for 10 s uses up all the light. The light then goes off and WatchAdButton
        // has slid to y 20, and a further Space no longer lights the torch.
        Host.Wait(10);
        Assert.Equal(0f, GameLight.Instance.lightLeft);
        Assert.False(GameLight.Instance.IsLightOn);
        Assert.Equal(20f, Host.Find("WatchAdButton").transform.localPosition.y, 2);
        Host.Press(KeyCode.Space);
        Assert.False(GameLight.Instance.IsLightOn);

        // The rewarded ad brings lightLeft from 0 to exactly GameSettings.RewardedLightAmount and
        // hides the button.
        Tap("WatchAdButton");
        Assert.Equal(1, Logged("Advertisement: shown moreLight"));
        Assert.Equal(GameSettings.RewardedLightAmount, GameLight.Instance.lightLeft);
        Assert.False(Has("WatchAdButton"));
    }

    [Fact]
    public void LevelObjectsReactToTheHero()
    {
        Setup("Extended001", "@cu$bH.", "Extended002", "@.G", "Extended003", "@o..ov", "Extended004", "@r");
        Play(LevelManager.GameMode.Extended, 1);
        Walk(KeyCode.RightArrow);
        // At(x, 0) reads the level object in that cell of the single row; the hero starts at x 0.
        Assert.True(((Candle)At(1, 0)).IsLit);
        Assert.Equal("LightFlame", SoundManager.Instance.GetComponent<AudioSource>().lastOneShot.name);
        Assert.False(At(5, 0).Walkable);
        // Two more steps make the cell at x 5 walkable and raise the gold above zero, and the
        // displayer shows the same number as Data.GoldCoins.
        Walk(KeyCode.RightArrow, 2);
        Assert.True(At(5, 0).Walkable);
        Assert.True(Data.GoldCoins > 0);
        Assert.Equal(Data.GoldCoins.ToString(), Text("GoldCoinsDisplayer"));
        Walk(KeyCode.RightArrow, 2);
        Assert.False(At(4, 0).Walkable);
        Walk(KeyCode.RightArrow);
        Assert.False(LevelManager.Instance.Lost);

        Play(LevelManager.GameMode.Extended, 2);
        Walk(KeyCode.RightArrow);
        Assert.False(LevelManager.Instance.Lost);
        // The step onto the cell is survived at first; the loss comes within the next two seconds.
        Host.Wait(2);
        Assert.True(LevelManager.Instance.Lost);

        Play(LevelManager.GameMode.Extended, 3);
        Walk(KeyCode.RightArrow);
        // Without the two abilities, the step right leaves the hero on the start cell. After one
        // frame to take up the new flags, two presses carry the hero from x 0 to x 5.
        Assert.Equal(Cell(0, 0), Hero);
        Data.IsCanTeleportBetweenFountains = true;
        Data.IsCanDoTheLeapOfFate = true;
        Host.Step(1);
        Walk(KeyCode.RightArrow, 2);
        Assert.Equal(Cell(5, 0), Hero);
        Assert.False(LevelManager.Instance.Lost);

        // Play runs while the current culture writes decimals with a comma and groups digits with
        // a dot, so any culture-dependent parsing during loading meets those separators. The old
        // culture is restored right after, so the rest of the run sees it again.
        var culture = CultureInfo.CurrentCulture;
        var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma;
        Play(LevelManager.GameMode.Extended, 4);
        CultureInfo.CurrentCulture = culture;
        Walk(KeyCode.RightArrow);
        Assert.False(LevelManager.Instance.Lost);
        Host.Wait(2);
        Assert.True(LevelManager.Instance.Lost);
    }

    [Fact]
    public void SpiritLeadsToTheCandleThenGrantsThePowerAtItsEnd()
    {
        Setup("Extended005", "@.c.s.e");
        Play(LevelManager.GameMode.Extended, 5);
        Host.Wait(1.5f);
        // Precision 0 rounds both x values to whole units, so the spirit must be over the candle's
        // column.
        Assert.Equal(Cell(2, 0).x, GameObject.FindGameObjectWithTag("Spirit").transform.position.x, 0);
        Walk(KeyCode.RightArrow, 2);
        Host.Wait(2);
        Assert.True(GameLight.Instance.IsAlwaysOn);
        // Four more steps after the candle reach the end of the row, grant wall breaking and fill
        // the power window.
        Walk(KeyCode.RightArrow, 4);
        Assert.True(Data.IsCanBreakWalls);
        Assert.Equal("Power Achieved!", Text("Title"));
        Assert.Equal("Wall Breaker", Text("Text"));
        Host.Wait(1);
        Assert.Equal(NotificationWindow.NotificationWindowState.SHOWING, NotificationWindow.Instance.WindowState);
        Assert.Null(GameObject.FindGameObjectWithTag("Spirit"));
    }

    [Fact]
    public void SecretIsRecordedReportedAndShared()
    {
        // The first map line binds 'a' to SecretAnchor, so one step right lands on the secret.
        Setup("Extended001", "a=SecretAnchor\n@a.E", "Hub", "@.");
        Play(LevelManager.GameMode.Extended, 1);
        Walk(KeyCode.RightArrow);
        Assert.Equal(Secrets.SecretState.NEW_FOUND, Data.Secrets["Anchor"]);
        Assert.Equal(1, Logged("design SecretFound:Anchor"));
        // The analytics event is sent, but no achievement is reported while sign-in is still off.
        Assert.Equal(0, Logged("ACHIEVEMENT_ID_ANCHOR"));
        Assert.Equal("Anchor", NotificationWindow.Instance.CurrentSecretName);
        Host.Wait(1);
        Assert.Equal(30f, Host.Find("ShareButton").transform.localPosition.y, 2);
        Tap("ShareButton");
        Assert.Equal(1, Logged("I found the secret 'Anchor'"));
        Assert.Equal(1, Logged("screenshot.png"));

        Play(LevelManager.GameMode.Custom, 0, "Hub");
        Host.Click("SecretsButton");
        Assert.Equal("Secrets", Loaded);

        // While signed out, the Secrets button opens the Secrets scene. After a successful
        // sign-in, the same button shows the achievements instead.
        Social.SignInSucceeds = true;
        Social.localUser.Authenticate(_ => { });
        Play(LevelManager.GameMode.Custom, 0, "Hub");
        Host.Click("SecretsButton");
        Assert.Equal(1, Logged("Social: achievements shown"));
    }

    [Fact]
    public void HubTorchesAreLitByProgressAndPowersAndStartTheirLevels()
    {
        // The lines with '=' bind 1, 2, p and q to torches. Reading the map lines top to bottom
        // and each left to right gives q, 1, 2, p, the order in which the expected numbers are
        // listed.
        Setup("Hub", "1=torch Extended 1\n2=torch Extended 2\np=torch Custom 0 Present1\nq=torch Custom 0 Present2\n@q1\n.2p", "Extended001", "@.");
        Play(LevelManager.GameMode.Custom, 0, "Hub");
        Data.ExtendedLevel = 2;
        Play(LevelManager.GameMode.Custom, 0, "Hub");
        Assert.True(Has("NoAdsButton"));
        string Number(LevelTorch torch) => Child(torch, 0).GetComponent<TextMesh>().text;
        var torches = Torches();
        Assert.Equal(new[] { "", "1", "2", "?" }, torches.Select(Number));
        Assert.Equal(Color.red, Child(torches[2], 0).GetComponent<TextMesh>().color);
        Assert.True(Child(torches[2], 1).gameObject.activeSelf);
        Assert.True(Child(torches[3], 2).gameObject.activeSelf);

        // With both powers the first and last torches swap labels, so the labels depend on the
        // powers held as well as on progress.
        Data.IsHavePowerOfLove = true;
        Data.IsCanBreakWalls = true;
        Play(LevelManager.GameMode.Custom, 0, "Hub");
        torches = Torches();
        Assert.Equal(new[] { "?", "1", "2", "" }, torches.Select(Number));
        Assert.True(Child(torches[0], 3).gameObject.activeSelf);

        // With wall breaking off again, each step right starts a load: the first reloads the hub
        // and the second opens Extended001.
        Data.IsCanBreakWalls = false;
        Play(LevelManager.GameMode.Custom, 0, "Hub");
        Walk(KeyCode.RightArrow);
        Host.Wait(3);
        Assert.Equal("Game+Hub", Loaded);
        Walk(KeyCode.RightArrow);
        Host.Wait(3);
        Assert.Equal("Game+Extended001", Loaded);
    }

    [Fact]
    public void EndlessLobbyLeadsToGeneratedLevelsAndTheLastHasTheSpirit()
    {
        Setup("Hub", "@.");
        Play(LevelManager.GameMode.Custom, 0, "Hub");
        // A best level of 15 gives the second torch a gold cost of 50 and a red rich-text caption
        // for Level 10, while the lobby starts on level 1 of 20.
        Data.Present1BestLevel = 15;
        Play(LevelManager.GameMode.Custom, 0, "Present1");
        Assert.Equal("Level 1 out of 20", Text("TextNotification"));
        Assert.True(Has("BuyGoldButton"));
        var torches = Torches();
        Assert.Equal(2, torches.Length);
        Assert.Equal(50, torches[1].GoldCost);
        Assert.Equal("<color=red>Level 10</color>\n   50", Text("GoldCostCaption(Clone)"));

        Walk(KeyCode.RightArrow, 3);
        Host.Wait(3);
        Assert.Equal(2, Data.Present1Level);
        Assert.Equal("Level 2 out of 20", Text("TextNotification"));
        Assert.False(Has("BuyGoldButton"));
        Assert.False(LevelManager.Instance.Lost);

        // On the last generated level there are six candles, the spirit's end and no torch.
        Data.Present1Level = DataManager.PRESENT_1_LEVELS_AMOUNT;
        Play(LevelManager.GameMode.Custom, 0, "Present1");
        Assert.Equal(6, GameObject.FindGameObjectsWithTag("Candle").Length);
        Assert.NotNull(GameObject.FindGameObjectWithTag("SpiritEnd"));
        Assert.Empty(Torches());
    }

    [Fact]
    public void EndWindowOffersRateUsOrNoAdsAndExitsToTheHub()
    {
        Setup("Extended001", "@E", "Hub", "@.");
        Play(LevelManager.GameMode.Extended, 1);
        // IsRateUs is set between two plays, and only the second play is checked. With the rating
        // done, the end window offers no-ads instead, and the unpaid store leaves it unbought.
        Data.IsRateUs = true;
        Play(LevelManager.GameMode.Extended, 1);
        Walk(KeyCode.RightArrow);
        Host.Wait(3);
        Assert.False(Has("RateUsButton"));
        Tap("WindowNoAdsButton");
        Assert.Equal(1, Logged("Store: no_ads not paid"));

        Data.IsRateUs = false;
        // With no-ads owned and no rating yet, the window offers the rating. Clicking it opens the
        // store page and records the rating.
        Data.IsNoAds = true;
        Play(LevelManager.GameMode.Extended, 1);
        Walk(KeyCode.RightArrow);
        Host.Wait(3);
        Assert.Equal(EndgameWindow.EndgameWindowState.ENTER, EndgameWindow.Instance.WindowState);
        Assert.False(Has("WindowNoAdsButton"));
        Host.Click("RateUsButton");
        Assert.Equal(1, Logged("OpenURL: market://"));
        Assert.True(Data.IsRateUs);
        Assert.False(Has("ShakingRateUsText"));
        Host.Click("EndgameWindowExitButton");
        Host.Wait(1);
        Assert.Equal("Game+Hub", Loaded);
    }

    [Fact]
    public void PurchasesAreUnpaidUntilTheTestMakesTheStorePay()
    {
        Setup("Hub", "@.");
        Play(LevelManager.GameMode.Custom, 0, "Hub");
        Data.IsRateUs = true;
        Play(LevelManager.GameMode.Custom, 0, "Hub");
        Assert.Equal(2, Engine.Live().Count(go => go.activeInHierarchy && go.GetComponent<NoAdsButton>() != null));
        Tap("NoAdsButton");
        Assert.Equal(1, Logged("Store: no_ads not paid"));
        Assert.False(Data.IsNoAds);
        Play(LevelManager.GameMode.Custom, 0, "Present1");
        Tap("BuyGoldButton");
        Assert.Equal(0, Data.GoldCoins);

        // From here on the store pays, so the same tap adds GameSettings.GoldInappAmount coins and
        // the next no-ads tap takes effect.
        Billing.Store.Pays = true;
        Tap("BuyGoldButton");
        Assert.Equal(GameSettings.GoldInappAmount, Data.GoldCoins);
        Assert.Equal("1,000", Text("GoldCoinsDisplayer"));
        Play(LevelManager.GameMode.Custom, 0, "Hub");
        Tap("NoAdsButton");
        Assert.True(Data.IsNoAds);
    }

    [Fact]
    public void ProgressSurvivesARestartUntilReset()
    {
        Setup("Extended001", "@E", "Extended002", "@E");
        Play(LevelManager.GameMode.Extended, 1);
        Walk(KeyCode.RightArrow);
        Host.Wait(3);
        Data.GetAllUpgrades();
        // After Engine.Reset and a fresh start, level 2 and every upgrade are still there.
        // Data.Reset then returns to level 1 with no upgrades.
        Engine.Reset();

        Setup();
        Host.Start();
        Assert.Equal(2, Data.ExtendedLevel);
        Assert.True(Data.IsCanWalkOnIce && Data.IsHaveFireFliesPower && Data.IsNoAds);
        Data.Reset();
        Assert.Equal(1, Data.ExtendedLevel);
        Assert.False(Data.IsCanWalkOnIce || Data.IsNoAds);
    }

    [Fact]
    public void EscapeLeadsBackInEachMode()
    {
        Setup("Extended001", "a=SecretApple\n@a", "Hub", "@.");
        Play(LevelManager.GameMode.Extended, 1);
        Walk(KeyCode.RightArrow);
        // The first Escape closes the secret's notification window, the second leaves the level
        // for the hub, and the third leaves the hub for the menu.
        Host.Press(KeyCode.Escape);
        Host.Wait(1);
        Assert.Equal(NotificationWindow.NotificationWindowState.HIDDEN, NotificationWindow.Instance.WindowState);
        Host.Press(KeyCode.Escape);
        Host.Wait(1);
        Assert.Equal("Game+Hub", Loaded);
        Host.Press(KeyCode.Escape);
        Host.Wait(1);
        Assert.Equal("Menu", Loaded);

        // These scenes are left at once, with no wait: Secrets returns to the hub and ClassicEnd
        // to the menu.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Secrets");
        Host.Press(KeyCode.Escape);
        Assert.Equal("Game+Hub", Loaded);
        UnityEngine.SceneManagement.SceneManager.LoadScene("ClassicEnd");
        Host.Press(KeyCode.Escape);
        Assert.Equal("Menu", Loaded);

        // In the menu, the first Escape brings up the exit caption at y -50, and only the second
        // asks the application to quit.
        Host.Press(KeyCode.Escape);
        Assert.Equal(-50f, Host.Find("ExitCaption").transform.position.y, 2);
        Assert.False(Application.quitRequested);
        Host.Press(KeyCode.Escape);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void ScreenshotIsSavedSharedAndCleared()
    {
        Setup("Hub", "@.");
        Play(LevelManager.GameMode.Custom, 0, "Hub");
        // Host.Call invokes the named method on ShareButton, and 0.2 s gives the capture time to
        // reach the save folder.
        Host.Call("ShareButton", "ShareButton", "Screenshot");
        Host.Wait(0.2f);
        // Single fails unless exactly one screenshot file exists. Its first 4 bytes and the 8
        // bytes at offset 16 must match fixed values.
        var png = File.ReadAllBytes(Directory.GetFiles(Save, "*_screenshot.png").Single());
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
        Assert.Equal(new byte[] { 0, 0, 5, 0, 0, 0, 2, 208 }, png.Skip(16).Take(8));
        Assert.Equal(1, Logged("NativeShare: \"Test text\""));
        Host.Call("ShareButton", "ShareButton", "Clear_SavedScreenShots");
        Assert.Empty(Directory.GetFiles(Save, "*.png"));
    }

    [Fact]
    public void EditorStartReadsTheOpenLevelAndTakesTheEditorKeys()
    {
        Setup("Extended002", "@.E", "Hub", "@.");
        // Starting on a named level takes the mode, the number 2 and the level name from
        // Extended002.
        Host.Start("Extended002");
        Host.Step(1);
        Assert.Equal("Extended002", LevelManager.Instance.LevelName);
        Assert.Equal(LevelManager.GameMode.Extended, LevelManager.GameModeToPlay);
        Assert.Equal(2, LevelManager.LevelToPlay);
        // P gives more than 999 light, U grants the upgrades, R removes them, and O leads to
        // ClassicEnd within 3 s.
        Host.Press(KeyCode.P);
        Assert.True(GameLight.Instance.lightLeft > 999);
        Host.Press(KeyCode.U);
        Assert.True(Data.IsCanBreakWalls && Data.IsCanDoTheLeapOfFate);
        Host.Press(KeyCode.R);
        Assert.False(Data.IsCanBreakWalls);
        Host.Press(KeyCode.O);
        Host.Wait(3);
        Assert.Equal("ClassicEnd", Loaded);

        Setup("Hub", "@.");
        Host.Start("Hub");
        Host.Step(1);
        Assert.True(GameLight.Instance.IsAlwaysOn);
    }

    [Fact]
    public void RemoteSettingsGiveTheirDefaults()
    {
        // These are the defaults the tests above rely on, such as the rewarded light of 2 and the
        // 1,000 gold of the in-app purchase.
        Assert.Equal(4, GameSettings.DeathsCountToShowAd);
        Assert.Equal(2f, GameSettings.RewardedLightAmount);
        Assert.Equal(1000, GameSettings.GoldInappAmount);
    }
}
