// Stands in for the Unity engine: the scene registry, the frame loop, coroutines and the player's
// typed commands. This is the stand-in's own part, not a Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

namespace StandIn
{
    /// <summary>A UI part the `click` command can press.</summary>
    public interface IClickable { void Click(); }
    /// <summary>A UI part the `set` and `type` commands can give a value.</summary>
    public interface ISettable { void Set(string value); }
    /// <summary>A UI part whose text `screen` shows.</summary>
    public interface IScreenText { string ScreenText { get; } }

    public static class Engine
    {

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly HashSet<Component> awoken = new HashSet<Component>(), enabledSent = new HashSet<Component>(), started = new HashSet<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), (MethodInfo, bool)> messageCache = new Dictionary<(Type, string), (MethodInfo, bool)>();
        static bool building;
        static string pendingScene;
        static SceneLoad pendingLoad;

        public static string SceneName { get; private set; } = "";
        public static long Frame { get; private set; }
        public static bool QuitRequested { get; internal set; }
        /// <summary>Exceptions thrown by the scripts' messages and coroutines, logged as Unity does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>Frame length for the frame loop when it is not paced in real time.</summary>
        public static float FixedDeltaTime = 1f / 30f;
        public static bool RealTime;
        public static TextWriter Output = Console.Out;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        // ---- object registry -------------------------------------------------------------

