using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// The engine's part: starts the game, feeds input, steps frames at a fixed 1/60 s and tells
/// what is on screen.
/// </summary>
public static class Host
{
    /// <summary>Like the engine, "Logo" first; or, as the editor does, a level scene open beside "Game".</summary>
    public static void Start(string editorLevel = null)
    {
        if (editorLevel == null)
        {
            SceneManager.LoadScene("Logo");
        }
        else
        {
            Application.isEditor = true;
            SceneManager.LoadScene(editorLevel);
            SceneManager.LoadScene("Game", LoadSceneMode.Additive);
        }
        Step(1);
    }

    public static void Step(int frames)
    {
        for (int i = 0; i < frames && !Application.quitRequested; i++)
        {
            Engine.Step();
        }
    }

    public static void Wait(float seconds) => Step((int)Math.Ceiling(seconds / Time.deltaTime - 1e-3));

    /// <summary>Down for one frame, then up, then half a second.</summary>
    public static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Step(1);
        Input.SetKey(key, false);
        Wait(0.5f);
    }

    public static void Hold(KeyCode key, bool down)
    {
        Input.SetKey(key, down);
        Step(1);
    }

    public static GameObject Find(string name) =>
        Engine.Live().FirstOrDefault(go => go.activeInHierarchy && go.name == name) ?? throw new ArgumentException("no active object named " + name);

    /// <summary>A finger on the object, at an offset from its centre in world units, held until Untouch.</summary>
    public static void Touch(string name, float dx = 0, float dy = 0)
    {
        Input.SetTouch(Camera.main.WorldToScreenPoint(Find(name).transform.position + new Vector3(dx, dy)));
        Step(1);
    }

    public static void Untouch()
    {
        Input.ReleaseTouches();
        Step(1);
    }

    public static void Click(string name)
    {
        Engine.Click(Find(name));
        Wait(0.5f);
    }

    /// <summary>A public method without arguments, as the engine's UI events call it.</summary>
    public static void Call(string name, string component, string method)
    {
        var target = Find(name).GetComponents<Component>().First(c => c.GetType().Name == component);
        target.GetType().GetMethod(method, Type.EmptyTypes).Invoke(target, null);
        Step(1);
    }

    /// <summary>The loaded scenes' names, joined by "+".</summary>
    public static string LoadedScenes => string.Join("+", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name));

    public static string Status()
    {
        var hero = (Component)Object.FindObjectOfType<Player>() ?? Object.FindObjectOfType<MenuPlayer>();
        var status = "[" + LoadedScenes + "]";
        if (hero != null)
        {
            status += " hero " + hero.transform.position;
        }
        if (LevelManager.Instance != null)
        {
            status += LevelManager.Instance.Lost ? " LOST" : " playing";
        }
        if (GameLight.Instance != null)
        {
            status += " light " + GameLight.Instance.lightLeft.ToString("0.0", CultureInfo.InvariantCulture) + (GameLight.Instance.IsLightOn ? " (on)" : " (off)");
        }
        if (DataManager.Instance != null)
        {
            status += " gold " + DataManager.Instance.GoldCoins;
        }
        return status;
    }

    /// <summary>Each active object with its position and the public fields and properties of the game's components on it.</summary>
    public static string Show()
    {
        var lines = new List<string>();
        foreach (var go in Engine.Live().Where(g => g.activeInHierarchy))
        {
            var text = go.GetComponent<TextMesh>();
            lines.Add(go.name + " " + go.transform.position + (text != null ? " \"" + text.text + "\"" : string.Empty));
            foreach (var component in go.GetComponents<Component>().Where(c => c.GetType().Assembly == typeof(Player).Assembly))
            {
                var type = component.GetType();
                var members = type.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.DeclaringType.Assembly == type.Assembly).Select(f => f.Name + "=" + Describe(() => f.GetValue(component)))
                    .Concat(type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
                                .Where(p => p.GetIndexParameters().Length == 0)
                                .Select(p => p.Name + "=" + Describe(() => p.GetValue(component))));
                lines.Add("  " + type.Name + " " + string.Join(", ", members));
            }
        }
        return string.Join(Environment.NewLine, lines);
    }

    private static string Describe(Func<object> value)
    {
        try
        {
            var result = value();
            return result is System.Collections.IEnumerable list && !(result is string)
                ? "[" + string.Join(", ", list.Cast<object>()) + "]"
                : result?.ToString() ?? "null";
        }
        catch (TargetInvocationException e)
        {
            return e.InnerException.GetType().Name;
        }
    }

    /// <summary>One typed command; false when it asks to quit.</summary>
    public static bool Execute(string line)
    {
        var words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        KeyCode Key() => Enum.Parse<KeyCode>(words[1], true);
        float Number(int i) => words.Length > i ? float.Parse(words[i], CultureInfo.InvariantCulture) : 0;
        switch (words[0].ToLowerInvariant())
        {
            case "press":
                Press(Key());
                break;
            case "hold":
                Hold(Key(), true);
                break;
            case "release":
                Hold(Key(), false);
                break;
            case "touch":
                Touch(words[1], Number(2), Number(3));
                break;
            case "untouch":
                Untouch();
                break;
            case "click":
                Click(words[1]);
                break;
            case "call":
                Call(words[1], words[2], words[3]);
                break;
            case "wait":
                Wait(Number(1));
                break;
            case "show":
                Console.WriteLine(Show());
                break;
            case "quit":
                return false;
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
        return true;
    }
}
