// The example's levels and prefabs: each level built in code as its scene would hold it (the objects
// the scripts Find and FindChild, their components and public fields), with placeholder art: every
// texture is a blank placeholder named after its field, with the index for arrays.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds every scene of the example in code. Register first builds the shared prefabs into the
/// static fields below, then hands Host one builder per scene name. Each builder lays out the
/// objects its scene needs and wires those prefabs into the scripts' public fields. Textures then
/// fills the scripts' art fields with placeholders.
/// </summary>
public static class Levels
{
    /// <summary>Shapes in the order of the page's hole arrays (see commonutil.GetIndexFromHoleName).</summary>
    static readonly string[] Shapes = { "star", "moon", "cloud", "thornball", "flower", "heart", "diamond", "mouth" };
    /// <summary>
    /// The number of cloth variants: three player resources are registered per cloth (27 in all),
    /// ClothIcons and ClothNames get one placeholder each, and Cloth lists one price for each.
    /// </summary>
    const int Cloths = 9;

    /// <summary>
    /// BuildPrefabs sets these before Register passes any builder to Host; the level builders only
    /// read them.
    /// </summary>
    static GameObject page_, mousePoint_, skull_, levelUp_, speedUp_, go321_, lifeAdd1_;
    static GameObject[] golds_, commonEffects_, effectTypes_, effectNums_;

    public static void Register()
    {
        // Must come first: Round and the player lambdas read the prefab fields, which would still
        // be null otherwise.
        BuildPrefabs();
        Host.RegisterLevel("scene_select", Select);
        // The three round scenes share one builder and differ only in the book script and the GUI
        // script they add.
        Host.RegisterLevel("scene_main", () => Round(typeof(BookAction), typeof(MainSceneGui)));
        Host.RegisterLevel("scene_Newbie_main", () => Round(typeof(BookAction_Newbie), typeof(NewbieBookMainSceneGui)));
        Host.RegisterLevel("scene_zhanguo_main", () => Round(typeof(BookAction_Zhanguo), typeof(ZhanguoBookmainSceneGui)));
        Host.RegisterLevel("scene_end", () => Result<EndSceneGui>("Achievement", "Normal", "Restart", "Return"));
        Host.RegisterLevel("scene_end_level", () => Result<LevelEndSceneGui>("Achievement", "PassLevel", "FailLevel", "NextLevel_Newbie", "NextLevel_Zhanguo", "Return"));
        Host.RegisterLevel("scene_cloth", Cloth);
        // The bool says whether an AchievementList is built; of these menus only scene_achievement
        // passes true.
        Host.RegisterLevel("scene_story", () => Menu<StorySceneGui>(false, "Background", "Return"));
        Host.RegisterLevel("scene_achievement", () => Menu<AchievementSceneGui>(true, "Background", "Return"));
        Host.RegisterLevel("scene_setting", () => Menu<SettingSceneGui>(false, "Background", "Return"));
        Host.RegisterLevel("scene_selectbook", () => Menu<SelectBookSceneGui>(false, "Newbie", "Zhanguo", "BtnOk", "BtnReturn"));
        Host.RegisterLevel("scene_selectlevel", () => Menu<SelectLevelSceneGui>(false, "Newbie", "Zhanguo", "Newbie_Select", "Zhanguo_Select"));
    }

    #region levels
    /// <summary>
    /// Builds the mode-select scene: camera, ground, its sounds, a turning page and three mode
    /// icons that can be tapped.
    /// </summary>
    static void Select()
    {
        Camera();
        Ground();
        Sounds("page_end", "page_begin", "Background", "mode_levels", "mode_infinite", "mode_challenge", "BtnClick");
        GameObject app = new GameObject("AppUtil");
        app.AddComponent<AppUtil>();
        app.AddComponent<CameraFade>();
        GameObject page = new GameObject("Page2");
        page.AddComponent<MeshRenderer>();
        page.AddComponent<PageTurn>();
        string[] icons = { "Heart", "Watch", "Star" };
        for (int i = 0; i < icons.Length; i++)
        {
            // Icons sit 0.02 above the book at x = 0.1, 0.25 and 0.4 for Heart, Watch and Star.
            GameObject icon = Obj(icons[i], new Vector3(0.1f + 0.15f * i, 0.02f, 0.15f), null);
            icon.AddComponent<MeshRenderer>();
            // The trigger box gives the icon a collider, which Commands.Screen needs in order to
            // list it.
            Box(icon, new Vector3(0.08f, 0.1f, 0.08f), true);
            icon.AddComponent<ModeSelection_Menu>();
            // For example, "Selected_Star" lasts one second and fires StopAni at its end; Anim
            // leaves it stopped until a script plays it.
            Anim(icon, Clip("Selected_" + icons[i], 1f, "StopAni", 1f));
        }
        new GameObject("BookAction").AddComponent<BookAction_Menu>();
        Textures(new GameObject("GUIManager").AddComponent<SelectSceneGui>());
    }

