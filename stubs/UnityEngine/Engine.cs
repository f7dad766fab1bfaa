// Stand-in for Unity's static services: Time, Screen, Application, PlayerPrefs, Resources, Debug, Input, WWW and the rest.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Every frame is a fixed 1/30 s.</summary>
        public static float deltaTime { get { return World.DeltaTime; } }
        public static float time { get { return (float)World.time_; } }
        public static int frameCount { get { return World.frame_; } }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 800;
        public static int height { get; internal set; } = 480;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum RuntimePlatform { OSXEditor, WindowsEditor, Android }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.Android;
        public static string persistentDataPath { get; internal set; } = string.Empty;
        public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string loadedLevelName { get; internal set; } = string.Empty;

        /// <summary>At the end of the frame the level's objects are destroyed and the named level is built.</summary>
        public static void LoadLevel(string name) { World.pendingLevel_ = name; }
        /// <summary>
        /// Same as LoadLevel and returns nothing, whereas Unity returns an AsyncOperation and loads
        /// in the background.
        /// </summary>
        public static void LoadLevelAsync(string name) { World.pendingLevel_ = name; }
        /// <summary>
        /// Prints the address instead of opening it in a browser as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Host.Print("[url] " + url); }
        /// <summary>At the end of the frame every script gets OnApplicationQuit and PlayerPrefs are written.</summary>
        public static void Quit() { World.quitRequested_ = true; }
    }

    /// <summary>Kept in memory, read from and written to PlayerPrefs.txt in the data folder.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values_;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values_ == null)
                {
                    values_ = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) values_[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                        }
                    }
                }
                return values_;
            }
        }

        internal static void Reload() { values_ = null; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            string v;
            int n;
            return Values.TryGetValue(key, out v) && v.StartsWith("i") && int.TryParse(v.Substring(1), out n) ? n : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue)
        {
            string v;
            return Values.TryGetValue(key, out v) && v.StartsWith("s") ? v.Substring(1) : defaultValue;
        }
        public static void SetInt(string key, int value) { Values[key] = "i" + value; }
        public static void SetString(string key, string value) { Values[key] = "s" + value; }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in Values) lines.Add(Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value));
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            Object o;
            return World.resources_.TryGetValue(path, out o) ? o : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Print(Convert.ToString(message)); }
        public static void LogError(object message) { Host.Print("[error] " + message); }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// A fixed name without the version details Unity includes in this string.
        /// </summary>
        public static string operatingSystem { get { return Application.platform == RuntimePlatform.Android ? "Android OS" : "Windows"; } }
    }

    public static class Handheld
    {
        public static void Vibrate() { Host.Print("[vibrate]"); }
    }

    /// <summary>Only file:// addresses: the texture is a placeholder named after the file, null when it is missing.</summary>
    public sealed class WWW
    {
        readonly string path_;
        public WWW(string url) { path_ = url.StartsWith("file://") ? url.Substring("file://".Length) : url; }
        /// <summary>
        /// Always true, and texture reads the file at once; Unity's WWW reports false while the
        /// request is in progress.
        /// </summary>
        public bool isDone { get { return true; } }
        public Texture2D texture
        {
            get { return File.Exists(path_) ? new Texture2D(1, 1) { name = Path.GetFileName(path_) } : null; }
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public enum KeyCode { None = 0, Escape = 27, Home = 278 }

    /// <summary>This frame's input, given by the host.</summary>
    public static class Input
    {
        internal static Touch[] touches_ = new Touch[0];
        internal static bool fire1Up_;
        internal static KeyCode keyDown_;

        public static int touchCount { get { return touches_.Length; } }
        public static Touch[] touches { get { return touches_; } }
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetButtonUp(string buttonName) { return buttonName == "Fire1" && fire1Up_; }
        /// <summary>
        /// Only one key can be down per frame here, while Unity reports every key pressed that
        /// frame.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && keyDown_ == key; }
    }
}
