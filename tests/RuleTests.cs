/*
 * Checks game rules by driving the game through the Session helpers. Tests generate random levels
 * and inspect tile placement, or write small text maps, load them with Play, press keys and wait
 * on the host clock. They then assert on saved DataManager values, the loaded scene, logged
 * messages and scene objects. CellsOf and Reachable read generated levels directly. Within each
 * test the steps run in order, and later steps rely on the state earlier ones left behind.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : Session
{
    /// <summary>
    /// Cells come out column by column, x outer and y inner, so lists are ordered by x then y; the
    /// lobby assertions depend on that order.
    /// </summary>
    private static List<(int x, int y)> CellsOf(RandomLevelGenerator.RandomLevelData level, TileType type) =>
        (from x in Enumerable.Range(0, RandomLevelGenerator.Width)
         from y in Enumerable.Range(0, RandomLevelGenerator.Height)
         where level.ObjectTiles[x, y] == type
         select (x, y)).ToList();

    /// <summary>
    /// Breadth-first search over walkable regular tiles within the generator's bounds; seen.Add
    /// returns false for a cell already visited, so each cell is queued at most once.
    /// </summary>
    private static bool Reachable(RandomLevelGenerator.RandomLevelData level, (int x, int y) from, (int x, int y) to)
    {
        var seen = new HashSet<(int, int)> { from };
        var open = new Queue<(int x, int y)>(seen);
        while (open.Count > 0)
        {
            var (x, y) = open.Dequeue();
            foreach (var next in new[] { (x + 1, y), (x - 1, y), (x, y + 1), (x, y - 1) })
            {
                if (next.Item1 >= 0 && next.Item2 >= 0 && next.Item1 < RandomLevelGenerator.Width && next.Item2 < RandomLevelGenerator.Height
                    && level.RegularTiles[next.Item1, next.Item2] == TileType.WALKABLE && seen.Add(next))
                {
                    open.Enqueue(next);
                }
            }
        }
        // The start cell is marked seen without a walkability check, so any other target counts
        // only if a walkable path reaches it.
        return seen.Contains(to);
    }

    [Fact]
    public void GeneratorPlacesPlayerTorchLobbyAndLastLevelOnWalkableCells()
    {
        // Seeding here keeps the generated layout, and so every assertion on it, the same on each
        // run.
        Random.InitState(7);
        var level = RandomLevelGenerator.Next(15, 15, 25, 5, 2, 50, false);
        Assert.True(RandomLevelGenerator.IsOk());
        var player = CellsOf(level, TileType.PLAYER).Single();
        var torch = CellsOf(level, TileType.TORCH).Single();
        Assert.True(Reachable(level, player, torch));
        Assert.Single(CellsOf(level, TileType.RUNAWAY_SPIRIT));

        var lobby = RandomLevelGenerator.GetLobbyLevel(25);
        // Height is read after GetLobbyLevel, so this checks the value the generator holds once
        // the lobby is built.
        Assert.Equal(6, RandomLevelGenerator.Height);
        Assert.Equal(new[] { (3, 0), (3, 2), (3, 4) }, CellsOf(lobby, TileType.TORCH));
        Assert.Equal(new[] { (1, 1), (1, 3) }, CellsOf(lobby, TileType.LITTED_CANDLE));
        Assert.Equal(TileType.NONE, lobby.RegularTiles[3, 1]);

        // With the last-level flag set, the level holds six unlit candles and no torch, and each
        // candle, spirit, spirit end and player sits on a walkable cell.
        var last = RandomLevelGenerator.Next(15, 15, 25, 5, 2, 50, true);
        Assert.Equal(6, CellsOf(last, TileType.NOT_LITTED_CANDLE).Count);
        Assert.Empty(CellsOf(last, TileType.TORCH));
        foreach (var type in new[] { TileType.NOT_LITTED_CANDLE, TileType.SPIRIT, TileType.SPIRIT_END, TileType.PLAYER })
        {
            Assert.All(CellsOf(last, type), c => Assert.Equal(TileType.WALKABLE, last.RegularTiles[c.x, c.y]));
        }
    }

    [Fact]
    public void WinsRaiseSavedProgressAndLeadToTheHubOrTheEndScene()
    {
        Setup("Classic001", "@E", "Classic002", "@E", "Extended005", "@E", "Hub", "@.");
        Play(LevelManager.GameMode.Classic, 1);
        Walk(KeyCode.RightArrow);
        Host.Wait(3);
        Assert.Equal("Game+Classic002", Loaded);
        Assert.Equal(2, Data.ClassicLevel);

        // Saved progress is set above the level being won, so the check after the win shows it
        // stays at 5 instead of dropping to 2.
        Data.ClassicLevel = 5;
        Play(LevelManager.GameMode.Classic, 2);
        Walk(KeyCode.RightArrow);
        Host.Wait(3);
        Assert.Equal("ClassicEnd", Loaded);
        Assert.Equal(5, Data.ClassicLevel);

        // An extended win waits for the NextLevelButton click before the hub loads, and progress
        // rises from 5 to 6.
        Play(LevelManager.GameMode.Extended, 5);
        Walk(KeyCode.RightArrow);
        Host.Wait(3);
        Host.Click("NextLevelButton");
        Host.Wait(1);
        Assert.Equal("Game+Hub", Loaded);
        Assert.Equal(6, Data.ExtendedLevel);
    }

    [Fact]
    public void DoorChargesGoldOnlyWhenThereIsEnough()
    {
        Setup("Hub", "@.");
        Play(LevelManager.GameMode.Custom, 0, "Hub");
        Data.Present1BestLevel = 15;
        Data.GoldCoins = 10;
        Play(LevelManager.GameMode.Custom, 0, "Present1");
        Walk(KeyCode.DownArrow, 2);
        Walk(KeyCode.RightArrow, 3);
        Host.Wait(3);
        // With 10 coins the door charges nothing and the level stays at 1.
        Assert.Equal(10, Data.GoldCoins);
        Assert.Equal(1, Data.Present1Level);

        // With 60 coins, stepping off and back onto the door takes 50, leaving 10, and jumps
        // Present1Level to 10.
        Data.GoldCoins = 60;
        Walk(KeyCode.LeftArrow);
        Walk(KeyCode.RightArrow);
        Assert.Equal(10, Data.GoldCoins);
        Assert.Equal(10, Data.Present1Level);
        Host.Wait(3);
        Assert.Equal("Level 10 out of 20", Host.Find("TextNotification").GetComponent<TextMesh>().text);
    }

    [Fact]
    public void SpiritForeshadowsOnceAndIsGoneOncePowerIsOwned()
    {
        Setup("Extended003", "@f.E", "Extended010", "@.c.s.e");
        Play(LevelManager.GameMode.Extended, 3);
        Assert.NotNull(GameObject.FindGameObjectWithTag("Spirit"));
        Assert.True(Data.IsGreenSpiritForshadowed);
        // After three seconds the spirit is gone, and replaying the level does not bring it back.
        Host.Wait(3);
        Assert.Null(GameObject.FindGameObjectWithTag("Spirit"));
        Play(LevelManager.GameMode.Extended, 3);
        Assert.Null(GameObject.FindGameObjectWithTag("Spirit"));

        Play(LevelManager.GameMode.Extended, 10);
        Host.Wait(1);
        Walk(KeyCode.RightArrow, 2);
        Host.Wait(2);
        Walk(KeyCode.RightArrow, 4);
        // Walking into level 10 grants ice walking but not wall breaking.
        Assert.True(Data.IsCanWalkOnIce);
        Assert.False(Data.IsCanBreakWalls);

        // On a replay once the power is owned, the candle at (2,0) starts lit, the light stays on
        // and no spirit appears.
        Play(LevelManager.GameMode.Extended, 10);
        Assert.True(((Candle)At(2, 0)).IsLit);
        Assert.True(GameLight.Instance.IsAlwaysOn);
        Assert.Null(GameObject.FindGameObjectWithTag("Spirit"));
    }

    [Fact]
    public void SecretsCountFoundAndNewUntilReset()
    {
        Setup();
        Host.Start();
        Data.Secrets["Anchor"] = Secrets.SecretState.NEW_FOUND;
        Data.Secrets["Apple"] = Secrets.SecretState.FOUND_AND_EXAMINED;
        Data.Secrets["Book"] = Secrets.SecretState.NEW_FOUND;
        // Both found states count toward the percentage, but FoundSecretNames lists only the
        // NEW_FOUND entries here.
        Assert.Equal(10, Data.SecretsPercent);
        Assert.Equal(new[] { "Anchor", "Book" }, Data.FoundSecretNames);
        Assert.True(Data.IsNewSecretExist);

        Data.Secrets["Anchor"] = Secrets.SecretState.FOUND_AND_EXAMINED;
        Data.Secrets["Book"] = Secrets.SecretState.FOUND_AND_EXAMINED;
        Assert.False(Data.IsNewSecretExist);
        Assert.True(Data.IsAtLeastOneSecretExist);
        Data.Reset();
        Assert.False(Data.IsAtLeastOneSecretExist);
        Assert.Equal(0, Data.SecretsPercent);
    }

    [Fact]
    public void LightIgnoresSpaceOnceLost()
    {
        Setup("Extended001", "@E");
        Play(LevelManager.GameMode.Extended, 1);
        Walk(KeyCode.DownArrow);
        Assert.True(LevelManager.Instance.Lost);
        Host.Press(KeyCode.Space);
        Assert.False(GameLight.Instance.IsLightOn);
        // After a loss, Space neither lights the lamp nor uses any light, so lightLeft stays at
        // 10.
        Assert.Equal(10f, GameLight.Instance.lightLeft);
    }

    [Fact]
    public void IceSlidesUntilABlockAndWallsBreakOnlyWithThePower()
    {
        Setup("Extended001", "@iiW.");
        Play(LevelManager.GameMode.Extended, 1);
        // One press slides the hero over both ice cells, and it stops at cell 2, just before the
        // wall.
        Walk(KeyCode.RightArrow);
        Assert.Equal(Cell(2, 0), Hero);
        Assert.False(LevelManager.Instance.Lost);
        Walk(KeyCode.RightArrow);
        Assert.NotNull(At(3, 0));

        Data.IsCanBreakWalls = true;
        Walk(KeyCode.RightArrow);
        Host.Wait(0.2f);
        // At returns a Unity object, and Assert.False passes through its bool conversion once the
        // wall has been destroyed.
        Assert.False(At(3, 0));
        Walk(KeyCode.RightArrow, 2);
        Assert.Equal(Cell(4, 0), Hero);
    }

    [Fact]
    public void DeathAdEveryFewDeathsAndNoneWithAdsRemoved()
    {
        Setup("Extended001", "@E");
        Play(LevelManager.GameMode.Extended, 1);
        // Each death walks down to lose, presses Space and waits half a second.
        void Die(int times)
        {
            for (int i = 0; i < times; i++)
            {
                Walk(KeyCode.DownArrow);
                Host.Press(KeyCode.Space);
                Host.Wait(0.5f);
            }
        }
        // One death short of the threshold shows no ad, and the next death shows exactly one.
        Die(GameSettings.DeathsCountToShowAd - 1);
        Assert.Equal(0, Logged("Advertisement: shown death"));
        Die(1);
        Assert.Equal(1, Logged("Advertisement: shown death"));
        // With ads removed, a full round of deaths adds no ad, and the death counter ends at zero.
        Data.IsNoAds = true;
        Die(GameSettings.DeathsCountToShowAd);
        Assert.Equal(1, Logged("Advertisement: shown death"));
        Assert.Equal(0, Data.Deaths);
    }
}