    /// <summary>
    /// The book type must derive from BookAction, because of the cast below. The gui type must have
    /// a public instance field book_ that can hold it; otherwise GetField returns null and the
    /// SetValue call throws.
    /// </summary>
    static void Round(Type book, Type gui)
    {
        Camera();
        Ground();
        Sounds("Background", "DieOnce", "GoldAppear", "Page_Begin", "Page_End", "Time_Out", "Time_Roll", "Scream", "Reset", "EatGold", "Time_10", "Time_5", "PassLevel", "FailLevel");
        SpecialEffect effects = new GameObject("SpecialEffect").AddComponent<SpecialEffect>();
        effects.CommonEffect = commonEffects_;
        effects.EffectTypes = effectTypes_;
        effects.EffectNum = effectNums_;
        // AddComponent(Type) is used because the book script is chosen per scene; the prefab
        // fields set next are the ones every book shares.
        BookAction action = (BookAction)new GameObject("BookAction").AddComponent(book);
        action.Page = page_;
        action.Golds = golds_;
        action.Collisition_10 = skull_;
        action.LevelupEffect = levelUp_;
        action.SpeedupEffect = speedUp_;
        GameObject born = new GameObject("InitBornEffect");
        born.AddComponent<InitBornEffect>();
        Anim(born, Clip("Born", 1f, "BornPlayer", 0.5f));
        Component hud = new GameObject("GUIManager").AddComponent(gui);
        Textures(hud);
        // The GUI script is only known as a Type here, so its book_ field is set by reflection
        // after Textures has filled its art.
        hud.GetType().GetField("book_").SetValue(hud, action);
    }

    /// <summary>
    /// Result scenes get no camera or ground: only their sounds, the achievement list and a GUI
    /// script.
    /// </summary>
    static void Result<T>(params string[] sounds) where T : MonoBehaviour
    {
        Sounds(sounds);
        Achievements();
        Textures(new GameObject("GUIManager").AddComponent<T>());
    }

    static void Menu<T>(bool achievements, params string[] sounds) where T : MonoBehaviour
    {
        Sounds(sounds);
        if (achievements) Achievements();
        Textures(new GameObject("GUIManager").AddComponent<T>());
    }

    static void Cloth()
    {
        Camera();
        Sounds("Background", "Return");
        ClothesSceneGui gui = new GameObject("GUIManager").AddComponent<ClothesSceneGui>();
        Textures(gui);
        // One price per cloth index, nine entries to match Cloths; cloth 0 costs nothing.
        gui.ClothPrice = new[] { 0, 50, 100, 150, 200, 300, 400, 500, 800 };
    }
    #endregion

