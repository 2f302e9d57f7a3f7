using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game and plays it from commands on standard input, one a line.
/// Options: --save DIR (or GAME_SAVE), --maps DIR, --editor LEVEL, --mobile.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        var save = Environment.GetEnvironmentVariable("GAME_SAVE") ?? Path.Combine(Environment.CurrentDirectory, "save");
        var maps = Path.Combine(AppContext.BaseDirectory, "maps");
        string editorLevel = null;
        var mobile = false;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--save":
                    save = args[++i];
                    break;
                case "--maps":
                    maps = args[++i];
                    break;
                case "--editor":
                    editorLevel = args[++i];
                    break;
                case "--mobile":
                    mobile = true;
                    break;
                default:
                    Console.Error.WriteLine("usage: [--save DIR] [--maps DIR] [--editor LEVEL] [--mobile]");
                    return 2;
            }
        }

        Scenes.Setup(maps, save);
        Application.isMobilePlatform = mobile;
        Host.Start(editorLevel);
        Console.WriteLine(Host.Status());
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            try
            {
                if (!Host.Execute(line))
                {
                    break;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
            {
                Console.WriteLine("? " + e.Message);
            }
            Console.WriteLine(Host.Status());
        }
        return 0;
    }
}
