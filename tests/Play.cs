using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Plays the example from its start, as a person types its commands.</summary>
public static class Play
{
    public static string Start(RuntimePlatform platform = RuntimePlatform.Android)
    {
        string dir = TestWorld.Fresh();
        Commands.Start(dir, platform, 0);
        return dir;
    }

    /// <summary>A new start of the program on the same data folder.</summary>
    public static void Restart(string dir)
    {
        TestWorld.Restart(dir);
        Commands.Start(dir, RuntimePlatform.Android, 0);
    }

    public static void Do(params string[] lines) { foreach (string line in lines) Commands.Run(line); }

    public static bool Until(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 30 && !Host.HasQuit; i++)
        {
            if (done()) return true;
            Host.Frame();
        }
        return done();
    }

    public static void WaitLevel(string name, float seconds) { Assert.True(Until(() => Application.loadedLevelName == name, seconds), "still in " + Application.loadedLevelName); }
    public static bool Drawn(string texture) { return Host.Drawn.Any(i => i.Texture == texture); }
    public static int Count(string line) { return Host.Lines.Count(l => l == line); }

    /// <summary>Taps an icon of the menu and waits for the page turn to load the mode's level.</summary>
    public static void Mode(string icon, string level)
    {
        Do("tap " + icon);
        WaitLevel(level, 15);
    }

    /// <summary>The page that is turning over onto the player, once it has begun.</summary>
    public static GameObject TurningPage(float seconds)
    {
        GameObject page = null;
        Until(() => (page = Host.Objects.FirstOrDefault(o => o.GetComponent<PageTurn>() != null && o.transform.eulerAngles.z > 182 && o.renderer.enabled)) != null, seconds);
        return page;
    }

    /// <summary>Walks the player to where the hole will lie when its page has turned over.</summary>
    public static void WalkToLanding(GameObject hole)
    {
        Vector3 l = hole.transform.localPosition;
        Vector2 p = Commands.ToScreen(new Vector3(-l.x, 0, l.z));
        Host.Touch(p.x, p.y);
    }

    /// <summary>The spine of the book, where no hole lands.</summary>
    public static void WalkToSpine() { Do("tap 400 240"); }

    public static GameObject[] Holes(GameObject page)
    {
        return Enumerable.Range(0, page.transform.childCount).Select(i => page.transform.GetChild(i).gameObject).Where(g => g.layer == 9).ToArray();
    }
}
