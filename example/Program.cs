// The host's part, not the game: it builds the start and the scenes "Menu" and "Game" as the engine
// would load them, runs frames and takes the player's input as typed commands, one a line.
using System;
using System.Globalization;
using System.Linq;
using CustomCode;
using UnityEngine;

/// <summary>
/// Start must run before any Command, so both scene builders are registered before the first load.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        // Reading stops when Engine.quit is set or input ends, where ReadLine gives null.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    /// <summary>The banner's object, made once and kept across scenes, then the scene "Menu".</summary>
    public static void Start()
    {
        // Register numbers scenes in call order, so Menu is 0 and Game is 1, the index Engine.Load
        // passes with OnLevelWasLoaded.
        Engine.Register("Menu", BuildMenu);
        Engine.Register("Game", BuildGame);
        GameObject banner = new GameObject("FullScreenBanner");
        banner.AddComponent<FullScreenBannerCustom>();
        // Engine.Load removes every root object that is not kept, so the banner survives each
        // scene change.
        GameObject.DontDestroyOnLoad(banner);
        Application.LoadLevel("Menu");
        // This frame gives the menu's behaviours their Start before the first command is read.
        Engine.Frame();
    }

    /// <summary>Carries out one command, then runs one frame.</summary>
    public static void Command(string line)
    {
        // RemoveEmptyEntries drops extra spaces, and a blank line gives no words, so
        // FirstOrDefault yields null and the null case runs.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Find only sees active objects and also takes a "Parent/Child" path; no match gives null,
        // which the guarded cases reject, so they fall to default.
        GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
        switch (words.FirstOrDefault())
        {
            // Down, up and then up-as-button is the order of a press released over the same
            // object; MButton's onClick answers only the last.
            case "click" when target != null:
                Engine.Send(target, "OnMouseDown");
                Engine.Send(target, "OnMouseUp");
                Engine.Send(target, "OnMouseUpAsButton");
                break;
            case "drag" when target != null && words.Length == 6:
                float[] p = words.Skip(2).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
                Engine.Pointer(p[0], p[1]);
                Engine.Send(target, "OnMouseDown");
                // One step for each 10 pixels along the longer axis, at least one: from (100,100)
                // to (100,355) gives 255/10 = 25.5, cut to 25 steps of 10.2 pixels each.
                int steps = Math.Max(1, (int)(Math.Max(Math.Abs(p[2] - p[0]), Math.Abs(p[3] - p[1])) / 10));
                for (int i = 1; i <= steps; i++)
                {
                    // Step i is i/steps of the way, so the last step lands exactly on the end
                    // point.
                    Engine.Pointer(p[0] + (p[2] - p[0]) * i / steps, p[1] + (p[3] - p[1]) * i / steps);
                    Engine.Send(target, "OnMouseDrag");
                    // Each step runs a frame, so Update sees every pointer position.
                    Engine.Frame();
                }
                // No OnMouseUpAsButton is sent, so a drag never counts as a click.
                Engine.Send(target, "OnMouseUp");
                break;
            case "back":
                // The flag lasts until the end of the next frame, which is the one run below.
                Engine.Back();
                break;
            case "wait" when words.Length == 2:
                // Seconds become frames at 0.05 each: "wait 1" runs 20 frames, plus the frame
                // below; "wait 0.01" rounds to none.
                for (int i = (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) / Engine.deltaTime); i > 0; i--)
                {
                    Engine.Frame();
                }
                break;
            case "pause":
                // Focus is lost before pausing and comes back after resuming, so the two commands
                // mirror each other.
                Engine.Focus(false);
                Engine.Pause(true);
                break;
            case "resume":
                Engine.Pause(false);
                Engine.Focus(true);
                break;
            case "show":
                foreach (GameObject o in Engine.Objects)
                {
                    Console.WriteLine(Show(o));
                }
                break;
            case null:
                break;
            default:
                // An unknown name is reported; any other unmatched command prints the help, as
                // does "click" with no name.
                Console.WriteLine(target == null && words.Length > 1 ? "No active object " + words[1] : "Commands: click NAME, drag NAME X1 Y1 X2 Y2, back, wait SECONDS, pause, resume, show");
                break;
        }
        // Every command, even a blank or unknown one, ends with one frame.
        Engine.Frame();
    }

    static string Show(GameObject o)
    {
        string line = Path(o.transform) + " " + o.transform.position;
        SpriteRenderer sprite = o.GetComponent<SpriteRenderer>();
        if (sprite != null)
        {
            // A renderer with no sprite shows only its order; "hidden" marks a disabled renderer.
            line += (sprite.sprite == null ? "" : " sprite=" + sprite.sprite.name) + " order=" + sprite.sortingOrder + (sprite.enabled ? "" : " hidden");
        }
        TextMesh text = o.GetComponent<TextMesh>();
        return text == null ? line : line + " text=\"" + text.text + "\"";
    }

    /// <summary>
    /// Joins names from the root down, as in "Pause/ResumeBtn", the same form Find accepts.
    /// </summary>
    static string Path(Transform t) => t.parent == null ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name;

    /// <summary>
    /// The parent is set before the position, so the given x, y and z are world coordinates that
    /// the Transform stores relative to the parent.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x, float y, float z = 0, string sprite = null)
    {
        GameObject o = new GameObject(name);
        o.transform.parent = parent;
        o.transform.position = new Vector3(x, y, z);
        if (sprite != null) o.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("art/" + sprite);
        return o;
    }

    static void Button(string name, Transform parent, float x, float y, string sprite) => Make(name, parent, x, y, 0, sprite).AddComponent<MButton>();

    static void CameraAndSounds(params string[] names)
    {
        // The camera sits at z -10, in front of the sprites at z 0 and 1.
        Make("Main Camera", null, 0, 0, -10).AddComponent<Camera>();
        foreach (string name in names)
        {
            GameObject o = Make(name, null, 0, 0);
            o.AddComponent<AudioSource>();
            o.AddComponent<MSound>();
        }
    }

    static void BuildMenu()
    {
        CameraAndSounds("UpSnd", "DownSnd");
        Menu menu = Make("Menu", null, 0, 0).AddComponent<Menu>();
        // Title and Logo share a place; Title is at z 1, behind Logo.
        menu.Title = Make("Title", menu.transform, 0, 2, 1, "title");
        menu.Logo = Make("Logo", menu.transform, 0, 2, 0, "logo");
        Button("PlayBtn", null, 0, -1, "play_btn");
        Button("SettingsBtn", null, 0, -3, "settings_btn");
    }

    static void BuildGame()
    {
        CameraAndSounds("UpSnd", "DownSnd", "ring");
        GameObject buttons = Make("Buttons", null, 0, 0);
        Button("PauseBtn", buttons.transform, 7.5f, 4.4f, "pause_btn");
        Button("ScreenShot", buttons.transform, 6.5f, 4.4f, "screenshot_btn");
        GameObject monsters = Make("Monsters", null, 0, 0);
        monsters.AddComponent<Monster>();
        // A renderer without a sprite, given sorting order 5.
        Make("head_towel", null, 0.13f, 0.45f).AddComponent<SpriteRenderer>().sortingOrder = 5;
        ButtonMenu tables = Strip("Menu", -4.2f, 0);
        // The names are full resource paths, "art/table_0" to "art/table_6", because SdvigRefresh
        // passes them to Resources.Load unchanged.
        tables.names = Enumerable.Range(0, 7).Select(i => "art/table_" + i).ToList();
        ButtonMenu items = Strip("Menu2", 3.2f, 1);
        Tool tools = Make("tools", null, 0, 0).AddComponent<Tool>();
        SpriteRenderer brush = Make("brush", tools.transform, 0, 0, 0, "brush").GetComponent<SpriteRenderer>();
        // The brush renderer starts hidden and is shared by every paint layer below.
        brush.enabled = false;
        // Each name has the form "table_tool", which Tool.SetTool matches against its table and
        // tool numbers.
        foreach (string layer in new[] { "2_0", "2_1", "2_2", "2_3", "3_0", "4_0", "5_0", "6_0", "6_1", "6_2" })
        {
            TexturPopupTexture paint = Make(layer, tools.transform, 0, 0, 0, "layer_" + layer).AddComponent<TexturPopupTexture>();
            paint.sr = paint.GetComponent<SpriteRenderer>();
            paint.brushTexture = brush;
        }
        GameObject mask = Make("Mask", null, 0, 0);
        GameObject pause = Make("Pause", null, 0, 0);
        pause.AddComponent<MPause>();
        Button("ResumeBtn", pause.transform, 0, 1, "resume_btn");
        Button("MenuBtn", pause.transform, 0, -1, "menu_btn");
        GameObject finish = Make("Finish", null, 0, 0);
        finish.AddComponent<MFinish>().label = Make("label", finish.transform, 0, 0).AddComponent<TextMesh>();
        Game game = Make("Game", null, 0, 0).AddComponent<Game>();
        game.Mask = mask;
        // Prefab takes pause and finish out of the scene while Engine.Load is still collecting
        // behaviours; Load wakes only those still in the scene, so MPause.Awake runs only on
        // copies made by Instantiate.
        game.pause = Engine.Prefab(pause);
        game.finish = Engine.Prefab(finish);
        game.Monsters = monsters;
        game.Menu = tables.gameObject;
        game.Menu2 = items.gameObject;
        game.Buttons = buttons;
        game.tools = tools;
        // Both strips share one Game, and the id passed to ButtonSignal tells them apart: 0 for
        // tables, 1 for items.
        tables.game = items.game = game;
    }

    /// <summary>
    /// During a scene load, Awake waits until the build ends, so ButtonMenu.Awake sees these fields
    /// set; outside a load it would run inside AddComponent, before they are set.
    /// </summary>
    static ButtonMenu Strip(string name, float y, int id)
    {
        ButtonMenu strip = Make(name, null, 0, y).AddComponent<ButtonMenu>();
        strip.id = id;
        strip.podlojka = "strip_bg";
        strip.next = "arrow";
        strip.scale = true;
        return strip;
    }
}
