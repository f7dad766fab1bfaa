// The start of the example: the host's part of the engine. It loads scene_select and reads a person's
// commands, one a line, from standard input (see README).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Options come in flag/value pairs, and a trailing flag with no value is ignored. An unknown
    /// flag prints usage and returns 2; a bad enum or number value makes Enum.Parse or int.Parse
    /// throw.
    /// </summary>
    public static int Main(string[] args)
    {
        string data = Path.Combine(Directory.GetCurrentDirectory(), "gamedata");
        RuntimePlatform platform = RuntimePlatform.Android;
        int seed = 0;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data") data = args[i + 1];
            else if (args[i] == "--platform") platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i + 1]);
            else if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
            else { Console.Error.WriteLine("usage: [--platform Android|WindowsEditor] [--data DIR] [--seed N]"); return 2; }
        }
        // Set before Start, so whatever loading scene_select prints reaches the console.
        Host.Output = Console.WriteLine;
        Commands.Start(data, platform, seed);
        string line;
        // Ends on the quit command or at the end of input; Quit is called here for either case.
        while (!Host.HasQuit && (line = Console.ReadLine()) != null)
        {
            Commands.Run(line);
        }
        Host.Quit();
        return 0;
    }
}

/// <summary>The commands a person types; the tests play through them too.</summary>
public static class Commands
{
    /// <summary>
    /// Order matters: the data folder exists before Reset, platform and seed are set before the
    /// levels load, and one Frame makes scene_select live before the first command.
    /// </summary>
    public static void Start(string dataFolder, RuntimePlatform platform, int seed)
    {
        Directory.CreateDirectory(dataFolder);
        Host.Reset(dataFolder);
        Host.SetPlatform(platform);
        Host.SetSeed(seed);
        Levels.Register();
        Host.LoadLevel("scene_select");
        Host.Frame();
    }

    public static void Run(string line)
    {
        // Words split on spaces or tabs; blank lines and lines starting with # do nothing.
        string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        Vector2 p;
        switch (w[0])
        {
            // wait, drag and key read their arguments by index, so they must be given.
            case "wait": Host.Run(Num(w[1])); break;
            // tap targets scene objects through the camera, click targets GUI buttons; both accept
            // "x y" or a name.
            case "tap": if (Point(w, ObjectPoint, out p)) Host.Touch(p.x, p.y); break;
            case "click": if (Point(w, ButtonPoint, out p)) Host.Click(p.x, p.y); break;
            case "drag": Host.Drag(Num(w[1]), Num(w[2])); break;
            case "key": Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
            case "pause": Host.Pause(); break;
            case "screen": Screen(); break;
            case "quit": Host.Quit(); break;
            default: Host.Print("unknown command: " + w[0]); break;
        }
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same under any locale.
    /// </summary>
    static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static bool Point(string[] w, Func<string, Vector2?> byName, out Vector2 p)
    {
        p = Vector2.zero;
        if (w.Length >= 3) { p = new Vector2(Num(w[1]), Num(w[2])); return true; }
        // Three or more words give coordinates and two give a name; a lone command word prints
        // "nothing named ?".
        Vector2? found = w.Length == 2 ? byName(w[1]) : null;
        if (found == null) { Host.Print("nothing named " + (w.Length > 1 ? w[1] : "?")); return false; }
        p = found.Value;
        return true;
    }

    /// <summary>The screen point (top-left origin) of the live object of that name, or whose name starts with it.</summary>
    public static Vector2? ObjectPoint(string name)
    {
        // An exact name wins over a prefix match; for example, "Coin" finds "Coin_Small" only when
        // no object is named exactly "Coin".
        GameObject go = Host.Objects.FirstOrDefault(o => o.name == name) ?? Host.Objects.FirstOrDefault(o => o.name.StartsWith(name));
        if (go == null || Camera.mainCamera == null) return null;
        return ToScreen(go.transform.position);
    }

    public static Vector2 ToScreen(Vector3 world)
    {
        Vector3 s = Camera.mainCamera.WorldToScreenPoint(world);
        // The engine's screen y grows upward, so it is flipped: with a height of 480, s.y = 100
        // becomes 380.
        return new Vector2(s.x, UnityEngine.Screen.height - s.y);
    }

    /// <summary>The centre of the last drawn button whose texture is that name.</summary>
    public static Vector2? ButtonPoint(string texture)
    {
        GuiItem b = Host.Drawn.LastOrDefault(i => i.Kind == "Button" && i.Texture == texture);
        if (b == null) return null;
        // For example, a rect at (10, 20) sized 100 x 40 gives (60, 40).
        return new Vector2(b.Rect.x + b.Rect.width / 2, b.Rect.y + b.Rect.height / 2);
    }

    /// <summary>What the last frame drew, then the objects with a collider (holes, coins, icons, the player) where they show.</summary>
    static void Screen()
    {
        foreach (GuiItem i in Host.Drawn)
        {
            Host.Print(string.Format(CultureInfo.InvariantCulture, "gui {0} {1} {2}{3}{4}", i.Kind, i.Texture, i.Rect, i.InWindow ? " window" : "", i.Alpha < 1 ? " alpha " + i.Alpha.ToString("F2", CultureInfo.InvariantCulture) : ""));
        }
        if (Camera.mainCamera == null) return;
        foreach (GameObject go in Host.Objects)
        {
            // Objects with no box are skipped unless named Player, and the ground on layer 8 is
            // always skipped.
            if ((go.GetComponent<BoxCollider>() == null && go.name != "Player") || go.layer == 8) continue;
            Transform parent = go.transform.parent;
            // Children of a parent whose renderer is off are hidden, so they are not listed.
            if (parent != null && parent.renderer != null && !parent.renderer.enabled) continue;
            Vector2 s = ToScreen(go.transform.position);
            Transform body = go.transform.FindChild("Body");
            // Only models with a Body child carrying a texture print "wears"; other objects print
            // their name and position only.
            string wears = body != null && body.renderer.material.mainTexture != null ? " wears " + body.renderer.material.mainTexture.name : "";
            Host.Print(string.Format(CultureInfo.InvariantCulture, "obj {0} {1:F0} {2:F0}{3}", go.name, s.x, s.y, wears));
        }
    }
}
