// The engine's part of starting the game, on the engine stand-in in stubs/: builds the menu and game
// scenes from the scripts in src/, runs frames on typed key lines and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes in code and drives the host from standard input; Vases is the only state it
/// keeps between a load and the scene builders.
/// </summary>
public static class Game
{
    /// <summary>
    /// Three vase prefabs, remade on each Load and handed to the game scene by Play; a reload
    /// started from a script goes straight to Host.Load and keeps the ones already here.
    /// </summary>
    static GameObject[] Vases;

    public static void Main()
    {
        Load(0);
        Show();
        // Each line holds key names then a frame count, such as "RightArrow DownArrow 30", which
        // holds both arrows for 30 frames, or "60" alone for 60 frames with no key; "click Resume"
        // presses a button. The loop and any frame run stop once a frame has set quitting.
        for (string line; !Application.quitting && (line = Console.ReadLine()) != null;)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "click") Click(words[1]);
            else
            {
                // Key names must match KeyCode exactly, as Enum.Parse is case sensitive and throws
                // on others; the last word must parse as an int.
                var keys = words.SkipLast(1).Select(Enum.Parse<KeyCode>).ToArray();
                for (int n = int.Parse(words[^1]); n > 0 && !Application.quitting; n--) Host.Frame(keys);
            }
            Show();
        }
    }

    // Sets the build list and loads a scene of it. The vase prefabs are made before, so they belong
    // to no scene: nothing updates them and Find does not see them.
    public static void Load(int scene)
    {
        Vases = new[] { Vase(3, 2, 1), Vase(2, 3, 2, 1), Vase(1, 2, 2, 1) };
        // Index 0 is the menu and 1 the game, the indices that Host.Load and
        // SceneManager.LoadScene take.
        Host.scenes = new List<Action> { Menu, Play };
        Host.Load(scene);
    }

    // As the engine's UI calls a shown button's handler, in a frame.
    public static void Click(string name)
    {
        // Only active objects count, and the first one in creation order with a Button wins, so of
        // the two Restart buttons only the one on the shown canvas is reached; an unknown name
        // calls nothing.
        Host.objects.Where(g => g.name == name && g.activeInHierarchy).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null)?.onClick();
        // The frame lets a handler's SceneManager.LoadScene take effect, since the host applies it
        // at the end of a frame.
        Host.Frame();
    }

    static void Menu()
    {
        Make("Menu").AddComponent<MenuCode>();
        QuitButton(null);
    }

    static void Play()
    {
        var score = Make("Score"); // before "Code", whose Start sends it AddTotalScore
        var scoreCode = score.AddComponent<score_getscore>();
        score.AddComponent<Animator>();
        score.AddComponent<TextMeshProUGUI>();

        var code = Make("Code").AddComponent<VaseGameCode>();
        scoreCode.ourVaseGameCode = code;
        code.Vases = Vases;
        code.ScoreCode = code.ourGetScore = scoreCode;
        code.audio_wind = code.gameObject.AddComponent<AudioSource>();
        code.audio_wind.clip = Clip("wind", 2);
        code.GO_Canvas = Make("GameOver_Canvas");
        code.GO_Text = Make("GO_Text", code.GO_Canvas.transform).AddComponent<Text>();
        var restart = Button("Restart", code.GO_Canvas.transform);
        restart.onClick = restart.gameObject.AddComponent<Restart>().RestartScene;
        QuitButton(code.GO_Canvas.transform);

        var pause = code.ourPause = Make("Pause").AddComponent<UI_PAUSE>();
        pause.gameObject.AddComponent<firstStartResumefromPause>().ourPause = pause;
        pause.Pause_Canvas = Make("Pause_Canvas", pause.transform);
        var resume = Button("Resume", pause.Pause_Canvas.transform);
        resume.onClick = pause.Resume;
        resume.gameObject.AddComponent<UI_defaultselectionhack>().defaultbutton = resume;
        Button("Restart", pause.Pause_Canvas.transform).onClick = pause.RestartScene;
        Button("Exit", pause.Pause_Canvas.transform).onClick = pause.ExitGame;
        // Hidden after its buttons are made and before the scene wakes, so their behaviours, such
        // as the default selection on Resume, get Awake and OnEnable only when SetActive(true)
        // shows the canvas.
        pause.Pause_Canvas.SetActive(false);
        Make("EventSystem").AddComponent<EventSystem>();

        var vasesDone = Make("VasesDone").AddComponent<vasesdone>();
        vasesDone.text_vasesdone = code.vasesText = vasesDone.gameObject.AddComponent<TextMeshProUGUI>();
        vasesDone.ourVaseCode = code;

        var total = Make("float_totalaccuracy").AddComponent<totalaccuracy>();
        total.ourText = total.gameObject.AddComponent<TextMeshProUGUI>();
        total.VGC = code;
        var totalUI = total.gameObject.AddComponent<ui_totalaccuracy>();
        totalUI.text_totalaccuracy = total.ourText;
        totalUI.ourVaseCode = code;

        var popup = Make("PieceAccuracy").AddComponent<UI_VasePieceAccuracy>();
        // The tests find this popup by the tag.
        popup.gameObject.tag = "UI_accuracy_piece";
        popup.myvisuals = popup.gameObject.AddComponent<Animator>();
        popup.float_accuracy = popup.gameObject.AddComponent<TextMeshProUGUI>();
        popup.gameObject.AddComponent<accuracypopupanimation>();

        // At tempo 4 the counter gains 0.08 a fixed step, so every mark is met; it wraps each 15 seconds.
        var music = Make("Music").AddComponent<AudioSystem_Music>();
        music.gameObject.AddComponent<AudioSource>();
        music.tempo = 4;
        (music.pitch_min, music.pitch_max) = (0.9f, 1.1f);
        (music.layer1_active, music.layer1_mark, music.layer1_volumemodify, music.layer1_clip) = (true, 2, 0.6f, Clip("hat", 0.2f));
        (music.layer2_active, music.layer2_mark, music.layer2_volumemodify, music.layer2_clip) = (true, 4, 1, Clip("kick", 0.4f));
        (music.layer3_active, music.layer3_mark, music.layer3_volumemodify, music.layer3_clip) = (true, 8, 0.8f, Clip("snare", 0.4f));
        (music.layer4_active, music.layer4_mark, music.layer4_volumemodify, music.layer4_clip) = (true, 16, 0.7f, Clip("tom", 0.6f));

        // The background's x is its scroll offset times ScrollAmp, as the tests check.
        Make("Background").AddComponent<BGscroll>().ScrollAmp = 2;
        Make("SpawnPos", null, 0, 8);
        // Top face at y 0 and spanning x -90 to 30, so a built piece at y 0.5 with height 1 rests
        // on it.
        Make("Ground", null, -30, -0.5f).AddComponent<BoxCollider2D>().size = new Vector2(120, 1);
    }

    // A root with VaseCode; child 0 is the picture, then the pieces stacked in their built places.
    static GameObject Vase(params float[] widths)
    {
        var vase = Make("Vase").AddComponent<VaseCode>();
        vase.Parts = new GameObject[widths.Length + 1];
        // For three pieces the picture sits at y 1.5, the middle of a stack of height 3.
        vase.Parts[0] = Make("Picture", vase.transform, 0, widths.Length / 2f);
        vase.Parts[0].AddComponent<SpriteRenderer>();
        for (int i = 1; i <= widths.Length; i++)
        {
            // Piece i's centre is at i - 0.5, so Vase(3, 2, 1) stacks widths 3, 2 and 1 at y 0.5,
            // 1.5 and 2.5 with the bottom on y 0.
            var part = vase.Parts[i] = Make("Part" + i, vase.transform, 0, i - 0.5f);
            part.AddComponent<Rigidbody2D>().mass = 25;
            part.AddComponent<BoxCollider2D>().size = new Vector2(widths[i - 1], 1);
            part.AddComponent<AudioSource>().clip = Clip("land", 0.5f);
            part.AddComponent<PartCode>();
        }
        return vase.gameObject;
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        g.transform.position = new Vector3(x, y, 0);
        if (parent != null) g.transform.parent = parent;
        return g;
    }

    static Button Button(string name, Transform parent) => Make(name, parent).AddComponent<Button>();

    static void QuitButton(Transform parent)
    {
        var quit = Button("Quit", parent);
        quit.onClick = quit.gameObject.AddComponent<quitaction>().ExitGame;
    }

    /// <summary>
    /// The length sets how long AudioSource.isPlaying stays true after Play.
    /// </summary>
    static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };

    // What a player would see and hear since the last line.
    static void Show()
    {
        var shown = Host.objects.Where(g => g.activeInHierarchy).ToList();
        // Each component's TMP_Text or Text string, with newlines turned to " / " so a screen
        // prints as one line; empty texts are skipped.
        var seen = shown.SelectMany(g => g.components.Select(c => (g.name, text: (c as TMP_Text)?.text ?? (c as Text)?.text)))
            .Where(t => !string.IsNullOrEmpty(t.text)).Select(t => t.name + " " + t.text.Replace("\n", " / "))
            .Concat(shown.Where(g => g.name.EndsWith("_Canvas")).Select(g => g.name + " shown"));
        // Null on the menu or before a piece is out, so no piece entry is printed then.
        var piece = GameObject.Find("Code")?.GetComponent<VaseGameCode>().VC?.currentPart?.transform.position;
        if (piece is Vector3 p) seen = seen.Append($"piece ({p.x:0.00}, {p.y:0.00})");
        if (GameObject.Find("Background") is GameObject bg) seen = seen.Append($"background x {bg.transform.position.x:0.00}");
        Console.WriteLine($"[scene {Host.scene}] " + string.Join(" | ", seen));
        // Lists every clip played since the last Show, then empties the record for the next line.
        Console.WriteLine("  sounds: " + string.Join(", ", AudioSource.played.Select(s => s.clip.name)));
        AudioSource.played.Clear();
    }
}