    #region prefabs
    /// <summary>
    /// Ordered so that each prefab a later one uses (burst, mousePoint_, go321_, lifeAdd1_) is
    /// already assigned when the later lambda is passed to Host.Prefab.
    /// </summary>
    static void BuildPrefabs()
    {
        mousePoint_ = Host.Prefab(() => Plain("MousePoint"));
        skull_ = Host.Prefab(() => Effect<CommonEndEffect>("Skull", "End"));
        levelUp_ = Host.Prefab(() => Effect<CommonEndEffect>("Tip_LevelUp", "End"));
        speedUp_ = Host.Prefab(() => Effect<CommonEndEffect>("Tip_SpeedUp", "End"));
        lifeAdd1_ = Host.Prefab(() => Effect<LifeAdd1Effect>("Life_Add1", "Disappear"));
        GameObject burst = Host.Prefab(() => Effect<CoinEffect>("CoinBurst", "Disappear"));
        go321_ = Host.Prefab(() =>
        {
            GameObject go = new GameObject("Go321");
            go.AddComponent<Go321Effect>();
            // The countdown clip runs 3.2 s, with On_3, On_2 and On_1 one second apart from 0.2 s
            // and EndGo at the end. Unlike most clips it plays automatically.
            Anim(go, Clip("Go321", 3.2f, "On_3", 0.2f, "On_2", 1.2f, "On_1", 2.2f, "EndGo", 3.2f)).playAutomatically = true;
            return go;
        });
        // Small, mid and big coins add 1, 2 and 5 gold, and all three share the one burst prefab.
        golds_ = new[] { Host.Prefab(() => Coin("Coin_Small", 1, burst)), Host.Prefab(() => Coin("Coin_Mid", 2, burst)), Host.Prefab(() => Coin("Jade_Big", 5, burst)) };
        // Named Effect_Common0 to Effect_Common4; the effect types below run from Effect_Type0 to
        // Effect_Type7.
        commonEffects_ = Prefabs("Effect_Common", 5);
        effectTypes_ = Prefabs("Effect_Type", 8);
        effectNums_ = new[] { Host.Prefab(() => Plain("Effect_x3")), Host.Prefab(() => Plain("Effect_x5")) };
        page_ = Host.Prefab(Page);
        for (int cloth = 0; cloth < Cloths; cloth++)
        {
            // A for loop's variable is shared by every lambda made in the loop, so without this
            // copy each lambda would read the final value, 9, if it ran later.
            int c = cloth;
            // For example, cloth 3 registers Players/Player0_3 (menu player), Players/Player1_3
            // (round player) and Players/Player2_3 (preview).
            Host.RegisterResource("Players/Player0_" + c, Host.Prefab(() => MenuPlayer(c)));
            Host.RegisterResource("Players/Player1_" + c, Host.Prefab(() => RoundPlayer(c)));
            Host.RegisterResource("Players/Player2_" + c, Host.Prefab(() => Model("PlayerPreview", c, new Vector3(0.25f, 0.05f, 0))));
        }
    }

    static GameObject Page()
    {
        GameObject go = new GameObject("Page");
        go.AddComponent<MeshRenderer>();
        go.AddComponent<PageTurn>();
        PageGenDetail gen = go.AddComponent<PageGenDetail>();
        // Two 1x1 map objects, then three hole arrays of eight shapes each; the index in each
        // array follows Shapes.
        gen.TR_1X1_map = new[] { Plain("TR_1x1_map0"), Plain("TR_1x1_map1") };
        gen.TR_1X1 = Holes("TR_1x1_", 1);
        gen.TR_2x2 = Holes("TR_2x2_", 2);
        gen.TR_3X3 = Holes("TR_3x3_", 3);
        return go;
    }

    /// <summary>Holes are layer 9 with a box one, two or three cells (0.1) wide.</summary>
    static GameObject[] Holes(string prefix, int cells)
    {
        GameObject[] holes = new GameObject[Shapes.Length];
        for (int i = 0; i < Shapes.Length; i++)
        {
            holes[i] = Plain(prefix + Shapes[i]);
            holes[i].layer = 9;
            // For example, cells = 3 gives a solid 0.3 x 0.01 x 0.3 box, three 0.1 cells a side.
            Box(holes[i], new Vector3(0.1f * cells, 0.01f, 0.1f * cells), false);
        }
        return holes;
    }

    static GameObject Coin(string name, int gold, GameObject burst)
    {
        GameObject go = Plain(name);
        // Raises the coin 0.04 above the book; its 0.06 trigger cube stays centred on it.
        go.transform.localPosition = new Vector3(0, 0.04f, 0);
        Box(go, new Vector3(0.06f, 0.06f, 0.06f), true);
        CoinAction coin = go.AddComponent<CoinAction>();
        // These names match the Born clip and the "particle" child made below, so the script can
        // find them by name.
        coin.BornAniName = "Born";
        coin.ParticleName = "particle";
        coin.GoldAdd = gold;
        coin.DisappearAni = burst;
        // Born lasts 0.5 s and fires Stand at its end; Stand is the one-second clip that follows.
        Anim(go, Clip("Born", 0.5f, "Stand", 0.5f), Clip("Stand", 1f));
        GameObject particle = Obj("particle", Vector3.zero, go.transform);
        // The emitter starts disabled, so the coin shows no particles until the script turns it
        // on.
        particle.AddComponent<ParticleEmitter>().enabled = false;
        return go;
    }

