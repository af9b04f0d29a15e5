// Stand-in for Unity's runtime services: Time, Input (a device the host drives), Debug,
// Application, PlayerPrefs (in memory), Screen, Cursor, QualitySettings, TextAsset, Gizmos and
// the inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        /// <summary>The frame's scaled time; fixedDeltaTime inside FixedUpdate and the physics step.</summary>
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
            // This follows the host's steps, not wall-clock time as in Unity.
            realtimeSinceStartup += dt;
            frameCount++;
        }
        internal static void Reset()
        {
            timeScale = 1f; fixedDeltaTime = 0.02f; deltaTime = unscaledDeltaTime = 0f;
            time = unscaledTime = realtimeSinceStartup = 0f; frameCount = 0;
        }
    }

    public enum KeyCode
    {
        None, Return, Escape, C, F, K, M, P, R, X, PageUp, PageDown, LeftShift, RightShift, LeftControl, RightControl,
        Joystick1Button0, Joystick1Button1, Joystick1Button2, Joystick1Button4, Joystick1Button5, Joystick1Button7
    }

    /// <summary>The keyboard and gamepad: the host presses and releases keys and buttons and sets named axes.</summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly HashSet<string> down = new HashSet<string>();
        static readonly HashSet<string> up = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void Press(KeyCode key) { Press(key.ToString()); }
        public static void Release(KeyCode key) { Release(key.ToString()); }
        /// <summary>Presses a key or a named button: down for the next frame, held until released.</summary>
        public static void Press(string button) { if (held.Add(button)) down.Add(button); }
        public static void Release(string button) { if (held.Remove(button)) up.Add(button); }
        public static void SetAxis(string name, float value) { axes[name] = value; }

        /// <summary>
        /// Only a key pressed by its KeyCode name through Press counts; button names are not mapped
        /// to keys as Unity's input settings do.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
        public static bool GetButtonDown(string name) { return down.Contains(name); }
        public static bool GetButton(string name) { return held.Contains(name); }
        public static bool GetButtonUp(string name) { return up.Contains(name); }
        /// <summary>
        /// Both return the value last given to SetAxis, without Unity's smoothing, and 0 for a name
        /// never set; Unity throws for an axis that is not set up.
        /// </summary>
        public static float GetAxisRaw(string name) { return GetAxis(name); }
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
        public static bool anyKey { get { return held.Count > 0; } }

        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); axes.Clear(); }
    }

    public static class Debug
    {
        public static bool isDebugBuild = false;
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        static string dataPath;
        public static int targetFrameRate = -1;
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        /// <summary>Set by the host; a temporary folder by default.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null) persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-data");
                return dataPath;
            }
            set { dataPath = value; System.IO.Directory.CreateDirectory(value); }
        }
        /// <summary>Not Unity's: true once the game asked to quit.</summary>
        public static bool quitRequested { get; private set; }
        public static void Quit() { quitRequested = true; }
        internal static void Reset() { quitRequested = false; targetFrameRate = -1; dataPath = null; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public static class Screen
    {
        /// <summary>
        /// These are plain fields the host may set, unlike Unity, where they report the real
        /// resolution and cannot be assigned.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    public enum CursorLockMode { None, Locked, Confined }
    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class QualitySettings { public static int vSyncCount = 1; }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public class Font : Object { }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        /// <summary>Linear between keys, flat beyond them.</summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, time));
            return keys[keys.Length - 1].value;
        }
    }
    [Serializable]
    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8f) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } public RequireComponent(Type a, Type b) { } public RequireComponent(Type a, Type b, Type c) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string name) { } }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
