// Stand-in for the Unity engine: Time, Input (key states the host sets), Event, Debug, Application, Screen,
// SystemInfo and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        /// <summary>
        /// Returns the scaled deltaTime here, so it shrinks with timeScale, unlike Unity, where
        /// unscaledDeltaTime ignores timeScale.
        /// </summary>
        public static float unscaledDeltaTime { get { return deltaTime; } }
        public static float fixedDeltaTime { get; set; } = Engine.FrameTime;
        public static float time { get; private set; }
        public static float unscaledTime { get { return time; } }
        /// <summary>
        /// Returns the frame clock, not wall-clock time as in Unity, so it stands still between
        /// frames.
        /// </summary>
        public static float realtimeSinceStartup { get { return time; } }
        public static float timeSinceLevelLoad { get { return time; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        internal static void Reset() { deltaTime = 0; time = 0; frameCount = 0; timeScale = 1f; }
        internal static void BeginFrame(float dt)
        {
            deltaTime = dt * timeScale;
            // time grows by the unscaled dt here, while Unity's Time.time advances by scaled time;
            // with timeScale 0.5 and dt 0.02, deltaTime is 0.01 but time still gains 0.02.
            time += dt;
            frameCount++;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly List<KeyCode> order = new List<KeyCode>();
        public static Vector3 mousePosition;

        internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); order.Clear(); }

        /// <summary>The host's key command: a key goes down or up; GetKeyDown/GetKeyUp see it for one frame.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed) { if (held.Add(key)) { down.Add(key); order.Add(key); } }
            else if (held.Remove(key)) up.Add(key);
        }
        internal static void EndFrame() { down.Clear(); up.Clear(); order.Clear(); }
        internal static IEnumerable<Event> FrameEvents()
        {
            return order.Select(k => new Event { type = EventType.KeyDown, keyCode = k }).ToArray();
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetKey(string name) { return GetKey(Parse(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }
        /// <summary>
        /// Only "space" and enum member names (any case) parse here; Unity's input names such as
        /// "up" or "left shift" throw ArgumentException from Enum.Parse in this stub.
        /// </summary>
        static KeyCode Parse(string name) { return name == "space" ? KeyCode.Space : (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }
        public static bool anyKey { get { return held.Count > 0; } }
        public static bool anyKeyDown { get { return down.Count > 0; } }
        public static bool GetMouseButtonDown(int b) { return GetKeyDown(KeyCode.Mouse0 + b); }
        public static bool GetMouseButton(int b) { return GetKey(KeyCode.Mouse0 + b); }
        public static bool GetMouseButtonUp(int b) { return GetKeyUp(KeyCode.Mouse0 + b); }
        /// <summary>
        /// Always 0 here: this stub has no touch input.
        /// </summary>
        public static int touchCount { get { return 0; } }
    }

    public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8, Ignore = 11, Used = 12 }

    public class Event
    {
        public EventType type = EventType.Repaint;
        public KeyCode keyCode;
        public static Event current = new Event();
        public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
        public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp; } }
        public void Use() { type = EventType.Used; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log("log: " + message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Engine.Log("warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Engine.Log("error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception e) { Engine.Log("exception: " + e); }
        /// <summary>
        /// The debug draw calls do nothing here, unlike Unity, which draws lines in the scene view.
        /// </summary>
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
        public static void DrawRay(Vector3 a, Vector3 d) { }
        public static void DrawRay(Vector3 a, Vector3 d, Color c) { }
    }

    public enum RuntimePlatform { WindowsPlayer = 2, Android = 11, IPhonePlayer = 8, LinuxPlayer = 13 }

    public static class Application
    {
        /// <summary>The data folder; the host sets it.</summary>
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
        public static string streamingAssetsPath { get { return Resources.root; } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static bool isMobilePlatform { get { return false; } }
        /// <summary>
        /// Always true here, whereas Unity reports false in edit mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate = 50;
        public static string version = "1.0";
        public static void Quit() { Engine.QuitRequested = true; }
        /// <summary>
        /// Only logs the address here; Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static bool fullScreen = true;
        public static Resolution[] resolutions = new[]
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1024, height = 768, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
        /// <summary>
        /// The refresh rate is ignored here.
        /// </summary>
        public static void SetResolution(int w, int h, bool full, int rate) { SetResolution(w, h, full); }
        public static int sleepTimeout;
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class SystemInfo
    {
        /// <summary>The device id; the host sets it from the settings file.</summary>
        public static string deviceUniqueIdentifier = "device";
        public static string deviceModel = "stand-in";
        public static string operatingSystem = "Linux";
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type t) { } public RequireComponent(Type a, Type b) { } }
    [AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute { public ContextMenu(string item) { } }
}