        internal static void Register(GameObject go) { objects.Add(go); version++; }
        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => g.InScene).ToList();

        static long version, activeVersion = -1;
        static List<Component> active = new List<Component>();

        /// <summary>Components on objects active in the hierarchy, in creation order; rebuilt only after a change.</summary>
        internal static IEnumerable<Component> ActiveComponents()
        {
            if (activeVersion != version)
            {
                active = components.Where(c => !c.destroyed && c.gameObject.InScene && c.gameObject.activeInHierarchy).ToList();
                activeVersion = version;
            }
            return active;
        }

        /// <summary>Takes an object and its children out of the scene: an asset that Instantiate copies.</summary>
        public static void MakePrefab(GameObject go)
        {
            foreach (var g in Hierarchy(go)) g.isAsset = true;
            version++;
        }

        /// <summary>Runs the build with the messages held back, as while a scene is built.</summary>
        internal static T Building<T>(Func<T> build)
        {
            bool was = building;
            building = true;
            try { return build(); }
            finally { building = was; }
        }

        internal static void Added(Component c)
        {
            components.Add(c);
            version++;
            if (!building && c.gameObject.InScene && c.gameObject.activeInHierarchy) Wake(c);
        }

        /// <summary>Awake once; then OnEnable (and the engine part's EngineEnable) if it is not already enabled.</summary>
        static void Wake(Component c)
        {
            if (c.destroyed) return;
            if (awoken.Add(c)) Send(c, "Awake");
            if ((c is not Behaviour b || b.enabled) && !c.destroyed && c.gameObject.activeInHierarchy && enabledSent.Add(c))
            {
                c.EngineEnable();
                Send(c, "OnEnable");
            }
        }

        static void Unwake(Component c)
        {
            if (enabledSent.Remove(c)) Send(c, "OnDisable");
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            version++;
            if (building || !go.InScene) return;
            foreach (var c in Hierarchy(go).SelectMany(g => g.components.ToList()))
            {
                if (active && c.gameObject.activeInHierarchy) Wake(c);
                else if (!active) Unwake(c);
            }
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            if (building) return;
            if (enabled) Wake(b);
            else Unwake(b);
        }

        static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (Transform c in go.transform)
                foreach (var g in Hierarchy(c.gameObject)) yield return g;
        }

        /// <summary>Calls a script's message by name (Awake, Start, OnTriggerEnter, ...), logging what it throws.</summary>
        public static void Send(Component c, string message, params object[] args)
        {
            if (c is not MonoBehaviour) return;
            var (m, takesArgument) = FindMessage(c.GetType(), message);
            if (m == null) return;
            try { m.Invoke(c, takesArgument ? args : null); }
            catch (TargetInvocationException e) { LogError(e.InnerException); }
        }

        static (MethodInfo, bool) FindMessage(Type type, string message)
        {
            if (messageCache.TryGetValue((type, message), out var found)) return found;
            MethodInfo m = null;
            for (var t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= 1);
            return messageCache[(type, message)] = (m, m != null && m.GetParameters().Length == 1);
        }

        internal static void LogError(Exception e)
        {
            Errors.Add(e);
            Output.WriteLine("Exception: " + e);
        }

        // ---- destroy and scenes ----------------------------------------------------------

        internal static void Destroy(Object obj, float delay)
        {
            if (obj is null) return;
            destroyQueue.Add((obj, Time.time + delay));
        }

        /// <summary>
        /// Nothing here sends OnDestroy, unlike Unity, which calls it on each script of a destroyed
        /// object and of all its children. This also holds when a scene switch clears the old
        /// objects.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.InScene && go.activeInHierarchy) ActiveChanged(go, false);
                foreach (var g in Hierarchy(go).ToList())
                {
                    g.destroyed = true;
                    foreach (var c in g.components) c.destroyed = true;
                }
                go.transform.parentValue?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                Unwake(c);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
            version++;
        }

        internal static void Prune()
        {
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
            foreach (var set in new[] { awoken, enabledSent, started }) set.RemoveWhere(c => c.destroyed);
        }

        internal static AsyncOperation RequestLoad(string name, bool async)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
            if (!async) { pendingScene = name; return null; }
            return pendingLoad = new SceneLoad(name);
        }

        sealed class SceneLoad : AsyncOperation
        {
            internal readonly string scene;
            internal SceneLoad(string scene) { this.scene = scene; }
        }

        /// <summary>Starts a run on a scene at once: the old objects go, the new ones are built, then woken.</summary>
        public static void LoadScene(string name)
        {
            QuitRequested = quitPending = false;
            Input.Reset();
            SwitchScene(name);
        }

        static void SwitchScene(string name)
        {
            if (!scenes.TryGetValue(name, out var build)) throw new ArgumentException("Scene '" + name + "' is not registered");
            foreach (var go in SceneObjects().Where(g => g.transform.parent == null)) DestroyNow(go);
            coroutines.Clear();
            destroyQueue.Clear();
            pendingScene = null;
            pendingLoad = null;
            Prune();
            SceneName = name;
            int first = components.Count;
            Building(() => { build(); return 0; });
            foreach (var c in components.Skip(first).ToList())
                if (c.gameObject.InScene && c.gameObject.activeInHierarchy) Wake(c);
        }

        // ---- coroutines ------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.lastFrame = Frame;
            co.waitUntil = null;
            while (co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogError(e); co.finished = true; return; }
                if (!more) { co.stack.Pop(); continue; }
                switch (top.Current)
                {
                    case null: return;
                    case WaitForSeconds w: float until = Time.time + w.seconds; co.waitUntil = () => Time.time >= until; return;
                    case AsyncOperation op: co.waitUntil = () => op.isDone; return;
                    case Coroutine other: co.waitUntil = () => other.finished; return;
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    default: return;
                }
            }
            co.finished = true;
        }

        static bool Alive(Coroutine co) => !co.finished && co.owner && co.owner.gameObject.activeInHierarchy;

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToList())
            {
                if (!Alive(co)) { co.finished = true; continue; }
                if (co.lastFrame == Frame || (co.waitUntil != null && !co.waitUntil())) continue;
                Advance(co);
            }
            coroutines.RemoveAll(c => c.finished);
        }

        // ---- the frame -------------------------------------------------------------------

        /// <summary>Runs one frame of the given length (before timeScale).</summary>
        public static void Step(float dt)
        {
            Frame++;
            Time.Advance(dt);
            var live = ActiveComponents();
            foreach (var c in live)
                if (c is Behaviour && Runs(c) && awoken.Contains(c) && started.Add(c)) Send(c, "Start");
            // Only Physics.Step runs at this point. No FixedUpdate message is sent, unlike Unity,
            // which calls FixedUpdate on scripts before Update.
            Physics.Step();
            foreach (var c in live) if (Runs(c)) c.EngineTick();
            foreach (var c in live) if (Runs(c) && started.Contains(c)) Send(c, "Update");
            // Async load progress climbs a fixed 0.3 a frame up to 0.9, whatever the scene holds,
            // unlike Unity, where it follows the real loading. The scene then switches at the end
            // of that frame.
            if (pendingLoad != null) pendingLoad.progress = Math.Min(0.9f, pendingLoad.progress + 0.3f);
            RunCoroutines();
            foreach (var c in live) if (Runs(c) && started.Contains(c)) Send(c, "LateUpdate");
            foreach (var c in live) if (Runs(c)) c.EngineLateTick();
            EndOfFrame();
            Input.EndFrame();
        }

        static bool Runs(Component c) => !c.destroyed && c.gameObject.activeInHierarchy && (c is not Behaviour b || b.enabled);

        static void EndOfFrame()
        {
            var due = destroyQueue.Where(d => d.at <= Time.time).ToList();
            destroyQueue.RemoveAll(d => d.at <= Time.time);
            foreach (var d in due) DestroyNow(d.obj);
            Prune();
            if (quitPending && !QuitRequested) { SendQuit(); return; }
            if (pendingLoad != null && pendingLoad.progress >= 0.9f)
            {
                var op = pendingLoad;
                SwitchScene(op.scene);
                op.progress = 1f;
                op.isDone = true;
            }
            else if (pendingScene != null) SwitchScene(pendingScene);
        }

        internal static bool quitPending;
        static void SendQuit()
        {
            QuitRequested = true;
            foreach (var c in ActiveComponents()) Send(c, "OnApplicationQuit");
        }

        /// <summary>Frames for the given seconds of real (unscaled) time.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; seconds - t > 1e-4f && !QuitRequested;) t += Tick(seconds - t);
        }

        static DateTime lastFrameAt = DateTime.UtcNow;

        /// <summary>One frame, at most `most` long: paced in real time when RealTime is set, else FixedDeltaTime long.</summary>
        static float Tick(float most = float.MaxValue)
        {
            float dt = Math.Min(FixedDeltaTime, most);
            if (RealTime)
            {
                var wait = lastFrameAt.AddSeconds(dt) - DateTime.UtcNow;
                if (wait > TimeSpan.Zero) Thread.Sleep(wait);
                var now = DateTime.UtcNow;
                dt = Math.Min(Math.Min(0.1f, most), (float)(now - lastFrameAt).TotalSeconds);
                lastFrameAt = now;
            }
            Step(dt);
            return dt;
        }

        // ---- the player's commands -------------------------------------------------------

        /// <summary>Loads the first scene and runs frames on the commands read from the input, one a line.</summary>
        public static void Play(string firstScene, TextReader input)
        {
            RealTime = true;
            LoadScene(firstScene);
            var lines = new System.Collections.Concurrent.BlockingCollection<string>();
            var reader = new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null) lines.Add(line);
                lines.CompleteAdding();
            }) { IsBackground = true };
            reader.Start();
            while (!QuitRequested)
            {
                if (lines.TryTake(out var line)) Command(line);
                else if (lines.IsCompleted) Command("quit");
                else Tick();
            }
        }

        /// <summary>Carries out one player command; timed ones run their frames.</summary>
        public static void Command(string line)
        {
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) return;
            string arg(int i) => i < w.Length ? w[i] : "";
            float num(int i) => float.Parse(arg(i), CultureInfo.InvariantCulture);
            string rest = string.Join(" ", w[1..]); // a path may hold spaces
            try
            {
                switch (w[0])
                {
                    case "press": Input.Press(Key(arg(1))); Tick(); break;
                    case "hold": // KEY or KEY+KEY
                        var keys = arg(1).Split('+').Select(Key).ToList();
                        keys.ForEach(k => Input.Hold(k, true));
                        Run(num(2));
                        keys.ForEach(k => Input.Hold(k, false));
                        break;
                    case "axis":
                        string axis = string.Join(" ", w[1..^2]); // "Mouse X" has a space
                        Input.axes[axis] = num(w.Length - 2);
                        Run(num(w.Length - 1));
                        Input.axes.Remove(axis);
                        break;
                    case "mouse": Input.mouseDown.Add(int.Parse(arg(1))); Tick(); break;
                    case "scroll": Input.mouseScrollDelta = new Vector2(0, num(1)); Tick(); break;
                    case "pointer": Input.mousePosition = new Vector3(num(1), num(2), 0); break;
                    case "click": Target<IClickable>(rest).Click(); Tick(); break;
                    case "type":
                    case "set": Target<ISettable>(arg(1)).Set(string.Join(" ", w[2..])); Tick(); break;
                    case "hover": Pointer(rest, enter: true); break;
                    case "unhover": Pointer(rest, enter: false); break;
                    case "wait": Run(num(1)); break;
                    case "screen": Output.Write(Screen.Show()); break;
                    case "quit": Application.Quit(); Tick(); break;
                    default: Output.WriteLine("Unknown command: " + w[0]); break;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Output.WriteLine(e.Message);
            }
        }

        static KeyCode Key(string name)
        {
            if (Enum.TryParse(name, true, out KeyCode k)) return k;
            throw new ArgumentException("Unknown key: " + name);
        }

        static void Pointer(string path, bool enter)
        {
            var go = FindPath(path);
            OnScreen(go.transform, path);
            var data = new PointerEventData(null);
            foreach (var c in go.components.ToList())
            {
                if (enter && c is IPointerEnterHandler e) e.OnPointerEnter(data);
                if (!enter && c is IPointerExitHandler x) x.OnPointerExit(data);
            }
            Tick();
        }

        static T Target<T>(string path)
        {
            var found = FindPath(path).GetComponent<T>();
            if (found == null) throw new ArgumentException(path + " has no " + typeof(T).Name);
            if (found is Behaviour b && !b.enabled) throw new ArgumentException(path + " is not enabled");
            OnScreen(found as Component, path);
            return found;
        }

        /// <summary>Only what is drawn can be pointed at: nothing under a disabled canvas.</summary>
        static void OnScreen(Component c, string path)
        {
            if (!Screen.OnEnabledCanvas(c)) throw new ArgumentException(path + " is not on screen");
        }

        /// <summary>An active object by its path from a root, or by the end of that path.</summary>
        public static GameObject FindPath(string path)
        {
            var paths = SceneObjects().Where(g => g.activeInHierarchy).Select(g => (g, path: PathOf(g))).ToList();
            return paths.FirstOrDefault(p => p.path == path).g
                ?? paths.FirstOrDefault(p => p.path.EndsWith("/" + path)).g
                ?? throw new ArgumentException("No active object at " + path);
        }

        public static string PathOf(GameObject go) =>
            go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
    }
}
