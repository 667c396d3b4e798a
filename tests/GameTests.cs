/*
 * Plays the game through the same Game entry as the console start: each test loads a scene with
 * Game.Load, then drives Host.Frame with held keys or Game.Click, and checks what the scripts left
 * in objects, texts, time scale, sounds and saved prefs. Host, Time, Input, AudioSource.played and
 * PlayerPrefs are static and shared, so the constructor resets them before each test and the
 * assembly turns off parallel runs. Until advances frame by frame until a condition holds, so a
 * test can wait on a landing or a new state without knowing its frame count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads a scene through the start and plays it with keys and frames, as a player would.
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so this runs before each one; the prefs file is moved
    /// to the temp folder and deleted so no BestScore is left from an earlier run.
    /// </summary>
    public GameTests()
    {
        Time.timeScale = 1;
        Application.quitting = false;
        AudioSource.played.Clear();
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "vase-test-prefs.txt");
        File.Delete(PlayerPrefs.path);
    }

    /// <summary>
    /// Looked up on each use, so after a reload it gives the new scene's script; tests keep a local
    /// copy to compare against it.
    /// </summary>
    static VaseGameCode Code => GameObject.Find("Code").GetComponent<VaseGameCode>();
    static string Text(string name) => GameObject.Find(name).GetComponent<TMP_Text>().text;

    static void Frames(int n, params KeyCode[] keys)
    {
        for (; n > 0; n--) Host.Frame(keys);
    }

    static void Until(Func<bool> done, params KeyCode[] keys)
    {
        // The condition is checked before every frame, so none runs if it already holds; 3000
        // frames is 50 seconds of frames at 60 a second.
        for (int n = 0; !done(); n++)
        {
            Assert.True(n < 3000, "it never came");
            Host.Frame(keys);
        }
    }

    [Fact]
    public void MenuRunsAtSpeedOneStartsOnSpaceAndQuitsOnEscapeOrItsButton()
    {
        Time.timeScale = 1.5f;
        Game.Load(0);
        Assert.Equal(1, Time.timeScale);
        Frames(1, KeyCode.Escape);
        Assert.True(Application.quitting);
        Application.quitting = false;
        Game.Click("Quit");
        Assert.True(Application.quitting);
        // The load asked for by Space happens at the end of that same frame, so the scene is
        // already 1 here.
        Frames(1, KeyCode.Space);
        Assert.Equal(1, Host.scene);
    }

    [Fact]
    public void EachPieceDropsFromSpawnPosIsPushedByTheArrowsLandsAndTheNextDropsASecondLaterFaster()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        Game.Load(1);
        var vase = Code.VC;
        Until(() => vase.currentPartint == 1);
        Assert.Equal((0f, 8f), (vase.currentPart.transform.position.x, vase.currentPart.transform.position.y));
        // Scale goes up by 0.08 a piece: 1.08 for the first, 1.16 for the second below.
        Assert.Equal(1.08f, Time.timeScale, 4);
        float fall = vase.currentPartRB.velocity.y;
        Frames(10, KeyCode.DownArrow);
        Assert.True(vase.currentPartRB.velocity.y - fall < -2.5f);
        Frames(10, KeyCode.RightArrow);
        Assert.True(vase.currentPartRB.velocity.x > 0);
        Frames(20, KeyCode.LeftArrow);
        Assert.True(vase.currentPartRB.velocity.x < 0);
        Until(() => vase.partLand);
        Assert.Contains("part 1 has landed", output.ToString());
        Assert.Contains(AudioSource.played, s => s.clip.name == "land");
        float landed = Time.time;
        Until(() => vase.currentPartint == 2);
        // About a second of game time; the 0.05 slack covers a frame length of about 1.08 / 60.
        Assert.InRange(Time.time - landed, 1, 1.05f);
        Assert.Equal(1.16f, Time.timeScale, 4);
    }

    [Fact]
    public void ALandedPieceScoresByDistanceShowsAtThePieceAndAveragesIntoTheTotal()
    {
        Game.Load(1);
        var vase = Code.VC;
        Until(() => vase.currentPartint == 1);
        var last = vase.currentPart.transform.position;
        Until(() =>
        {
            // last keeps the place seen just before the landing frame; the score matches 100 minus
            // ten times its distance from the built place, so 1.5 units off gives 85.
            if (!vase.partLand) last = vase.currentPart.transform.position;
            return vase.partLand;
        }, KeyCode.RightArrow);
        Assert.Equal(100 - Vector3.Distance(last, vase.PartOrigPos[1]) * 10, vase.partAccuracy, 3);
        Until(() => vase.currentPartint == 2);
        var popup = GameObject.FindGameObjectWithTag("UI_accuracy_piece");
        Assert.Equal(vase.partAccuracy.ToString("00"), popup.GetComponent<TMP_Text>().text);
        Assert.Equal(vase.Parts[1].transform.position, popup.transform.position);
        Assert.Equal("Fire", popup.GetComponent<Animator>().triggers.Single());
        // The total shown is the sum so far over the piece count: 85 over 3 pieces shows "28".
        var total = (vase.partAccuracy / (vase.Parts.Length - 1)).ToString("00");
        Frames(1);
        Assert.Equal(total, Text("float_totalaccuracy"));
        // Green is 0.5 at this partial total and 1 once the finished total is above 69.
        Assert.Equal(0.5f, GameObject.Find("float_totalaccuracy").GetComponent<TMP_Text>().color.g);
        Until(() => Code.GameState == 2);
        Frames(1);
        Assert.True(vase.totalAccuracy > 69);
        Assert.Equal(1, GameObject.Find("float_totalaccuracy").GetComponent<TMP_Text>().color.g);
    }

    [Fact]
    public void AGoodVaseSlidesOffWithWindAndFadeThenANewOneComesScoredAndNeverOneOfTheLastTwo()
    {
        Game.Load(1);
        var code = Code;
        var first = code.CurrentVase;
        // Every pick is checked against the two entries before it, the first against the two
        // leading zeros; with three prefabs each later pick is forced to the one index not among
        // the previous two.
        var picks = new List<int> { 0, 0, code.vaseint };
        Until(() => code.GameState == 2);
        Frames(30);
        Assert.Contains(AudioSource.played, s => s.clip.name == "wind");
        // Within 30 frames the old picture's alpha is below 0.8 and its bottom piece has slid left
        // past x -1.
        Assert.InRange(first.transform.GetChild(0).GetComponent<SpriteRenderer>().color.a, 0, 0.79f);
        Assert.True(code.VC.Parts[1].transform.position.x < -1);
        int accuracy = Mathf.RoundToInt(code.VC.totalAccuracy);
        Until(() => code.CurrentVase != first);
        Assert.Equal("1", Text("VasesDone"));
        // Score is the rounded total halved by int division, padded to seven digits: 87 gives
        // "0000043".
        Assert.Equal((accuracy / 2).ToString("0000000"), Text("Score"));

        picks.Add(code.vaseint);
        for (int n = 0; n < 20; n++)
        {
            code.NewVase();
            picks.Add(code.vaseint);
        }
        for (int n = 2; n < picks.Count; n++) Assert.DoesNotContain(picks[n], picks.GetRange(n - 2, 2));
    }

    [Fact]
    public void AVaseAtSeventyOrLessEndsTheGameAndTheBestIsSavedOnlyWhenBeaten()
    {
        PlayerPrefs.SetInt("BestScore", 5);
        Game.Load(1);
        // Holding left drives each piece far left, and the game ends on the first vase; the best
        // stays 5 because the score of 0 does not beat it.
        Until(() => Code.GameState == 3, KeyCode.LeftArrow);
        Assert.True(Code.GO_Canvas.activeSelf);
        Assert.Equal("Vases Completed: 0\nScore: 0\nAll Time Best Score: 5", Code.GO_Text.text);

        // With a best of -1 and the total forced to exactly 70, the game still ends, and the score
        // of 0 now beats the best and is saved.
        PlayerPrefs.SetInt("BestScore", -1);
        Game.Load(1);
        var code = Code;
        Until(() => code.GameState == 2);
        code.VC.totalAccuracy = 70;
        Until(() => code.GameState != 2);
        Assert.Equal(3, code.GameState);
        Assert.Equal(0, PlayerPrefs.GetInt("BestScore", 0));
    }

    [Fact]
    public void EscapePausesResumeGoesOnAtThePaceRestartReloadsAtSpeedOneAndExitGoesToTheMenu()
    {
        Game.Load(1);
        Until(() => Code.VC.currentPartint == 1);
        var piece = Code.VC.currentPart.transform;
        Frames(1, KeyCode.Escape);
        Assert.NotNull(GameObject.Find("Pause_Canvas"));
        // Pausing sets scale 0, which stops the piece, and selects Resume on the event system.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Resume", EventSystem.current.currentSelectedGameObject.name);
        var y = piece.position.y;
        Frames(10);
        Assert.Equal(y, piece.position.y);
        Frames(1, KeyCode.Escape);
        Game.Click("Resume");
        Assert.Null(GameObject.Find("Pause_Canvas"));
        Assert.Equal(1.08f, Time.timeScale, 4);

        var code = Code;
        Frames(1, KeyCode.Escape);
        Game.Click("Restart");
        Assert.NotSame(code, Code);
        Assert.Equal(1, Time.timeScale);
        Frames(1, KeyCode.Escape);
        Game.Click("Exit");
        Assert.Equal(0, Host.scene);
    }

    [Fact]
    public void TheRKeyAndTheGameOverRestartButtonReloadTheGameAtSpeedOne()
    {
        Game.Load(1);
        Until(() => Code.VC.currentPartint == 1);
        var code = Code;
        Frames(1, KeyCode.R);
        Assert.NotSame(code, Code);
        Assert.Equal(1, Time.timeScale);

        code = Code;
        Until(() => code.GameState == 2);
        // A zero total forces game over with the scale still above 1, so the Restart button has to
        // bring it back.
        code.VC.totalAccuracy = 0;
        Until(() => code.GameState == 3);
        Assert.True(Time.timeScale > 1);
        Game.Click("Restart");
        Assert.NotSame(code, Code);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void MusicPlaysEachActiveLayerOnItsMarksAndStartsOverWhenTheCounterWraps()
    {
        Game.Load(1);
        var music = GameObject.Find("Music").GetComponent<AudioSystem_Music>();
        music.layer3_active = false;
        var volumes = new Dictionary<AudioClip, float>
        {
            [music.layer1_clip] = music.layer1_volumemodify, [music.layer2_clip] = music.layer2_volumemodify,
            [music.layer3_clip] = music.layer3_volumemodify, [music.layer4_clip] = music.layer4_volumemodify,
        };
        bool wrapped = false;
        int toms = 0;
        while (!wrapped || music.seconds < 17)
        {
            float before = music.seconds, scale = Time.timeScale;
            AudioSource.played.Clear();
            Host.Frame();
            // The counter going down marks a wrap; the loop runs on to 17 seconds after it so the
            // second cycle's first tom is counted.
            wrapped |= music.seconds < before;
            foreach (var s in AudioSource.played.Where(s => volumes.ContainsKey(s.clip)))
            {
                Assert.NotSame(music.layer3_clip, s.clip);
                Assert.Equal(volumes[s.clip], s.volume);
                Assert.InRange(s.pitch, music.pitch_min * scale, music.pitch_max * scale);
                if (s.clip == music.layer4_clip) toms++;
            }
        }
        Assert.Equal(4, toms); // 16, 32 and 48, then 16 again

        // At the script's own tempo of 60 the counter gains 1.2 a step, and rounds past 3, 9, 15...
        (music.tempo, music.layer3_mark, music.layer3_active) = (60, 3, true);
        for (int wraps = 0; wraps < 2; )
        {
            float before = music.seconds;
            Host.Frame();
            // Clearing at the first wrap leaves exactly one full cycle, from wrap to wrap, in the
            // count.
            if (music.seconds < before && ++wraps == 1) AudioSource.played.Clear();
        }
        Assert.Equal(19, AudioSource.played.Count(s => s.clip == music.layer3_clip)); // 3, 6 ... 57
    }

    [Fact]
    public void TheBackgroundFollowsATenthOfTheFallingPieceEasedAndEasesBackWhileTheVaseSlidesOff()
    {
        Game.Load(1);
        var code = Code;
        var background = GameObject.Find("Background").transform;
        Until(() => code.VC.currentPartint == 1);
        Frames(20, KeyCode.RightArrow);
        float before = code.ScrollOffset;
        Frames(1);
        float x = code.VC.currentPart.transform.position.x;
        // The offset moves a deltaTime share toward a tenth of the piece's x: from 0.1 with x at 3
        // and deltaTime 0.018 it becomes 0.1 + 0.2 * 0.018 = 0.1036; the background sits at twice
        // it.
        Assert.Equal(before + (x / 10 - before) * Time.deltaTime, code.ScrollOffset, 5);
        Assert.Equal(code.ScrollOffset * 2, background.position.x, 5);

        Until(() => code.GameState == 2, KeyCode.RightArrow);
        before = code.ScrollOffset;
        Frames(1);
        Assert.True(before > 0);
        // While the vase slides off the offset only decays, by the factor 1 - deltaTime a frame.
        Assert.Equal(before * (1 - Time.deltaTime), code.ScrollOffset, 5);
    }
}
