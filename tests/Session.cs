using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh program would: a clean engine, the game's statics at their start
/// values, its own save folder and its own maps; it plays through the host as the program does.
/// </summary>
public abstract class Session : IDisposable
{
    private readonly string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected string Save => Path.Combine(folder, "save");

    /// <summary>Writes the maps ("Name", "rows"...), then sets the project up.</summary>
    protected void Setup(params string[] maps)
    {
        Directory.CreateDirectory(Path.Combine(folder, "maps"));
        for (int i = 0; i < maps.Length; i += 2)
        {
            File.WriteAllText(Path.Combine(folder, "maps", maps[i] + ".txt"), maps[i + 1]);
        }
        Scenes.Setup(Path.Combine(folder, "maps"), Save);
        LevelManager.GameModeToPlay = LevelManager.GameMode.Classic;
        LevelManager.LevelToPlay = 1;
        LevelManager.CustomLevelNameToPlay = null;
        Billing.Store.Pays = false;
        Debug.Messages.Clear();
        // A fixed seed keeps the generated levels the same on every run; an unlucky start in a
        // corner leaves too few cells for the last endless level, and the generator never returns.
        UnityEngine.Random.InitState(1);
    }

    /// <summary>Loads "Game" with a level, as the hub's torches and the menu do.</summary>
    protected static void Play(LevelManager.GameMode mode, int level = 0, string custom = null)
    {
        LevelManager.GameModeToPlay = mode;
        LevelManager.LevelToPlay = level;
        LevelManager.CustomLevelNameToPlay = custom;
        SceneManager.LoadScene("Game");
        Host.Step(2);
    }

    protected static DataManager Data => DataManager.Instance;

    protected static string Loaded => Host.LoadedScenes;

    protected static Vector3 Hero => Object.FindObjectOfType<Player>().transform.position;

    /// <summary>The centre of a map cell: column x, row y from the top.</summary>
    protected static Vector3 Cell(int x, int y) => new Vector3(11 * x + 5.5f, -9 * y + 4.5f);

    protected static LevelObject At(int x, int y) => Object.FindObjectOfType<ObjectsLayer>().GetObjectAt(Cell(x, y));

    protected static void Walk(KeyCode key, int steps = 1)
    {
        for (int i = 0; i < steps; i++)
        {
            Host.Press(key);
        }
    }

    protected static int Logged(string text) => Debug.Messages.Count(m => m.Contains(text));

    public void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(folder))
        {
            Directory.Delete(folder, true);
        }
    }
}
