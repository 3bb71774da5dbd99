// Stands in for the Unity engine: time, input, cursor, screen, application, log and scene loading.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using StandIn;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    /// <summary>
    /// Members are numbered in order from None = 0, unlike Unity's KeyCode, where letters and
    /// digits take their ASCII codes (A is 97, Alpha0 is 48).
    /// </summary>
    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Escape, Tab, Space, Return, Backspace, Period, Comma, LeftShift, RightShift, LeftControl, RightControl,
        LeftAlt, UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0, Mouse1, Mouse2
    }

    /// <summary>Input fed by the player's typed commands (see StandIn.Engine.Command).</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> releaseNext = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<int> mouseDown = new HashSet<int>();
        public static Vector3 mousePosition { get; internal set; } = new Vector3(960, 540, 0);
        public static Vector2 mouseScrollDelta { get; internal set; }

        internal static void Press(KeyCode k) { Hold(k, true); releaseNext.Add(k); }

        internal static void Hold(KeyCode k, bool on)
        {
            if (on && held.Add(k)) down.Add(k);
            if (!on && held.Remove(k)) up.Add(k);
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            mouseDown.Clear();
            mouseScrollDelta = Vector2.zero;
            foreach (var k in releaseNext) Hold(k, false);
            releaseNext.Clear();
        }

        internal static void Reset()
        {
            held.Clear(); down.Clear(); up.Clear(); releaseNext.Clear(); axes.Clear(); mouseDown.Clear();
            mouseScrollDelta = Vector2.zero;
        }

        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        public static bool GetMouseButtonDown(int button) => mouseDown.Contains(button);
        /// <summary>
        /// Only Jump, read as Space held, can be true and any other name gives false; Unity reads
        /// buttons from the Input Manager and throws for one not set up.
        /// </summary>
        public static bool GetButton(string name) => name == "Jump" && GetKey(KeyCode.Space);

        /// <summary>The value an `axis` command set; W/A/S/D held move Vertical and Horizontal too.</summary>
        public static float GetAxis(string name)
        {
            // Keys give -1, 0 or 1 at once and an unknown name gives 0; Unity smooths keyboard
            // axes by sensitivity and gravity and throws for an axis not set up.
            if (axes.TryGetValue(name, out float v)) return v;
            return name switch
            {
                "Horizontal" => (GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.A) ? 1 : 0),
                "Vertical" => (GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.S) ? 1 : 0),
                _ => 0f,
            };
        }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        /// <summary>
        /// The fullscreen flag is ignored, unlike Unity, which also switches fullscreen mode.
        /// </summary>
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; }

        /// <summary>The renderer's stand-in: the scene, the main camera, and every visible UI text with its path.</summary>
        public static string Show()
        {
            var sb = new StringBuilder();
            sb.AppendLine("== scene " + Engine.SceneName);
            var cam = Camera.main;
            if (cam != null) sb.AppendLine("camera at " + cam.transform.position + " facing " + cam.transform.forward);
            foreach (var c in Engine.ActiveComponents())
            {
                if (c is not IScreenText t || (c is Behaviour b && !b.enabled) || !OnEnabledCanvas(c)) continue;
                string text = t.ScreenText;
                if (!string.IsNullOrEmpty(text)) sb.AppendLine(Engine.PathOf(c.gameObject) + ": " + text);
            }
            foreach (var l in Engine.ActiveComponents().OfType<Light>().Where(l => l.enabled))
                sb.AppendLine("light " + Engine.PathOf(l.gameObject));
            foreach (var s in Engine.ActiveComponents().OfType<AudioSource>().Where(s => s.isPlaying && s.clip != null))
            {
                string volume = s.volume.ToString("0.00", CultureInfo.InvariantCulture), pitch = s.pitch.ToString("0.00", CultureInfo.InvariantCulture);
                sb.AppendLine("sound " + s.clip.name + " (" + Engine.PathOf(s.gameObject) + ") volume " + volume + (pitch == "1.00" ? "" : " pitch " + pitch));
            }
            return sb.ToString();
        }

        /// <summary>Whether a UI part is drawn: under a canvas, and under no disabled one.</summary>
        internal static bool OnEnabledCanvas(Component c)
        {
            bool any = false;
            for (var t = c.transform; t != null; t = t.parent)
            {
                var canvas = t.gameObject.GetComponent<Canvas>();
                if (canvas == null) continue;
                if (!canvas.enabled) return false;
                any = true;
            }
            return any;
        }
    }

    public class Canvas : Behaviour { }

    public static class Application
    {
        /// <summary>The folder in the GAME_DATA_PATH setting, else one under the user's home.</summary>
        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("GAME_DATA_PATH") is string s && s != ""
                ? s
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".photo-game");
        /// <summary>
        /// This is the running program's folder, not the game data folder that Unity's dataPath
        /// names.
        /// </summary>
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/');
        /// <summary>Ends the run at the end of the frame, after OnApplicationQuit reaches every behaviour.</summary>
        public static void Quit() => Engine.quitPending = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Output.WriteLine(message?.ToString() ?? "Null");
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Switches scenes at the end of the frame.</summary>
        public static void LoadScene(string name) => Engine.RequestLoad(name, false);
        public static AsyncOperation LoadSceneAsync(string name) => Engine.RequestLoad(name, true);
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { public BaseEventData(object eventSystem) { } }
    public class PointerEventData : BaseEventData { public PointerEventData(object eventSystem) : base(eventSystem) { } }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.UIElements { internal static class Namespace { } }
