using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static GameTests() { Program.Start(); }

    /// <summary>Types the commands as a player would and returns what the game printed.</summary>
    static string Play(params string[] commands)
    {
        var printed = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(printed);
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
    static string Sprite(string path) => Find(path).GetComponent<SpriteRenderer>().sprite?.name;

    [Fact]
    public void MainMenuSoundsRefusesSettingsPlaysAndQuitsOnBack()
    {
        Load("Menu");
        Assert.False(Find("Menu/Title").renderer.enabled);
        Assert.True(Find("Menu/Logo").renderer.enabled);
        Assert.True(Find("Menu/Logo").renderer.sortingOrder > Find("Menu/Title").renderer.sortingOrder);
        string printed = Play("click SettingsBtn");
        Assert.StartsWith("AudioSource.Play: DownSnd\nAudioSource.Play: UpSnd\nScene 'Settings' is not in the build", printed);
        Play("back");
        Assert.True(Engine.quit);
        Engine.quit = false;
        Play("click PlayBtn");
        Assert.NotNull(Find("Monsters/hat2"));
    }

    [Fact]
    public void PauseDialogOpensOnceResumesOrGoesBackToTheMenu()
    {
        Load("Game");
        Play("click PauseBtn", "back", "click PauseBtn");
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
        monster.Mutation(0, true);
        monster.Mutation(0, true);
        Assert.Equal("monster_1", Sprite("Monsters/MonstrrSprite"));
        monster.Mutation(0, false);
        Assert.Equal("monster_1", Sprite("Monsters/MonstrrSprite"));
        monster.Mutation(2, true);
        monster.Mutation(0, true);
        Assert.Equal("hair_1_monster_2", Sprite("Monsters/hair"));
        monster.Mutation(2, false);
        Assert.Null(Sprite("Monsters/hair"));
        monster.Mutation(1, true);
        Assert.Equal("roga_1", Sprite("Monsters/roga"));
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
        Assert.Equal("table_6", Sprite("Menu/Item0"));
        Assert.Equal("table_3", Sprite("Menu/Item4"));
    }

    [Fact]
    public void OnlyTheChosenBathItemPaints()
    {
        Load("Game");
        Color translucent = new Color(1, 0, 0, 0.5f);
        Texture2D[] layers = new[] { "tools/6_1", "tools/6_0" }.Select(path => Find(path).GetComponent<SpriteRenderer>().sprite.texture).ToArray();
        foreach (Texture2D layer in layers)
            layer.SetPixels(0, 0, layer.width, layer.height, Enumerable.Repeat(translucent, layer.width * layer.height).ToArray());
        Play("click Menu2/Item1", "drag tools/6_1 390 240 410 240", "drag tools/6_0 390 240 410 240");
        Assert.Contains(layers[0].GetPixels(0, 0, 64, 64), c => !c.Equals(translucent));
        Assert.All(layers[1].GetPixels(0, 0, 64, 64), c => Assert.Equal(translucent, c));
    }

    [Fact]
    public void BrushBlendsUnderTheOldAlphaAndIsClippedAtTheEdge()
    {
        TexturPopupTexture layer = new GameObject("layer").AddComponent<TexturPopupTexture>();
        Texture2D texture = new Texture2D(16, 16), brush = new Texture2D(9, 9);
        texture.SetPixels(0, 0, 16, 16, Enumerable.Repeat(new Color(0, 0, 0, 0.25f), 256).ToArray());
        brush.SetPixels(0, 0, 9, 9, Enumerable.Repeat(new Color(1, 1, 1, 1), 81).ToArray());
        typeof(TexturPopupTexture).GetField("tex", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(layer, texture);
        typeof(TexturPopupTexture).GetField("bTex", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(layer, brush);
        typeof(TexturPopupTexture).GetMethod("drawBrush", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(layer, new object[] { 2, 8 });
        // Brush 9 wide at x 2: columns 0 to 5 and rows 4 to 11, each r 1 * (1 - 0.25) + 0 * 0.25.
        Assert.Equal(new[] { 0.75f, 0f, 0f, 0.75f, 0f }, new[] { (5, 4), (6, 4), (0, 3), (0, 11), (0, 12) }.Select(p => texture.GetPixel(p.Item1, p.Item2).r));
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
            Application.platform = RuntimePlatform.LinuxPlayer;
        }
        const string java = "AndroidJavaObject: com.am.events.Event.";
        Assert.Equal(new[] { "showInterstitial", "newSceneEvent", "showInterstitial", "applicationInactiveEvent", "showInterstitial", "pauseSceneEvent", "resumeSceneEvent" },
            printed.Split('\n').Where(line => line.StartsWith(java)).Select(line => line.Substring(java.Length)));
    }

    [Fact]
    public void ScreenshotHidesTheStripsSavesAPictureAndPutsThemBack()
    {
        Load("Game");
        string album = Path.Combine(Application.persistentDataPath, "Fluffy Monster Salon");
        int saved = Directory.Exists(album) ? Directory.GetFiles(album, "*.png").Length : 0;
        string[] hidden = { "Menu", "Menu2", "Buttons" };
        Play("click ScreenShot");
        Assert.All(hidden, name => Assert.Equal(-100f, Find(name).transform.position.x));
        Assert.Equal(saved + 1, Directory.GetFiles(album, "*.png").Length);
        Play("wait 2");
        Assert.Equal(new[] { -4.2f, 3.2f, 0f }, hidden.Select(name => Find(name).transform.position.y));
        Assert.All(hidden, name => Assert.Equal(0f, Find(name).transform.position.x));
    }
}
