/*
 * Drives the whole game through xunit tests. The static constructor starts the program once, and
 * each test loads a scene, types player commands through Program.Command while capturing Console
 * output, then checks objects found by path, sprite names, texture pixels or printed lines. All
 * tests share one running program and static state such as Engine.quit, Application.platform and
 * Console.Out, so the assembly attribute turns off parallel runs and tests put back what they
 * change.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Runs once, before the first test touches the class, so every test works on the same started
    /// program and its leftover scene state.
    /// </summary>
    static GameTests() { Program.Start(); }

    /// <summary>Types the commands as a player would and returns what the game printed.</summary>
    static string Play(params string[] commands)
    {
        var printed = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(printed);
        // The finally restores the real writer even when a command throws; without it, later tests
        // and the runner would keep writing into this test's buffer.
        try
        {
            foreach (string command in commands) Program.Command(command);
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    static void Load(string scene)
    {
        Application.LoadLevel(scene);
        Play("show");
    }

    static GameObject Find(string path) => GameObject.Find(path);
    /// <summary>
    /// The ?. gives null when the renderer shows no sprite, which tests assert for hidden parts; a
    /// missing object or renderer still throws instead.
    /// </summary>
    static string Sprite(string path) => Find(path).GetComponent<SpriteRenderer>().sprite?.name;

    [Fact]
    public void MainMenuSoundsRefusesSettingsPlaysAndQuitsOnBack()
    {
        Load("Menu");
        Assert.False(Find("Menu/Title").renderer.enabled);
        Assert.True(Find("Menu/Logo").renderer.enabled);
        Assert.True(Find("Menu/Logo").renderer.sortingOrder > Find("Menu/Title").renderer.sortingOrder);
        string printed = Play("click SettingsBtn");
        // The down and up sounds must come before the refusal to open Settings, and StartsWith
        // ignores whatever is printed after it.
        Assert.StartsWith("AudioSource.Play: DownSnd\nAudioSource.Play: UpSnd\nScene 'Settings' is not in the build", printed);
        Play("back");
        Assert.True(Engine.quit);
        // Quit is static engine state, so it is cleared here or it would leak into the tests that
        // follow.
        Engine.quit = false;
        Play("click PlayBtn");
        Assert.NotNull(Find("Monsters/hat2"));
    }

    [Fact]
    public void PauseDialogOpensOnceResumesOrGoesBackToTheMenu()
    {
        Load("Game");
        Play("click PauseBtn", "back", "click PauseBtn");
        // Pause, back, pause must leave exactly one dialog among all engine objects, not one per
        // press.
        Assert.Single(Engine.Objects, o => o.name == "Pause(Clone)");
        Assert.True(MApplication.instance.pause);
        Play("click ResumeBtn");
        Assert.Null(Find("Pause(Clone)"));
        Assert.False(MApplication.instance.pause);
        Play("back");
        Assert.NotNull(Find("Pause(Clone)/MenuBtn"));
        Play("click MenuBtn");
        Assert.NotNull(Find("PlayBtn"));
        Assert.False(MPopup.shown || MApplication.instance.pause);
    }

    [Fact]
    public void MonsterStepsItsTablesRoundBothWays()
    {
        Load("Game");
        Monster monster = Find("Monsters").GetComponent<Monster>();
        monster.Mutation(0, true);
        Assert.Equal("monster_2", Sprite("Monsters/MonstrrSprite"));
        // Part 0 wraps round: from monster_2, two steps forward reach monster_1, and one step back
        // from monster_1 gives monster_3.
        monster.Mutation(0, true);
        monster.Mutation(0, true);
        Assert.Equal("monster_1", Sprite("Monsters/MonstrrSprite"));
        monster.Mutation(0, false);
        Assert.Equal("monster_3", Sprite("Monsters/MonstrrSprite"));
        monster.Mutation(0, true);
        monster.Mutation(2, true);
        monster.Mutation(0, true);
        // The body went from monster_3 to monster_1 and then to monster_2, so the hair sprite name
        // follows the current body.
        Assert.Equal("hair_1_monster_2", Sprite("Monsters/hair"));
        monster.Mutation(2, false);
        Assert.Null(Sprite("Monsters/hair"));
        monster.Mutation(1, true);
        Assert.Equal("roga_1", Sprite("Monsters/roga"));
        // Part 5 clears the horns and shows hat2, and stepping part 7 back clears hat2 and shows
        // the cap.
        monster.Mutation(5, true);
        Assert.Null(Sprite("Monsters/roga"));
        Assert.Equal("hat_2_1", Sprite("Monsters/hat2"));
        monster.Mutation(7, false);
        Assert.Null(Sprite("Monsters/hat2"));
        Assert.Equal("kepka_3", Sprite("Monsters/hat"));
    }

    [Fact]
    public void TableStripPicksHairstylesAndItemStripStylesTheHair()
    {
        Load("Game");
        // One step back on the table strip, then picking an item there and one on the second
        // strip, must give black hair and fill the second strip with the five black hair icons.
        Play("click Menu/pred", "click Menu/Item0", "click Menu2/Item1");
        Assert.Equal("hair2_black", Sprite("Monsters/hair"));
        Assert.Equal(Enumerable.Range(1, 5).Select(i => "icon_hair" + i + "_black"), Enumerable.Range(0, 5).Select(k => Sprite("Menu2/Item" + k)));
    }

    [Fact]
    public void ArrowsScrollAStripRoundBothWays()
    {
        Load("Game");
        Play("click Menu/next", "click Menu/next", "click Menu/next", "click Menu/next", "click Menu/next");
        Assert.Equal("table_0", Sprite("Menu/Item0"));
        Play("click Menu/pred");
        // After one step back, Item0 shows table_6 and Item4 shows table_3, so the five items show
        // consecutive tables that wrap from table_6 to table_0.
        Assert.Equal("table_6", Sprite("Menu/Item0"));
        Assert.Equal("table_3", Sprite("Menu/Item4"));
    }

    [Fact]
    public void OnlyTheChosenBathItemPaints()
    {
        Load("Game");
        Color translucent = new Color(1, 0, 0, 0.5f);
        Texture2D[] layers = new[] { "tools/6_1", "tools/6_0" }.Select(path => Find(path).GetComponent<SpriteRenderer>().sprite.texture).ToArray();
        // Both layers are first filled with translucent red, so any stroke shows up as a pixel
        // that differs from it; only tools/6_1, tied to the chosen item, may change.
        foreach (Texture2D layer in layers)
            layer.SetPixels(0, 0, layer.width, layer.height, Enumerable.Repeat(translucent, layer.width * layer.height).ToArray());
        Play("click Menu2/Item1", "drag tools/6_1 390 240 410 240", "drag tools/6_0 390 240 410 240");
        Assert.Contains(layers[0].GetPixels(0, 0, 64, 64), c => !c.Equals(translucent));
        Assert.All(layers[1].GetPixels(0, 0, 64, 64), c => Assert.Equal(translucent, c));
    }

    static Texture2D Filled(int width, int height, Func<int, int, Color> color)
    {
        var texture = new Texture2D(width, height);
        // Pixel k sits in column k % width and row k / width; with width 16, k 20 becomes column
        // 4, row 1.
        texture.SetPixels(0, 0, width, height, Enumerable.Range(0, width * height).Select(k => color(k % width, k / width)).ToArray());
        return texture;
    }

    static SpriteRenderer Shown(Texture2D texture)
    {
        // A null texture gives a null renderer, so Stamp can run with no brush or no mask.
        if (texture == null) return null;
        SpriteRenderer renderer = new GameObject("sprite").AddComponent<SpriteRenderer>();
        renderer.sprite = new Sprite { texture = texture };
        return renderer;
    }

    /// <summary>Starts a layer painting on texture and stamps its brush once at x, y.</summary>
    static Texture2D Stamp(Texture2D texture, Texture2D brush, Texture2D mask, int x, int y)
    {
        TexturPopupTexture layer = new GameObject("layer").AddComponent<TexturPopupTexture>();
        layer.sr = Shown(texture);
        layer.brushTexture = Shown(brush);
        layer.maskTexture = Shown(mask);
        // Start and drawBrush are not public, so they are invoked by reflection, with Start first,
        // in Unity's order of Start before any per-frame work.
        typeof(TexturPopupTexture).GetMethod("Start", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(layer, null);
        typeof(TexturPopupTexture).GetMethod("drawBrush", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(layer, new object[] { x, y });
        return texture;
    }

    [Fact]
    public void BrushBlendsUnderTheOldAlphaIsClippedAtTheEdgeAndKeepsToTheMask()
    {
        Color old = new Color(0, 0, 0, 0.25f);
        // Column i of the brush has r i / 10. At x 2 it is 9 wide, clipped to columns 0 to 5 and
        // rows 4 to 11, which get brush columns 2 to 7, each r * (1 - 0.25) + 0 * 0.25.
        Texture2D texture = Stamp(Filled(16, 16, (i, j) => old), Filled(9, 9, (i, j) => new Color(i / 10f, 1, 1, 1)), null, 2, 8);
        Assert.Equal(new[] { 0.15, 0.525, 0, 0, 0.15, 0 }, new[] { (0, 4), (5, 4), (6, 4), (0, 3), (0, 11), (0, 12) }.Select(p => Math.Round(texture.GetPixel(p.Item1, p.Item2).r, 3)));
        // With no brush texture the cross stamps, and only where the mask (columns 8 on) shows.
        texture = Stamp(Filled(16, 16, (i, j) => old), null, Filled(16, 16, (i, j) => new Color(0, 0, 0, i < 8 ? 0 : 1)), 8, 8);
        // The 0.75 values match a cross red of 1 times 1 - 0.25, and columns left of 8 keep the
        // old red of 0 because the mask is clear there.
        Assert.Equal(new[] { 0, 0, 0.75, 0.75 }, new[] { (7, 7), (7, 8), (8, 7), (8, 8) }.Select(p => Math.Round(texture.GetPixel(p.Item1, p.Item2).r, 3)));
    }

    [Fact]
    public void AndroidHearsOfScenesPausesAndResumes()
    {
        Load("Menu");
        Application.platform = RuntimePlatform.Android;
        string printed;
        try
        {
            printed = Play("click PlayBtn", "pause", "resume");
        }
        finally
        {
            // Restored in finally so the tests after this one see the desktop platform again even
            // if a command throws.
            Application.platform = RuntimePlatform.LinuxPlayer;
        }
        const string java = "AndroidJavaObject: com.am.events.Event.";
        // The stub's Java bridge prints each call as class.method, so stripping the prefix leaves
        // the method names in call order, three of them interstitial requests.
        Assert.Equal(new[] { "showInterstitial", "newSceneEvent", "showInterstitial", "applicationInactiveEvent", "showInterstitial", "pauseSceneEvent", "resumeSceneEvent" },
            printed.Split('\n').Where(line => line.StartsWith(java)).Select(line => line.Substring(java.Length)));
    }

    [Fact]
    public void ScreenshotHidesTheStripsSavesAPictureAndPutsThemBack()
    {
        Load("Game");
        string album = Path.Combine(Application.persistentDataPath, "Fluffy Monster Salon");
        // The album stays on disk between runs, so the test counts the pictures already there and
        // expects exactly one more.
        int saved = Directory.Exists(album) ? Directory.GetFiles(album, "*.png").Length : 0;
        string[] hidden = { "Menu", "Menu2", "Buttons" };
        Play("click ScreenShot");
        Assert.All(hidden, name => Assert.Equal(-100f, Find(name).transform.position.x));
        Assert.Equal(saved + 1, Directory.GetFiles(album, "*.png").Length);
        Play("wait 2");
        // After two seconds the three strips return to x 0 at their own heights of -4.2, 3.2 and
        // 0.
        Assert.Equal(new[] { -4.2f, 3.2f, 0f }, hidden.Select(name => Find(name).transform.position.y));
        Assert.All(hidden, name => Assert.Equal(0f, Find(name).transform.position.x));
    }
}
