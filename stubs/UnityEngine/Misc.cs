// Stand-in for UnityEngine (the Unity engine is the host and is not here): attributes, Debug, Time, Input, Screen, Random, device info.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public enum RuntimeInitializeLoadType { BeforeSceneLoad }
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeLoadType loadType { get; }
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { this.loadType = loadType; }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Print(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// Warnings and errors print exactly like Log with no level attached, unlike Unity, which
        /// marks them as warnings and errors.
        /// </summary>
        public static void LogWarning(object message) { Log(message); }
        public static void LogError(object message) { Log(message); }
    }

    public static class Time
    {
        internal const float Step = 0.02f;
        static float s_Delta;
        static double s_Time;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = Step;
        /// <summary>
        /// Each frame here advances exactly Step seconds scaled by timeScale, with no link to real
        /// elapsed time, unlike Unity, where deltaTime measures the real length of the frame.
        /// </summary>
        public static float deltaTime { get { return Engine.InFixed ? fixedDeltaTime : s_Delta; } }
        public static float smoothDeltaTime { get { return s_Delta; } }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get { return (float)s_Time; } }
        public static int frameCount { get; private set; }
        internal static void BeginFrame()
        {
            frameCount++;
            unscaledDeltaTime = Step;
            s_Delta = Step * timeScale;
            s_Time += s_Delta;
        }
        internal static void Reset()
        {
            timeScale = 1f; fixedDeltaTime = Step; s_Delta = 0f; unscaledDeltaTime = 0f;
            s_Time = 0; frameCount = 0;
        }
    }

    public enum KeyCode
    {
        None = 0, Space = 32,
        A = 97, D = 100, E, F, P = 112, Q, R, S, W = 119,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Mouse0 = 323
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        static readonly List<Action> s_Pending = new List<Action>();
        static readonly Dictionary<KeyCode, int> s_Release = new Dictionary<KeyCode, int>();
        public static Vector3 mousePosition { get; private set; }
        public static bool anyKeyDown { get { return s_Down.Count > 0; } }
        public static bool GetKey(KeyCode k) { return s_Held.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return s_Down.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return s_Up.Contains(k); }
        public static bool GetKey(string name) { return GetKey(Code(name)); }
        public static bool GetMouseButton(int b) { return GetKey(KeyCode.Mouse0 + b); }
        public static bool GetMouseButtonDown(int b) { return GetKeyDown(KeyCode.Mouse0 + b); }
        public static bool GetMouseButtonUp(int b) { return GetKeyUp(KeyCode.Mouse0 + b); }
        static KeyCode Code(string name)
        {
            switch (name)
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
            }
            // An unknown key name gives KeyCode.None and so false here, unlike Unity, which throws
            // an ArgumentException.
            return Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None;
        }

        // host side: takes effect at the start of the next frame
        internal static void Press(KeyCode k, int frames)
        {
            s_Pending.Add(() => { s_Down.Add(k); s_Held.Add(k); s_Release[k] = Time.frameCount + Math.Max(1, frames); });
        }
        internal static void Mouse(int what, float x, float y)
        {
            s_Pending.Add(() =>
            {
                mousePosition = new Vector3(x, y, 0f);
                if (what == 1) { s_Down.Add(KeyCode.Mouse0); s_Held.Add(KeyCode.Mouse0); s_Release.Remove(KeyCode.Mouse0); }
                if (what == 2 && s_Held.Remove(KeyCode.Mouse0)) s_Up.Add(KeyCode.Mouse0);
            });
        }
        internal static void BeginFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            foreach (KeyValuePair<KeyCode, int> kv in new List<KeyValuePair<KeyCode, int>>(s_Release))
            {
                if (Time.frameCount < kv.Value) continue;
                s_Release.Remove(kv.Key);
                if (s_Held.Remove(kv.Key)) s_Up.Add(kv.Key);
            }
            foreach (Action a in s_Pending.ToArray()) a();
            s_Pending.Clear();
        }
        internal static void Reset()
        {
            s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_Pending.Clear(); s_Release.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 here, unlike Unity, which reports the actual screen size.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class Random
    {
        static System.Random s_Rng = new System.Random();
        public static void InitState(int seed) { s_Rng = new System.Random(seed); }
        public static float value { get { return (float)s_Rng.NextDouble(); } }
        public static int Range(int min, int max) { return max <= min ? min : s_Rng.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)s_Rng.NextDouble() * (max - min); }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "standin-device-0001"; } }
    }

    public static class Handheld
    {
        /// <summary>
        /// Does nothing here; Unity vibrates the device.
        /// </summary>
        public static void Vibrate() { }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement { }
}