    static GameObject Model(string name, int cloth, Vector3 position)
    {
        GameObject go = Obj(name, position, null);
        GameObject body = Obj("Body", position, go.transform);
        // The texture's name tells the cloth apart, for example "Cloth4"; Commands.Screen prints
        // it as "wears Cloth4".
        body.AddComponent<SkinnedMeshRenderer>().material.mainTexture = new Texture2D(1, 1) { name = "Cloth" + cloth };
        return go;
    }

    static GameObject MenuPlayer(int cloth)
    {
        GameObject go = Model("PlayerMenu", cloth, new Vector3(0.25f, 0.008f, -0.1f));
        // With a 0.1 height, moving the centre up 0.05 makes the box span from the root's feet to
        // 0.1 above them.
        Box(go, new Vector3(0.05f, 0.1f, 0.05f), false).center = new Vector3(0, 0.05f, 0);
        go.AddComponent<PlayAction_Menu>();
        go.AddComponent<PlayerMouseAction>().MousePoint = mousePoint_;
        Anim(go, Clip("stand", 1f), Clip("run", 1f));
        return go;
    }

    static GameObject RoundPlayer(int cloth)
    {
        // Every child below is given this same world position, so after parenting each sits at the
        // root's origin.
        Vector3 start = new Vector3(0.2837424f, 0.008f, 0.0008934624f);
        GameObject go = Model("PlayerRound", cloth, start);
        Box(go, new Vector3(0.05f, 0.1f, 0.05f), false).center = new Vector3(0, 0.05f, 0);
        Obj("Shadow", start, go.transform).AddComponent<MeshRenderer>();
        PlayerAction player = go.AddComponent<PlayerAction>();
        player.Go321Ani = go321_;
        player.Life_Add1 = lifeAdd1_;
        player.MousePoint = mousePoint_;
        // dead fires DieLoop at its end, so deadloop can follow; born fires BornEnd at its end;
        // pass runs 3 s with no events.
        Anim(go, Clip("stand", 1f), Clip("run", 1f), Clip("dead", 1f, "DieLoop", 1f), Clip("deadloop", 1f), Clip("born", 1f, "BornEnd", 1f), Clip("pass", 3f));
        Transform effect = Obj("BornEffect", start, go.transform).transform;
        foreach (string part in new[] { "fire", "fire2", "relive" })
        {
            GameObject p = Obj(part, start, effect);
            // All three effect parts start with their renderers off, so the effect stays hidden
            // until it is enabled.
            p.AddComponent<MeshRenderer>().enabled = false;
            // Only relive gets BornEffect and a clip that ends in StopAni; fire and fire2 use
            // UVAnimationBorn and a clip with no events.
            if (part == "relive")
            {
                p.AddComponent<BornEffect>();
                p.AddComponent<UVAnimation>();
                Anim(p, Clip("Take 001", 1f, "StopAni", 1f));
            }
            else
            {
                p.AddComponent<UVAnimationBorn>();
                Anim(p, Clip("Take 001", 1f));
            }
        }
        return go;
    }

    /// <summary>
    /// The clip shares the object's name and fires endEvent at one second; for example, Skull calls
    /// End at 1 s. These effects play on their own.
    /// </summary>
    static GameObject Effect<T>(string name, string endEvent) where T : MonoBehaviour
    {
        GameObject go = Plain(name);
        go.AddComponent<T>();
        Anim(go, Clip(name, 1f, endEvent, 1f)).playAutomatically = true;
        return go;
    }

