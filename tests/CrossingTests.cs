/*
 * The tests play the game the way a player would, by passing command lines to Crossing.Run, and
 * then read the named scene objects and GameController's statics. Each test begins from a fresh
 * state: the constructor puts back the statics captured once, then Crossing.Load rebuilds the
 * scene and runs its zero-second first frame. Do fails a test on any command that Run answers with
 * an error. The small readers reach objects through Crossing.Obj, which also finds inactive ones.
 * Time passes only through "frame count seconds", and each frame's seconds are scaled by
 * Time.timeScale.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts share GameController's static state, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// atStart is filled once, when the class is first used and so before any test's constructor, with
/// every public static field of GameController; instance fields such as bgmIndex need no reset
/// because Load builds a new controller.
/// </summary>
public class CrossingTests {

    // GameController's statics as they are at a start of the program, before any test runs.
    static readonly Dictionary<FieldInfo, object> atStart = typeof (GameController).GetFields (BindingFlags.Public | BindingFlags.Static)
        .ToDictionary (field => field, field => field.GetValue (null));

    /// <summary>
    /// Statics go back first because Load's first frame starts the scripts, and their Start methods
    /// may read those statics; Load's Host.Clear also resets timeScale to 1 and clears the input.
    /// </summary>
    public CrossingTests () {
        // A fresh start: the statics as at first, the scene loaded and started.
        foreach (var field in atStart)
            field.Key.SetValue (null, field.Value);
        Crossing.Load ();
    }

    static void Do (params string[] lines) {
        foreach (var line in lines) {
            string answer = Crossing.Run (line);
            // Run catches every exception and answers "error: ...", so without this check a
            // throwing handler would go unnoticed; an "unknown command" answer still passes.
            Assert.False (answer.StartsWith ("error"), line + ": " + answer);
        }
    }

    /// <summary>
    /// Crossing.Obj searches every object, active or not, so Active can report a hidden panel
    /// instead of throwing.
    /// </summary>
    static T Get<T> (string name) => Crossing.Obj (name).GetComponent<T> ();
    static string Text (string name) => Get<Text> (name).text;
    static bool Active (string name) => Crossing.Obj (name).activeInHierarchy;
    static Vector3 Angles (string name) => Crossing.Obj (name).transform.rotation.eulerAngles;
    /// <summary>
    /// Run parses the mode as a float, and Host.Call converts it to StartGame's int parameter.
    /// </summary>
    static void Play (int mode = 0) => Do ("send GameController StartGame " + mode);

    /// <summary>
    /// Opens the settings panel, lets its Start run, then sends it each handler.
    /// </summary>
    static void Settings (params string[] handlers) {
        // The zero-second frame runs Start on the newly shown panel before any handler reaches it;
        // frames are what call Start.
        Do ("send Canvas ConfigBtnPressed", "frame 1 0");
        foreach (var handler in handlers)
            Do ("send PanelConfig " + handler);
    }

    [Fact]
    public void TitleSweepsTheCameraSpinsTheTitleAndEndsTheIntro () {
        // Both bounds start at the wrong end so the first reading replaces them.
        float low = 360, high = 0;
        // 600 frames of 0.1 s make 60 s of title screen.
        for (int i = 0; i < 600; i++) {
            Do ("frame 1 0.1");
            low = System.Math.Min (low, Angles ("CameraPivot").x);
            high = System.Math.Max (high, Angles ("CameraPivot").x);
        }
        Assert.InRange (low, 9.5f, 10.5f);
        Assert.InRange (high, 89.5f, 90.5f);
        Assert.Equal (240, Angles ("CameraPivot").y, 0.1f);
        Assert.Equal (120, Angles ("Title").z, 0.1f);
        Do ("send Fade Disable", "send StartBlink BrinkOff");
        Assert.False (Get<Image> ("Fade").enabled);
        Assert.Equal<object> (false, Get<Animator> ("StartBlink").values ["start"]);
    }

    [Fact]
    public void StartGameBeginsARunInTheModeAsked () {
        Play (1);
        Assert.Equal (GameController.GameState.PLAYING, GameController.state);
        Assert.Equal (1, GameController.gameMode);
    }

    [Fact]
    public void SignalStepsThroughItsStatesOnTime () {
        var signal = Get<SignalControl> ("Signal");
        var lasted = new List<string> ();
        // The frame on which the state changes is counted toward the old state, so 5 s of delay
        // appears as 21 quarter-second frames, 5.25 s.
        for (int i = 0, frames = 0, last = 0; i < 150; i++) {
            Do ("frame 1 0.25");
            frames++;
            if (signal.state != last) {
                lasted.Add (last + ":" + frames);
                last = signal.state;
                frames = 0;
            }
        }
        // Each state ends on the first quarter second past its time: 5 s of delay, then 3, 2, 10, 3, 2, 10.
        Assert.Equal (new[] { "0:21", "1:13", "2:9", "3:41", "4:13", "5:9", "0:41" }, lasted);
        Assert.All (signal.GetComponentsInChildren<Animator> (), light => Assert.Equal<object> (signal.state, light.values ["State"]));
        // Only the two lights under Signal carry an Animator, so the check above covers both.
        Assert.Equal (2, signal.GetComponentsInChildren<Animator> ().Length);
    }

    [Fact]
    public void HoldingABottomCornerForcesTheLights () {
        var signal = Get<SignalControl> ("Signal");
        var light = Get<Animator> ("PedestrianLight");
        // Button down at (100, 100) is the bottom left of the 1920 by 1080 screen; "frame" is
        // needed because Down lasts for a single frame.
        Do ("mouse 100 100 down", "frame");
        Assert.Equal (1, signal.mode);
        Assert.Equal<object> (true, light.values ["Vehicle"]);
        // The button stays held while the mouse moves to the bottom right, which switches the mode
        // without a new press.
        Do ("mouse 1800 100", "frame");
        Assert.Equal (2, signal.mode);
        Assert.Equal<object> (true, light.values ["Pede"]);
        Do ("mouse 1800 100 up", "frame");
        Assert.Equal (0, signal.mode);
        Assert.Equal<object> (false, light.values ["Vehicle"]);
        Assert.Equal<object> (false, light.values ["Pede"]);
    }

    [Fact]
    public void WalkersInTheCrossingObeyTheirLight () {
        var walker = Get<EnemyMove1> ("Walker1");
        var other = Get<EnemyMove1> ("Walker2");
        // 10 s in: state 2, red for the walkers. Each trigger takes only walkers for its side.
        Do ("frame 40 0.25", "enter SignalForPedestrian2 Walker1", "enter SignalForPedestrian1 Walker2");
        // The first two entries put each walker into the trigger for the other side, and neither
        // brakes.
        Assert.False (walker.isBreaking || other.isBreaking);
        Do ("enter SignalForPedestrian1 Walker1", "enter SignalForPedestrian2 Walker2");
        Assert.True (walker.isBreaking && other.isBreaking);
        float z = walker.transform.position.z;
        Do ("frame 60 0.25");
        // EnemyMove1.Update returns early while isBreaking is set, so 15 s of red leaves z exactly
        // where it was.
        Assert.Equal (z, walker.transform.position.z);
        // Through state 3 to 5 and back to 0 at 26.5 s: green again, it walks on.
        Do ("frame 10 0.25");
        Assert.False (walker.isBreaking);
        Assert.True (walker.transform.position.z < z);
        // State 1 at 36.75 s: it runs.
        Do ("frame 40 0.25");
        Assert.True (walker.isAction);
        z = walker.transform.position.z;
        Do ("frame 4 0.25");
        // Walker1 heads toward z -50; four frames make 1 s, and at speed 1 doubled in action it
        // moves 2 units closer.
        Assert.Equal (z - 2, walker.transform.position.z, 0.01f);
        // Leaving releases it and drops it from the list: the next red brakes only the one inside.
        Do ("exit SignalForPedestrian1 Walker1", "frame 10 0.25");
        Assert.False (walker.isBreaking);
        Assert.True (other.isBreaking);
    }

    [Theory]
    [InlineData ("KillGUI", 1, "KP KC DE", "KP KillCount Destroy", "KPL KillCountLevel DestroyLevel", "KillBtnPressed", "KillGUITotal")]
    [InlineData ("SaveGUI", 0, "SP SC NK", "SP SaveCount NoKill", "SPL SaveCountLevel NoKillLevel", "SaveBtnPressed", "SaveGUITotal")]
    public void PanelsCountTotalsAndThisLevelAndHideTheTotals (string panel, int mode, string counts, string totals, string levels, string button, string totalPanel) {
        var count = counts.Split (' ');
        // Three adds of 1, 2 and 3 before StartLevel and one more of 1 after it give totals of 2,
        // 3 and 4, and level counts of 1 each, so StartLevel has to zero only this level's counts.
        Play (mode);
        for (int i = 0; i < 3; i++)
            Do ("send " + panel + " Add" + count [i] + " " + (i + 1));
        Do ("send " + panel + " StartLevel");
        foreach (var add in count)
            Do ("send " + panel + " Add" + add + " 1");
        Assert.Equal (new[] { "2", "3", "4" }, totals.Split (' ').Select (Text));
        Assert.Equal (new[] { "1", "1", "1" }, levels.Split (' ').Select (Text));
        Do ("send " + panel + " " + button);
        Assert.False (Active (totalPanel));
        Do ("send " + panel + " " + button);
        Assert.True (Active (totalPanel));
    }

    [Fact]
    public void ConsoleShowsItsLogOnlyDuringPlay () {
        // A log that the Text already holds when the console starts is kept and written on.
        Get<Text> ("ConsoleText").text = "ready";
        // Start already ran in Load's first frame, so it is sent again to pick up the "ready"
        // already held in the Text.
        Do ("send ConsoleText Start", "send ConsoleText ConsoleWrite on the title");
        Assert.Equal ("ready", Text ("ConsoleText"));
        Play ();
        Do ("send ConsoleText ConsoleWrite in play");
        Assert.Equal ("ready\non the title\nin play", Text ("ConsoleText"));
        // Failed writes while the state is still PLAYING and then sets GAMEOVER, so "game over"
        // shows and the later write does not.
        Do ("send GameController Failed game over", "send ConsoleText ConsoleWrite after the game");
        Assert.Equal ("ready\non the title\nin play\ngame over", Text ("ConsoleText"));
        Do ("send ConsoleText ClearText");
        Assert.Equal ("", Text ("ConsoleText"));
    }

    [Fact]
    public void ConsoleDropsItsOldestTextInWholeLines () {
        Play ();
        // 94 lines of 47 characters, each after a line break: 4512 characters in all.
        for (int i = 0; i < 94; i++)
            Do ("send ConsoleText ConsoleWrite line " + i.ToString ("000") + " " + new string ('x', 38));
        string text = Text ("ConsoleText");
        // 94 lines of 48 characters, break included, are written; 73 are left, 3504 characters, so
        // the oldest 21 were dropped whole.
        Assert.StartsWith ("\nline 021 ", text);
        // The log starts with a line break, so the first piece of the split is empty and is
        // skipped.
        Assert.All (text.Split ('\n').Skip (1), line => Assert.Equal (47, line.Length));
        Assert.EndsWith ("line 093 " + new string ('x', 38), text);
    }

    [Fact]
    public void ConsoleButtonCyclesNormalLargeHidden () {
        var normal = Get<Image> ("ConsoleNormal");
        var mask = Get<Mask> ("ConsoleNormal");
        var large = Get<Image> ("ConsoleLarge");
        var text = Get<Text> ("ConsoleText");
        // Each press moves one step: normal to large, large to hidden, hidden back to normal.
        Do ("send Canvas ConsoleBtnPressed");
        Assert.Equal (new[] { false, false, true, true }, new[] { normal.enabled, mask.enabled, large.enabled, text.enabled });
        Do ("send Canvas ConsoleBtnPressed");
        Assert.Equal (new[] { false, false, false, false }, new[] { normal.enabled, mask.enabled, large.enabled, text.enabled });
        Do ("send Canvas ConsoleBtnPressed");
        Assert.Equal (new[] { true, true, false, true }, new[] { normal.enabled, mask.enabled, large.enabled, text.enabled });
    }

    [Fact]
    public void PauseFreezesTheGameAndPlayResumesIt () {
        Play ();
        // With timeScale 0 every frame's deltaTime is 0, so 10 s of frames leave the signal in
        // state 0.
        Do ("send Canvas PauseBtnPressed", "frame 40 0.25");
        Assert.Equal (0, Time.timeScale);
        Assert.False (Active ("PauseButton"));
        Assert.True (Active ("PlayButton"));
        Assert.Equal (0, Get<SignalControl> ("Signal").state);
        // After play resumes, 21 quarter-second frames reach 5.25 s, just past the signal's 5 s
        // delay.
        Do ("send Canvas PlayBtnPressed", "frame 21 0.25");
        Assert.Equal (1, Time.timeScale);
        Assert.True (Active ("PauseButton"));
        Assert.False (Active ("PlayButton"));
        Assert.Equal (1, Get<SignalControl> ("Signal").state);
    }

    [Fact]
    public void SettingsButtonOpensAndClosesThePanel () {
        Do ("send Canvas ConfigBtnPressed");
        Assert.True (Active ("PanelConfig"));
        Do ("send Canvas ConfigBtnPressed");
        Assert.False (Active ("PanelConfig"));
    }

    [Fact]
    public void QuittingAPausedRunEndsIt () {
        Play ();
        Settings ();
        // AbortPanelOn is sent to PanelConfig, which Settings has made active; SendMessage does
        // nothing on an inactive object.
        Do ("send Canvas PauseBtnPressed", "send PanelConfig AbortPanelOn");
        Assert.True (Active ("PanelAbort"));
        Do ("send Canvas Abort");
        Assert.False (Active ("PanelAbort") || Active ("PanelConfig"));
        Assert.Equal (1, Time.timeScale);
        Assert.Equal (GameController.GameState.GAMEOVER, GameController.state);
        Assert.EndsWith ("\nYou have quit the game", Text ("ConsoleText"));
    }

    [Fact]
    public void DragTurnsAndWheelZoomsTheCameraInPlay () {
        Play ();
        Settings ("AutoCamera");
        // Starting from a pitch of 30, a 40 px drag up and right ends at a pitch of 10 and a yaw
        // of 20; the 0.1 wheel turn narrows the field of view from 60 to 58.
        Do ("mouse 500 500 down", "frame", "mouse 540 540", "frame", "mouse 540 540 up", "wheel 0.1", "frame");
        Assert.Equal (10, Angles ("CameraPivot").x, 0.01f);
        Assert.Equal (20, Angles ("CameraPivot").y, 0.01f);
        Assert.Equal (58, Get<Camera> ("MainCamera").fieldOfView, 0.01f);
    }

    [Fact]
    public void CameraSettingsReachTheCamera () {
        Settings ("AutoCamera");
        Assert.False (Get<Slider> ("RotateSpeed").interactable || Get<Slider> ("UpDownSpeed").interactable || Get<Toggle> ("Clockwise").interactable);
        // One AutoCamera send greys out the three camera controls, and a second makes them usable
        // again.
        Do ("send PanelConfig AutoCamera");
        Assert.True (Get<Slider> ("RotateSpeed").interactable && Get<Slider> ("UpDownSpeed").interactable && Get<Toggle> ("Clockwise").interactable);
        var camera = Get<CameraController> ("CameraPivot");
        Do ("slide RotateSpeed 8", "slide UpDownSpeed 4", "send PanelConfig CameraSpeed", "send PanelConfig RotateClockwise");
        // Clockwise reads -2 after one RotateClockwise send and 2 after the next.
        Assert.Equal ((8f, 4f, -2), (camera.rotateSpeed, camera.upDownSpeed, camera.clockwise));
        Do ("send PanelConfig RotateClockwise");
        Assert.Equal (2, camera.clockwise);
    }

    [Fact]
    public void SoundSettingsReachTheSound () {
        var controls = new Selectable[] { Get<Slider> ("BGMvolume"), Get<Slider> ("SFXvolume"), Get<Toggle> ("Ambient"), Get<Button> ("NextBGM") };
        var controller = Get<GameController> ("GameController");
        Settings ("Sound");
        Assert.All (controls, control => Assert.False (control.interactable));
        Assert.Equal (0, controller.bgm.volume);
        // One Sound send silences the music and greys out the controls; the second sets the music
        // volume to the slider's value.
        Do ("slide BGMvolume 0.6", "send PanelConfig Sound");
        Assert.All (controls, control => Assert.True (control.interactable));
        Assert.Equal (0.6f, controller.bgm.volume);
        Do ("slide SFXvolume 0.8", "send PanelConfig SFXvolume");
        // The 2D effects volume ends up at half the slider's value: 0.8 gives 0.4.
        Assert.Equal ((0.8f, 0.4f), (GameController.volume3DSE, GameController.volume2DSE));
        Do ("send PanelConfig Ambient");
        Assert.True (controller.ambient.mute);
        Do ("send PanelConfig Ambient", "send PanelConfig NextBGM");
        Assert.False (controller.ambient.mute);
        // NextBGM moves from clip 0 to clip 1 of the three, so "BGM2" is loaded.
        Assert.Equal ("BGM2", controller.bgm.clip.name);
    }

    [Fact]
    public void RagDollAndTyreSettingsFlip () {
        Settings ("RagDoll", "RotateTires");
        Assert.True (GameController.ragDollOn && GameController.rotateTiresOn);
        Do ("send PanelConfig RagDoll", "send PanelConfig RotateTires");
        Assert.False (GameController.ragDollOn || GameController.rotateTiresOn);
    }

    [Theory]
    [InlineData (0, "SaveGUI AddSP", "QualifiedSave", "KillGUI AddKP", "You have killed too much!")]
    [InlineData (1, "KillGUI AddKP", "QualifiedKill", "SaveGUI AddSP", "You have saved too much!")]
    public void EachModeQualifiesPastItsTargetAndFailsPastItsLimit (int mode, string target, string qualified, string limit, string message) {
        var criteria = Get<GameController> ("GameController").criteria;
        Play (mode);
        // In save mode 3 saves do not yet qualify and the 4th does; 2 kills are allowed and the
        // 3rd ends the run. In kill mode the numbers are 5 kills and 2 saves.
        Do ("send " + target + " " + criteria [mode, mode, 0]);
        Assert.False (GameController.qualified || Active (qualified));
        Do ("send " + target + " 1");
        Assert.True (GameController.qualified && Active (qualified));
        Do ("send " + limit + " " + criteria [mode, 1 - mode, 0]);
        Assert.Equal (GameController.GameState.PLAYING, GameController.state);
        Do ("send " + limit + " 1");
        Assert.Equal (GameController.GameState.GAMEOVER, GameController.state);
        Assert.EndsWith ("\n" + message, Text ("ConsoleText"));
    }

    [Fact]
    public void KillsSavesPauseAndTheQuitPanelCountOnlyInPlay () {
        Settings ();
        // The commands run once in the title state and once after a run has failed; in both states
        // nothing counts, pauses or opens the quit panel.
        foreach (bool over in new[] { false, true }) {
            if (over)
                Do ("send GameController StartGame 1", "send GameController Failed over");
            Do ("send KillGUI AddKP 1", "send SaveGUI AddSP 1", "send Canvas PauseBtnPressed", "send PanelConfig AbortPanelOn");
            Assert.Equal (("0", "0"), (Text ("KP"), Text ("SP")));
            Assert.Equal (1, Time.timeScale);
            Assert.False (Active ("PanelAbort"));
        }
    }

    [Fact]
    public void CameraDropsDragsPastItsEdgesAndSnapsTheFieldOfView () {
        Play ();
        Settings ("AutoCamera");
        // From 30 degrees: up 56 px would pitch to 2, down 120 px to 90; the bottom quarter is ignored.
        Do ("mouse 500 500 down", "frame", "mouse 500 556", "frame", "mouse 500 436", "frame", "mouse 600 100", "frame");
        // The Vector2 conversion drops z, so only pitch and yaw are compared, and each must still
        // be at its starting value.
        Assert.Equal (new Vector2 (30, 0), (Vector2) Angles ("CameraPivot"));
        var camera = Get<Camera> ("MainCamera");
        // At the rate seen in the drag test, 2 degrees per 0.1, these turns would carry the field
        // of view below 20 and then past 90; the test expects it to stop at those bounds.
        Do ("wheel 2.1", "frame", "wheel 0.1", "frame");
        Assert.Equal (20, camera.fieldOfView);
        Do ("wheel -3.6", "frame", "wheel -0.1", "frame");
        Assert.Equal (90, camera.fieldOfView);
    }
}
