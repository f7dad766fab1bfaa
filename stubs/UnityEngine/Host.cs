// The one class beside Unity's names, for the example and the tests only: what the engine's player does
// (levels, resources, frames, a person's input, pause and quit) and what it shows (drawn items, printed lines).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Every printed line also goes here as it is printed.</summary>
        public static Action<string> Output;
        public static readonly List<string> Lines = new List<string>();
        public static readonly List<Exception> Errors = new List<Exception>();
        public static bool HasQuit { get; private set; }

        /// <summary>What the last frame's OnGUI calls drew.</summary>
        public static List<GuiItem> Drawn { get { return GUI.items_; } }

        /// <summary>The live objects of the loaded level.</summary>
        public static IEnumerable<GameObject> Objects { get { return World.objects_.Where(go => go.IsLive).ToList(); } }

        /// <summary>A new, empty world on the data folder: no levels, resources or objects; Android, 800x480, seed 0.</summary>
        public static void Reset(string dataFolder)
        {
            World.Clear();
            Lines.Clear();
            Errors.Clear();
            GUI.items_ = new List<GuiItem>();
            HasQuit = false;
            Application.persistentDataPath = dataFolder;
            Application.platform = RuntimePlatform.Android;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Screen.width = 800;
            Screen.height = 480;
            PlayerPrefs.Reload();
            Random.seed = 0;
            SetInput(new Touch[0], Vector2.zero, false, KeyCode.None);
        }

        public static void SetPlatform(RuntimePlatform platform) { Application.platform = platform; }
        public static void SetReachability(NetworkReachability reachability) { Application.internetReachability = reachability; }
        public static void SetSeed(int seed) { Random.seed = seed; }

        public static void RegisterLevel(string name, Action build) { World.levels_[name] = build; }
        public static void RegisterResource(string path, Object asset) { World.resources_[path] = asset; }

        /// <summary>Objects made inside build are a prefab: outside the level, until instantiated.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            World.buildingPrefab_ = true;
            try { return build(); }
            finally { World.buildingPrefab_ = false; }
        }

        public static void LoadLevel(string name) { World.LoadLevel(name); }

        public static void Frame() { World.Frame(null); }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.deltaTime);
            for (int i = 0; i < frames && !HasQuit; i++) Frame();
        }

        /// <summary>A touch at a screen point (top-left origin): began on one frame, ended on the next.</summary>
        public static void Touch(float x, float y)
        {
            Vector2 p = new Vector2(x, Screen.height - y);
            SetInput(new[] { new Touch { position = p, phase = TouchPhase.Began } }, p, false, KeyCode.None);
            Frame();
            SetInput(new[] { new Touch { position = p, phase = TouchPhase.Ended } }, p, false, KeyCode.None);
            Frame();
            SetInput(new Touch[0], p, false, KeyCode.None);
        }

        /// <summary>A touch that moves by dx, dy screen points (y down), as a swipe.</summary>
        public static void Drag(float dx, float dy)
        {
            Vector2 p = new Vector2(Screen.width / 2f, Screen.height / 2f), d = new Vector2(dx, -dy);
            SetInput(new[] { new Touch { position = p, phase = TouchPhase.Began } }, p, false, KeyCode.None);
            Frame();
            SetInput(new[] { new Touch { position = p + d, deltaPosition = d, phase = TouchPhase.Moved } }, p + d, false, KeyCode.None);
            Frame();
            SetInput(new[] { new Touch { position = p + d, phase = TouchPhase.Ended } }, p + d, false, KeyCode.None);
            Frame();
            SetInput(new Touch[0], p + d, false, KeyCode.None);
        }

        /// <summary>A mouse click at a screen point (top-left origin): Fire1 goes up there and the GUI gets the click.</summary>
        public static void Click(float x, float y)
        {
            Vector2 p = new Vector2(x, Screen.height - y);
            SetInput(new Touch[0], p, true, KeyCode.None);
            World.Frame(new Vector2(x, y));
            SetInput(new Touch[0], p, false, KeyCode.None);
        }

        public static void Key(KeyCode key)
        {
            SetInput(new Touch[0], Input.mousePosition, false, key);
            Frame();
            SetInput(new Touch[0], Input.mousePosition, false, KeyCode.None);
        }

        static void SetInput(Touch[] touches, Vector2 mouse, bool fire1Up, KeyCode key)
        {
            Input.touches_ = touches;
            Input.mousePosition = mouse;
            Input.fire1Up_ = fire1Up;
            Input.keyDown_ = key;
        }

        /// <summary>Sends OnApplicationPause to every script, as when the phone leaves the game.</summary>
        public static void Pause() { World.Broadcast("OnApplicationPause", true); }

        /// <summary>Quits as the game does: OnApplicationQuit to every script, then PlayerPrefs are written.</summary>
        public static void Quit()
        {
            if (HasQuit) return;
            World.quitRequested_ = false;
            World.Broadcast("OnApplicationQuit", null);
            PlayerPrefs.Save();
            HasQuit = true;
        }

        public static void Print(string line)
        {
            lock (Lines) Lines.Add(line);
            if (Output != null) Output(line);
        }

        internal static void Error(Exception e)
        {
            lock (Errors) Errors.Add(e);
            Print("[error] " + e.GetType().Name + ": " + e.Message);
        }
    }
}
