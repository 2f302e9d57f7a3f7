// Stand-in for the engine's platform services: console log, application settings, saved
// preferences, remote settings, the sign-in and achievements service, input and the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Everything logged, oldest first; the host and the tests read it.</summary>
        public static readonly List<string> Messages = new List<string>();

        public static void Log(object message) => Write(message?.ToString());

        public static void LogError(object message) => Write("Error: " + message);

        private static void Write(string line)
        {
            Messages.Add(line);
            Console.WriteLine(line);
        }
    }

    public static class Application
    {
        private static string _persistentDataPath;

        public static string persistentDataPath
        {
            // Unity's persistentDataPath is read-only and set by the platform, whereas here a
            // setter picks the folder, the default is a "game-save" folder under the temp path,
            // and every read creates the folder.
            get => Directory.CreateDirectory(_persistentDataPath ?? Path.Combine(Path.GetTempPath(), "game-save")).FullName;
            set => _persistentDataPath = value;
        }

        /// <summary>Host settings, false by default.</summary>
        public static bool isEditor { get; set; }
        public static bool isMobilePlatform { get; set; }

        /// <summary>Set by Quit; the host's loop ends on it.</summary>
        public static bool quitRequested { get; internal set; }

        /// <summary>
        /// Unlike Unity's Quit, which closes the player (and is ignored in the editor), this only
        /// sets quitRequested.
        /// </summary>
        public static void Quit()
        {
            quitRequested = true;
        }

        /// <summary>No browser or store here: prints the address.</summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    /// <summary>Kept in a file under Application.persistentDataPath, so values survive a restart.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> values;
        private static string loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        private static Dictionary<string, int> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath)
                        ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                        : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var value) ? value : defaultValue;

        /// <summary>
        /// Each SetInt rewrites the whole file at once, whereas Unity keeps changes in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        private static void Save()
        {
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    /// <summary>Stands in for the remote settings server: nothing was fetched, so each key gives its default.</summary>
    public static class RemoteSettings
    {
        public static int GetInt(string key, int defaultValue) => defaultValue;

        public static float GetFloat(string key, float defaultValue) => defaultValue;
    }

    /// <summary>
    /// Stands in for the sign-in and achievements service: nobody is signed in and Authenticate
    /// answers false, unless a test's own call sets SignInSucceeds.
    /// </summary>
    public static class Social
    {
        private class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = SignInSucceeds;
                Debug.Log("Social: sign-in " + (authenticated ? "succeeded" : "refused"));
                callback(authenticated);
            }
        }

        private static readonly LocalUser user = new LocalUser();

        public static bool SignInSucceeds;

        public static ILocalUser localUser => user;

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log($"Social: achievement {achievementID} at {progress}");
            callback(user.authenticated);
        }

        public static void ShowAchievementsUI() => Debug.Log("Social: achievements shown");

        internal static void Reset()
        {
            SignInSucceeds = false;
            user.authenticated = false;
        }
    }

    public enum KeyCode
    {
        None,
        Space,
        Escape,
        RightArrow,
        LeftArrow,
        UpArrow,
        DownArrow,
        O,
        P,
        R,
        U,
    }

    public enum TouchPhase
    {
        Began,
        Stationary,
        Ended,
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>The host sets keys and touches; a key is down only on the frame it goes down.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly List<Touch> touches = new List<Touch>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool anyKeyDown => down.Count > 0;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (!pressed)
            {
                held.Remove(key);
            }
            else if (held.Add(key))
            {
                down.Add(key);
            }
        }

        public static void SetTouch(Vector2 screenPosition)
        {
            touches.Add(new Touch { fingerId = touches.Count, position = screenPosition, phase = TouchPhase.Began });
        }

        /// <summary>Every touch ends on the next frame.</summary>
        public static void ReleaseTouches()
        {
            for (int i = 0; i < touches.Count; i++)
            {
                touches[i] = new Touch { fingerId = touches[i].fingerId, position = touches[i].position, phase = TouchPhase.Ended };
            }
        }

        internal static void EndFrame()
        {
            down.Clear();
            touches.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < touches.Count; i++)
            {
                touches[i] = new Touch { fingerId = touches[i].fingerId, position = touches[i].position, phase = TouchPhase.Stationary };
            }
        }

        internal static void Clear()
        {
            held.Clear();
            down.Clear();
            touches.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1280 by 720, unlike Unity, which reports the current window or
        /// display.
        /// </summary>
        public static int width { get; } = 1280;
        public static int height { get; } = 720;
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}