    static GameObject[] Prefabs(string prefix, int count)
    {
        GameObject[] list = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            // Copied for the same reason as in the cloth loop: each lambda must keep its own
            // index.
            int n = i;
            list[i] = Host.Prefab(() => Plain(prefix + n));
        }
        return list;
    }
    #endregion

    #region parts
    static GameObject Obj(string name, Vector3 position, Transform parent)
    {
        GameObject go = new GameObject(name);
        // Position is set before the parent, and setting the parent keeps world position. So a
        // child given its parent's position ends at local zero.
        go.transform.position = position;
        if (parent != null) go.transform.parent = parent;
        return go;
    }

    static GameObject Plain(string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<MeshRenderer>();
        return go;
    }

    static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
    {
        // Returns the collider so callers can move its centre.
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>A camera above the book looking down: screen right is +x, screen up is +z.</summary>
    static void Camera()
    {
        // From y = 1 with a 40° vertical field of view, the book at y = 0 shows tan(20°) ≈ 0.36
        // either side of the centre along z.
        GameObject go = Obj("Main Camera", new Vector3(0, 1, 0), null);
        go.transform.rotation = Quaternion.Euler(90, 0, 0);
        UnityEngine.Camera cam = go.AddComponent<UnityEngine.Camera>();
        cam.fieldOfView = 40;
        cam.farClipPlane = 10;
    }

    /// <summary>Layer 8 takes the taps; its top face is the book at y = 0.</summary>
    static void Ground()
    {
        GameObject go = Obj("Ground", Vector3.zero, null);
        go.layer = 8;
        // 2 wide on x and z; centred at -0.01 with half-height 0.01, so its top sits exactly at y
        // = 0.
        Box(go, new Vector3(2, 0.02f, 2), false).center = new Vector3(0, -0.01f, 0);
    }

    static void Sounds(params string[] names)
    {
        GameObject manager = new GameObject("SoundManager");
        // Each call makes a new SoundManager, with one AudioSource child per name; every builder
        // here calls it only once.
        foreach (string name in names) Obj(name, Vector3.zero, manager.transform).AddComponent<AudioSource>();
    }

    static void Achievements()
    {
        AchievementList list = new GameObject("AchievementList").AddComponent<AchievementList>();
        // Its array fields get 60 placeholders each from Counts.
        Textures(list);
    }

    static AnimationClip Clip(string name, float length, params object[] events)
    {
        AnimationClip clip = new AnimationClip { name = name, length = length };
        // Events come as (name, time) pairs; a trailing item without a time is skipped. For
        // example, ("Stand", 0.5f) makes one event at 0.5 s.
        for (int i = 0; i + 1 < events.Length; i += 2)
        {
            // Convert.ToSingle accepts int or float times alike.
            clip.AddEvent(new AnimationEvent { functionName = (string)events[i], time = Convert.ToSingle(events[i + 1]) });
        }
        return clip;
    }

    static Animation Anim(GameObject go, params AnimationClip[] clips)
    {
        Animation anim = go.AddComponent<Animation>();
        foreach (AnimationClip clip in clips) anim.AddClip(clip, clip.name);
        // The first clip becomes the default; clips must hold at least one clip, or this index
        // throws.
        anim.clip = clips[0];
        // Off by default; callers that need a clip to play on its own set this to true on the
        // returned Animation.
        anim.playAutomatically = false;
        return anim;
    }

    /// <summary>How many placeholders an array field gets; ten otherwise, so digits read as digits.</summary>
    static readonly Dictionary<string, int> Counts = new Dictionary<string, int>
    {
        { "AchievementList_", 60 }, { "AchievementListLabels_", 60 }, { "Story", 6 }, { "StoryLabel", 6 },
        { "ClothIcons", Cloths }, { "ClothNames", Cloths }, { "Books", 3 }, { "PromptWindow", 2 },
        { "TRMap_", 8 }, { "TRMapMark_", 8 }, { "IconBook", 2 },
    };

    /// <summary>Every Texture field gets a blank placeholder named after the field, Texture arrays one per index, GUISkin a plain skin.</summary>
    static void Textures(Component script)
    {
        // Only public instance fields whose type is exactly Texture, GUISkin or Texture[] are
        // filled; a Texture2D field, for example, is left as it is.
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.FieldType == typeof(Texture)) f.SetValue(script, new Texture2D(1, 1) { name = f.Name });
            else if (f.FieldType == typeof(GUISkin)) f.SetValue(script, new GUISkin { name = f.Name });
            else if (f.FieldType == typeof(Texture[]))
            {
                int n;
                // Keys must match field names exactly, trailing underscore included.
                if (!Counts.TryGetValue(f.Name, out n)) n = 10;
                Texture[] list = new Texture[n];
                // For example, a field "Story" gets six textures named Story0 to Story5; an array
                // not in Counts gets Name0 to Name9.
                for (int i = 0; i < n; i++) list[i] = new Texture2D(1, 1) { name = f.Name + i };
                f.SetValue(script, list);
            }
        }
    }
    #endregion
}
