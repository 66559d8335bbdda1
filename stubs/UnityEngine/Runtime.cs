// Stand-in for Unity's engine (UnityEngine): Time, Input, Application, Screen, PlayerPrefs, Debug. Not the real engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319
    }

    /// <summary>Keys and clicks the host gave are seen for one frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> queued = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static bool mouseQueued, mouseDown;
        static readonly object gate = new object();

        public static Vector3 mousePosition { get; internal set; }

        internal static void Queue(KeyCode key)
        {
            lock (gate)
            {
                queued.Add(key);
            }
        }

        internal static void QueueMouse()
        {
            mouseQueued = true;
        }

        internal static void BeginFrame()
        {
            lock (gate)
            {
                down = new HashSet<KeyCode>(queued);
                queued.Clear();
            }
            mouseDown = mouseQueued;
            mouseQueued = false;
        }

        internal static void EndFrame()
        {
            down.Clear();
            mouseDown = false;
        }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// GetKey and GetKeyUp read the same one-frame set as GetKeyDown, so a key counts as held,
        /// and as released, only in the frame it was queued; in Unity GetKey stays true while the
        /// key is held and GetKeyUp is true in the release frame.
        /// </summary>
        public static bool GetKey(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return down.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

        /// <summary>
        /// Axes jump straight to -1, 0 or 1 from this frame's keys with no smoothing, and an
        /// unknown axis name gives 0, whereas Unity smooths per its input settings and throws for
        /// an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            if (axisName == "Horizontal")
            {
                return (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1 : 0);
            }
            if (axisName == "Vertical")
            {
                return (GetKey(KeyCode.W) || GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.S) || GetKey(KeyCode.DownArrow) ? 1 : 0);
            }
            return 0;
        }
    }

    public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// Always reports Android, unlike Unity, which reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool runInBackground { get; set; }
        public static bool isPlaying { get { return true; } }
        public static int loadedLevel { get { return Engine.CurrentScene; } }
        public static string loadedLevelName { get { return Engine.CurrentSceneName; } }

        /// <summary>The scene is loaded at the end of the frame.</summary>
        public static void LoadLevel(int index)
        {
            Engine.pendingScene = index.ToString();
        }

        public static void LoadLevel(string name)
        {
            Engine.pendingScene = name;
        }

        /// <summary>OnApplicationQuit runs at the end of the frame, then the program ends.</summary>
        public static void Quit()
        {
            Engine.quitRequested = true;
        }

        /// <summary>
        /// Only logs the address; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 here, whatever the window; Unity reports the current resolution.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    /// <summary>Kept in the file named by TEENPATTI_PREFS (default playerprefs.json), written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> data;

        static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("TEENPATTI_PREFS") ?? "playerprefs.json"; }
        }

        static Dictionary<string, string> Data
        {
            get
            {
                if (data == null)
                {
                    data = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return data;
            }
        }

        static void Set(string key, string value)
        {
            Data[key] = value;
            Save();
        }

        static string Get(string key, string kind)
        {
            string v;
            return Data.TryGetValue(key, out v) && v.StartsWith(kind) ? v.Substring(2) : null;
        }

        public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s:" + value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = Get(key, "i:");
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string v = Get(key, "f:");
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, "s:") ?? defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Data.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Data.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Data.Clear();
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));
        }
    }

    public static class Debug
    {
        static readonly object gate = new object();

        static void Write(string line)
        {
            lock (gate)
            {
                Console.WriteLine(line);
            }
        }

        public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Write("WARNING: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Write("ERROR: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }

        public static void LogException(Exception e)
        {
            string[] stack = (e.StackTrace ?? "").Split('\n').Select(s => s.TrimEnd())
                .Where(s => !s.TrimStart().StartsWith("at System.") && !s.Contains("InvokeStub_")).Take(4).ToArray();
            LogError(e.GetType().Name + ": " + e.Message + (stack.Length > 0 ? "\n" + string.Join("\n", stack) : ""));
        }
    }
}
