// Stand-in for the engine's player loop: object life cycle, frames, coroutines, scenes and
// Resources. The host registers scenes and assets and steps frames through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> live = new List<GameObject>();
        private static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        private static readonly List<(Object obj, float time)> toDestroy = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static int building;

        /// <summary>Every object of the loaded scenes, in the order they were made.</summary>
        public static IEnumerable<GameObject> Live() => live.ToList();

        /// <summary>
        /// Runs code that creates objects, then wakes them in the order they were created, as a
        /// scene load does.
        /// </summary>
        public static void Build(Action create)
        {
            building++;
            try
            {
                create();
            }
            finally
            {
                building--;
            }
            if (building == 0)
            {
                var toWake = pendingAwake.ToList();
                pendingAwake.Clear();
                toWake.ForEach(Wake);
            }
        }

        /// <summary>Turns an object and its children into an asset: no calls, kept across loads.</summary>
        public static GameObject MakeAsset(GameObject go)
        {
            go.isAsset = true;
            live.Remove(go);
            foreach (Transform child in go.transform)
            {
                MakeAsset(child.gameObject);
            }
            return go;
        }

        /// <summary>One frame: scene loads, Start, Update, tweens, coroutines, LateUpdate, end of frame, destructions.</summary>
        public static void Step()
        {
            // Unlike Unity, a frame here sends no FixedUpdate and runs no physics step.
            SceneManager.ProcessLoads();
            Time.time += Time.deltaTime;
            Time.frameCount++;

            List<MonoBehaviour> toStart;
            while ((toStart = Behaviours().Where(b => b.awoken && !b.started && b.isActiveAndEnabled).ToList()).Count > 0)
            {
                foreach (var behaviour in toStart.Where(b => !b.started && b.isActiveAndEnabled))
                {
                    behaviour.started = true;
                    if (Send(behaviour, "Start") is IEnumerator routine)
                    {
                        behaviour.StartCoroutine(routine);
                    }
                }
            }
            SendToStarted("Update");
            DG.Tweening.DOTween.Update(Time.deltaTime);
            Coroutine.RunAll(false);
            SendToStarted("LateUpdate");
            Coroutine.RunAll(true);

            foreach (var due in toDestroy.Where(d => d.time <= Time.time).ToList())
            {
                toDestroy.Remove(due);
                DestroyNow(due.obj);
            }
            Input.EndFrame();
        }

        /// <summary>The host's click on an object's collider: OnMouseDown on its behaviours.</summary>
        public static void Click(GameObject go)
        {
            var collider = go.GetComponent<Collider2D>();
            if (go.activeInHierarchy && collider != null && collider.enabled)
            {
                foreach (var behaviour in go.GetComponents<MonoBehaviour>())
                {
                    Send(behaviour, "OnMouseDown");
                }
            }
        }

        /// <summary>A clean engine: every object, scene, coroutine, tween, key and setting gone.</summary>
        public static void Reset()
        {
            foreach (var go in live.ToList())
            {
                DestroyNow(go);
            }
            live.Clear();
            pendingAwake.Clear();
            toDestroy.Clear();
            Coroutine.Stop(c => true);
            DG.Tweening.DOTween.KillAll();
            SceneManager.Reset();
            Resources.Clear();
            Input.Clear();
            Time.time = 0;
            Time.frameCount = 0;
            Application.quitRequested = false;
            Application.isEditor = false;
            Application.isMobilePlatform = false;
            Social.Reset();
        }

        internal static void Created(GameObject go)
        {
            live.Add(go);
        }

        internal static void Added(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                if (building > 0)
                {
                    pendingAwake.Add(behaviour);
                }
                else
                {
                    Wake(behaviour);
                }
            }
        }

        internal static void ActiveChanged(GameObject go)
        {
            if (go.activeInHierarchy)
            {
                foreach (var behaviour in go.GetComponentsInChildren<MonoBehaviour>())
                {
                    Wake(behaviour);
                }
            }
            else
            {
                Coroutine.Stop(c => !c.owner.gameObject.activeInHierarchy);
            }
        }

        private static void Wake(MonoBehaviour behaviour)
        {
            if (behaviour.awoken || behaviour.destroyed || behaviour.gameObject.isAsset || !behaviour.gameObject.activeInHierarchy)
            {
                return;
            }
            behaviour.awoken = true;
            // Wake sends Awake alone, whereas Unity follows Awake with OnEnable.
            Send(behaviour, "Awake");
        }

        private static IEnumerable<MonoBehaviour> Behaviours() =>
            Live().SelectMany(go => go.components.OfType<MonoBehaviour>().ToList()).Where(b => !b.destroyed);

        private static void SendToStarted(string message)
        {
            foreach (var behaviour in Behaviours().ToList())
            {
                if (behaviour.started && !behaviour.destroyed && behaviour.isActiveAndEnabled)
                {
                    Send(behaviour, message);
                }
            }
        }

        /// <summary>Calls a callback by name, private ones too; an exception is logged, as the engine does.</summary>
        internal static object Send(MonoBehaviour target, string message)
        {
            var type = target.GetType();
            if (!messages.TryGetValue((type, message), out var method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[(type, message)] = method;
            }
            try
            {
                return method?.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (!(obj is null))
            {
                toDestroy.Add((obj, Time.time + delay));
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
            {
                return;
            }
            // Destruction here sends no OnDestroy to the behaviours it removes, whereas Unity
            // calls OnDestroy on destroyed behaviours that had been awake.
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform)
                {
                    DestroyNow(child.gameObject);
                }
                go.components.ForEach(c => c.destroyed = true);
                go.transform.parent = null;
                live.Remove(go);
                Coroutine.Stop(c => c.owner.gameObject == go);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                Coroutine.Stop(c => c.owner == component);
            }
        }

        internal static void DestroyScene()
        {
            foreach (var go in live.Where(g => g.transform.parent is null && !g.dontDestroy).ToList())
            {
                DestroyNow(go);
            }
        }

        /// <summary>
        /// Copies the whole hierarchy with its components' fields, points references inside it at
        /// the copies, and returns after the copies' Awake.
        /// </summary>
        internal static Object Instantiate(Object original, Vector3? position)
        {
            var map = new Dictionary<Object, Object>();
            var source = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = null;
            Build(() =>
            {
                copy = Clone(source, null, map);
                foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
                if (position.HasValue)
                {
                    copy.transform.position = position.Value;
                }
            });
            return map[original];
        }

        private static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(parent is null ? source.name + "(Clone)" : source.name)
            {
                tag = source.tag,
                layer = source.layer,
            };
            if (!source.activeSelf)
            {
                go.SetActive(false);
            }
            go.transform.parent = parent;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.eulerAngles = source.transform.eulerAngles;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.gameObject = go;
                go.components.Add(clone);
                map[component] = clone;
                Added(clone);
            }
            foreach (Transform child in source.transform)
            {
                Clone(child.gameObject, go.transform, map);
            }
            return go;
        }

        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); type != typeof(Component) && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field is copied here, private and unserialized ones included,
                    // while Unity's Instantiate copies only serialized fields, so a clone here can
                    // carry state that a Unity clone would not.
                    var value = field.GetValue(from);
                    if (value is Object reference && map.TryGetValue(reference, out var inCopy))
                    {
                        value = inCopy;
                    }
                    field.SetValue(to, value);
                }
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset()
        {
            throw new NotSupportedException();
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();

        internal MonoBehaviour owner;
        internal IEnumerator root;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitingFor;
        private int yieldFrame;
        private float resumeAt;
        private bool done;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, root = routine };
            coroutine.stack.Push(routine);
            running.Add(coroutine);
            coroutine.Run();
            return coroutine;
        }

        internal static void Stop(Predicate<Coroutine> which)
        {
            foreach (var coroutine in running.Where(c => which(c)).ToList())
            {
                coroutine.done = true;
                running.Remove(coroutine);
            }
        }

        internal static void RunAll(bool endOfFrame)
        {
            foreach (var coroutine in running.ToList())
            {
                if (!coroutine.done && coroutine.IsReady(endOfFrame))
                {
                    coroutine.Run();
                }
            }
        }

        private bool IsReady(bool endOfFrame)
        {
            if (waitingFor is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame || Time.frameCount <= yieldFrame)
            {
                return false;
            }
            switch (waitingFor)
            {
                case WaitForSeconds _:
                    return Time.time >= resumeAt - 1e-4f;
                case Coroutine other:
                    return other.done;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                default:
                    return true;
            }
        }

        private void Run()
        {
            while (stack.Count > 0 && !done)
            {
                if (!owner || !owner.gameObject.activeInHierarchy)
                {
                    break;
                }
                var routine = stack.Peek();
                bool moved;
                try
                {
                    moved = routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    break;
                }
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                waitingFor = routine.Current;
                if (waitingFor is IEnumerator nested && !(waitingFor is CustomYieldInstruction))
                {
                    stack.Push(nested);
                    continue;
                }
                yieldFrame = Time.frameCount;
                if (waitingFor is WaitForSeconds wait)
                {
                    resumeAt = Time.time + wait.seconds;
                }
                return;
            }
            done = true;
            running.Remove(this);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed at one sixtieth of a second, so each Step advances Time.time by exactly that
        /// amount; in Unity, deltaTime is the measured length of the last frame.
        /// </summary>
        public static float deltaTime { get; } = 1f / 60f;
        public static int frameCount { get; internal set; }
    }

    public static class Resources
    {
        private static readonly SortedDictionary<string, Object> assets = new SortedDictionary<string, Object>(StringComparer.Ordinal);

        /// <summary>The host registers an asset under a path such as "Objects/Spirit".</summary>
        public static void Add(string path, Object asset)
        {
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            if (asset is GameObject go)
            {
                Engine.MakeAsset(go);
            }
            assets[path] = asset;
        }

        public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out var asset) ? As<T>(asset) : null;

        public static Object[] LoadAll(string path) => LoadAll<Object>(path);

        /// <summary>The assets under the folder, in name order.</summary>
        public static T[] LoadAll<T>(string path) where T : Object =>
            assets.Where(a => a.Key.StartsWith(path + "/")).Select(a => As<T>(a.Value)).Where(a => a != null).ToArray();

        internal static void Clear() => assets.Clear();

        private static T As<T>(Object asset) where T : Object => asset as T ?? (asset as GameObject)?.GetComponent<T>();
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive,
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static readonly List<string> loaded = new List<string>();
        private static readonly List<(string name, LoadSceneMode mode, AsyncOperation operation)> requests = new List<(string, LoadSceneMode, AsyncOperation)>();

        /// <summary>The host registers, by name, the code that creates a scene's objects.</summary>
        public static void Register(string name, Action create)
        {
            builders[name] = create;
        }

        public static int sceneCount => loaded.Count;

        public static Scene GetActiveScene() => new Scene { name = loaded.FirstOrDefault() };

        public static Scene GetSceneAt(int index) => new Scene { name = loaded[index] };

        /// <summary>Takes effect at the start of the next frame.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            requests.Add((sceneName, mode, null));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var operation = new AsyncOperation();
            requests.Add((sceneName, mode, operation));
            return operation;
        }

        /// <summary>Loads asked for while a scene wakes complete here too, before any Start.</summary>
        internal static void ProcessLoads()
        {
            for (var request = NextRequest(); request.name != null; request = NextRequest())
            {
                requests.Remove(request);
                if (!builders.TryGetValue(request.name, out var create))
                {
                    Debug.LogError($"Scene '{request.name}' couldn't be loaded because it has not been added to the build settings");
                    continue;
                }
                if (request.mode == LoadSceneMode.Single)
                {
                    Engine.DestroyScene();
                    loaded.Clear();
                }
                loaded.Add(request.name);
                Engine.Build(create);
                if (request.operation != null)
                {
                    request.operation.isDone = true;
                }
            }
        }

        private static (string name, LoadSceneMode mode, AsyncOperation operation) NextRequest() =>
            requests.FirstOrDefault(r => r.operation == null || r.operation.allowSceneActivation);

        internal static void Reset()
        {
            builders.Clear();
            loaded.Clear();
            requests.Clear();
        }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// In Unity, AsyncOperation derives from YieldInstruction rather than CustomYieldInstruction
    /// and reports progress; here a load finishes whole within one frame's ProcessLoads, and there
    /// is no progress value.
    /// </summary>
    public class AsyncOperation : CustomYieldInstruction
    {
        public bool allowSceneActivation = true;

        public bool isDone { get; internal set; }

        public override bool keepWaiting => !isDone;
    }
}
