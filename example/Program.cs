// The start: loads the crossing's scene, built in code as the scene file would hold it (art left
// out), then passes a player's typed commands, one a line, to the scripts through the stand-in
// engine, and answers each.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Crossing {

    public static void Main () {
        Load ();
        string line;
        while ((line = System.Console.ReadLine ()) != null)
            System.Console.WriteLine (Run (line));
    }

    /// <summary>
    /// Empties the scene and builds it anew: the objects that the scripts look up by name, with their
    /// components, parents and the fields that the Inspector would set. A first frame of no time then
    /// starts every script before the player's first command.
    /// </summary>
    public static void Load () {
        Host.Clear ();
        var controller = Make ("GameController", null, typeof (GameController)).GetComponent<GameController> ();
        controller.bgm = controller.gameObject.AddComponent<AudioSource> ();
        controller.ambient = controller.gameObject.AddComponent<AudioSource> ();
        controller.bgmClips = new[] { new AudioClip { name = "BGM1" }, new AudioClip { name = "BGM2" }, new AudioClip { name = "BGM3" } };
        controller.bgm.clip = controller.bgmClips [0];
        controller.ambient.clip = new AudioClip { name = "Ambient" };

        var canvas = Make ("Canvas", null, typeof (Buttons));
        Make ("ConsoleText", Make ("ConsoleNormal", canvas, typeof (Image), typeof (Mask)), typeof (Text), typeof (Console));
        Make ("ConsoleLarge", canvas, typeof (Image));
        Make ("PauseButton", canvas);
        Make ("PlayButton", canvas);
        var config = Make ("PanelConfig", canvas, typeof (Config));
        Make ("RotateSpeed", config, typeof (Slider)).GetComponent<Slider> ().value = 5;
        Make ("UpDownSpeed", config, typeof (Slider)).GetComponent<Slider> ().value = 3;
        Make ("Clockwise", config, typeof (Toggle));
        Make ("BGMvolume", config, typeof (Slider)).GetComponent<Slider> ().value = 1;
        Make ("SFXvolume", config, typeof (Slider)).GetComponent<Slider> ().value = 1;
        Make ("Ambient", config, typeof (Toggle));
        Make ("NextBGM", config, typeof (Button));
        Make ("PanelAbort", config);
        Panel (canvas, typeof (KillGUI), "KillLevel KillGUITotal KP KillCount Destroy KPL KillCountLevel DestroyLevel QualifiedKill");
        Panel (canvas, typeof (SaveGUI), "SaveLevel SaveGUITotal SP SaveCount NoKill SPL SaveCountLevel NoKillLevel QualifiedSave");
        Make ("Title", canvas, typeof (Text), typeof (RotateTitle)).GetComponent<Text> ().text = "Crossing";
        Make ("Fade", canvas, typeof (Image), typeof (FadeIn));
        Make ("StartBlink", canvas, typeof (Animator), typeof (LevelStart)).GetComponent<Animator> ().SetBool ("start", true);

        var pivot = Make ("CameraPivot", null, typeof (CameraController));
        pivot.transform.Rotate (30, 0, 0);
        Make ("MainCamera", pivot, typeof (Camera));

        var signal = Make ("Signal", null, typeof (SignalControl));
        signal.GetComponent<SignalControl> ().delay = 5;
        Make ("VehicleLight", signal, typeof (Animator));
        Make ("PedestrianLight", signal, typeof (Animator));
        Make ("SignalForPedestrian1", signal, typeof (SignalTrigger1));
        Make ("SignalForPedestrian2", signal, typeof (SignalTrigger2));
        Walker ("Walker1", "Destination1", -1);
        Walker ("Walker2", "Destination2", 1);
        Host.Frame (0);
    }

    static GameObject Make (string name, GameObject parent, params Type[] components) {
        var gameObject = new GameObject (name);
        gameObject.transform.parent = parent?.transform;
        foreach (var type in components)
            gameObject.AddComponent (type);
        return gameObject;
    }

    /// <summary>
    /// A kill or save panel; the names are its level, its totals panel with the three totals inside,
    /// this level's three counts and the qualified marker.
    /// </summary>
    static void Panel (GameObject canvas, Type script, string names) {
        var name = names.Split (' ');
        var panel = Make (script.Name, canvas, script);
        Make (name [0], panel, typeof (Text));
        var total = Make (name [1], panel);
        for (int i = 2; i < 8; i++)
            Make (name [i], i < 5 ? total : panel, typeof (Text));
        Make (name [8], panel);
    }

    /// <summary>
    /// A walker that starts on one side of the crossing and heads for the other, its side's sign.
    /// </summary>
    static void Walker (string name, string destination, float side) {
        var walker = Make (name, null, typeof (EnemyMove1), typeof (Collider));
        walker.tag = "Enemy";
        walker.transform.position = new Vector3 (0, 0, -5 * side);
        var move = walker.GetComponent<EnemyMove1> ();
        move.speed = 1;
        move.destination = Make (destination, null).transform;
        move.destination.position = new Vector3 (0, 0, 50 * side);
    }

    /// <summary>
    /// Any object of the scene, active or not.
    /// </summary>
    public static GameObject Obj (string name) {
        return Host.objects.FirstOrDefault (o => o.name == name) ?? throw new ArgumentException ("no object named " + name);
    }

    /// <summary>
    /// Carries out one command and gives the answer.
    /// </summary>
    public static string Run (string line) {
        var word = line.Split ((char[]) null, StringSplitOptions.RemoveEmptyEntries);
        if (word.Length == 0)
            return "";
        try {
            switch (word [0]) {
            case "frame":
                int count = word.Length > 1 ? int.Parse (word [1]) : 1;
                float seconds = word.Length > 2 ? Number (word [2]) : 0.02f;
                for (int i = 0; i < count; i++)
                    Host.Frame (seconds);
                return string.Format (CultureInfo.InvariantCulture, "{0} frames of {1} s", count, seconds);
            case "mouse":
                Input.mousePosition = new Vector3 (Number (word [1]), Number (word [2]), 0);
                if (word.Length > 3)
                    Input.SetButton (word [3] == "down");
                return "mouse at " + Input.mousePosition + (word.Length > 3 ? " " + word [3] : "");
            case "wheel":
                Input.Scroll (Number (word [1]));
                return "wheel " + word [1];
            case "slide":
                Obj (word [1]).GetComponent<Slider> ().value = Number (word [2]);
                return word [1] + " at " + word [2];
            case "send":
                var target = Obj (word [1]);
                if (word.Length > 3) {
                    string text = string.Join (" ", word.Skip (3));
                    target.SendMessage (word [2], float.TryParse (text, NumberStyles.Float, CultureInfo.InvariantCulture, out float number) ? number : text);
                } else
                    target.SendMessage (word [2]);
                return "sent " + word [2] + " to " + word [1];
            case "enter":
            case "exit":
                Obj (word [1]).SendMessage (word [0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", Obj (word [2]).GetComponent<Collider> ());
                return word [2] + " " + word [0] + "s " + word [1];
            case "show":
                return Show (Obj (word [1]));
            }
            return "unknown command " + word [0] + "; commands: frame, mouse, wheel, slide, send, enter, exit, show";
        } catch (Exception e) {
            return "error: " + e.Message;
        }
    }

    static float Number (string text) => float.Parse (text, CultureInfo.InvariantCulture);

    /// <summary>
    /// What the screen shows of an object: whether it is active, where it stands and each
    /// component's public fields and properties, static ones too.
    /// </summary>
    static string Show (GameObject gameObject) {
        string shown = gameObject.name + (gameObject.activeInHierarchy ? " active" : " inactive")
            + ", position " + gameObject.transform.position + ", rotation " + gameObject.transform.rotation.eulerAngles;
        foreach (var component in gameObject.GetComponents<Component> ().Where (c => !(c is Transform))) {
            shown += "\n  " + component.GetType ().Name + ":";
            foreach (var member in component.GetType ().GetMembers (BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)) {
                if (member.DeclaringType == typeof (Component))
                    continue;
                if (member is FieldInfo field)
                    shown += " " + field.Name + "=" + Format (field.GetValue (component));
                else if (member is PropertyInfo property && property.GetIndexParameters ().Length == 0)
                    shown += " " + property.Name + "=" + Format (property.GetValue (component));
            }
        }
        return shown;
    }

    static string Format (object value) {
        if (value is IEnumerable list && !(value is string))
            return "[" + string.Join (", ", list.Cast<object> ().Select (Format)) + "]";
        return Convert.ToString (value, CultureInfo.InvariantCulture);
    }
}
