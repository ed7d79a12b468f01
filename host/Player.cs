// The start's input and screen: each command is something a player, the AR device or the host app
// does, and runs frames; "show" prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityARInterface;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Turns one-line text commands into the input a player, the AR device or the host app would
/// produce, runs engine frames for them, and renders the current screen, board and world as text.
/// Every command ends with at least one Engine.Frame, so its effect is visible to the next command.
/// </summary>
public static class Player
{
    public const string Commands = "wait S | swipe left|right|up|down | pinch in|out | drag DX | tap X Y | press Type.Method [arg] | "
        + "toggle NAME | back | background | foreground | plane add|update|remove ID X Y Z W D | camera W H ANGLE [mirrored] | send OBJECT METHOD [ARG] | show | quit";

    /// <summary>
    /// Screen centre, taken once when the class is first used; swipes, pinches and drags all start
    /// here.
    /// </summary>
    static readonly Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
    /// <summary>
    /// Engine.frame at the most recent scene build; Do compares it with the current frame to see
    /// whether the last frame loaded a scene.
    /// </summary>
    static int loadedFrame;

    /// <summary>A fresh engine with the named scene loaded and its first frame run.</summary>
    public static void Load(string scene, bool aim = false)
    {
        Scenes.aim = aim;
        // The hook runs on every scene build the engine makes, including ones the game's own code
        // asks for, so loadedFrame always tracks the latest load.
        Engine.sceneBuilder = name => { Scenes.Build(name); loadedFrame = Engine.frame; };
        Engine.Reset(scene);
        Engine.Frame();
    }

    /// <summary>Runs one command; returns what it prints besides the engine's own lines.</summary>
    public static string Do(string line)
    {
        // Commands that never reach the engine still return their message, and the extra-frame
        // check below is skipped unless a build happened on the current frame.
        var answer = Command(line);
        // A scene loaded at the end of the command's last frame is first seen after its own first frame.
        if (loadedFrame == Engine.frame && !Application.quit) Engine.Frame();
        return answer;
    }

    static string Command(string line)
    {
        // Splitting on spaces with empty entries removed lets extra spaces between words pass; a
        // blank line returns null, so it prints nothing and runs no frame.
        var w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return null;
        try
        {
            switch (w[0])
            {
                case "wait": Engine.Run(Number(w[1])); return null;
                case "swipe": Swipe(w[1]); return null;
                // "out" gives step 5 (fingers apart), "in" gives -5, and any other word throws
                // FormatException, which falls through to the help text.
                case "pinch": Pinch(new[] { "in", "out" }.Contains(w[1]) ? (w[1] == "out" ? 5 : -5) : throw new FormatException()); return null;
                case "drag": Drag(Number(w[1])); return null;
                case "tap": Tap(new Vector2(Number(w[1]), Number(w[2]))); return null;
                case "press": return Press(w[1], w.Length > 2 ? w[2] : null);
                case "toggle": return Toggle(w[1]);
                case "back": Input.keyUp = KeyCode.Escape; Engine.Frame(); return null;
                case "background":
                case "foreground": Engine.Message("OnApplicationPause", w[0] == "background"); Engine.Frame(); return null;
                case "plane": Plane(w); return null;
                case "camera": return Feed(w);
                // Splitting into at most four words keeps the argument whole, spaces included:
                // "send Canvas Show a b" passes "a b".
                case "send": return Send(line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries));
                case "show": return Show();
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { }
        // Also reached for an unknown first word, since no case returns for it.
        return "not understood: " + line.Trim() + "\ncommands: " + Commands;
    }

    /// <summary>
    /// Invariant culture, so "1.5" parses the same on any host locale.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static void Touches(params Touch[] touches)
    {
        // The touch array stands for exactly one frame; each call replaces the previous fingers.
        Input.touches = touches;
        Engine.Frame();
    }

    static Touch Finger(Vector2 position, TouchPhase phase, Vector2 delta = default(Vector2))
    {
        return new Touch { position = position, phase = phase, deltaPosition = delta };
    }

    static void Swipe(string direction)
    {
        // The index picks the matching entry of the offsets below, so left is -200 in x and up is
        // +200 in y.
        int i = Array.IndexOf(new[] { "left", "right", "up", "down" }, direction);
        if (i < 0) throw new FormatException();
        var d = new[] { new Vector2(-200, 0), new Vector2(200, 0), new Vector2(0, 200), new Vector2(0, -200) }[i];
        // Three frames: Began at the centre, Moved by the whole offset in one step, Ended where it
        // moved.
        Touches(Finger(centre, TouchPhase.Began));
        Touches(Finger(centre + d, TouchPhase.Moved, d));
        Touches(Finger(centre + d, TouchPhase.Ended));
    }

    /// <summary>Two fingers moving apart (step &gt; 0) or together over ten frames.</summary>
    static void Pinch(float step)
    {
        // Fingers start 200 pixels apart; with step 5 each moves 5 outward per frame, so after ten
        // frames they are 300 apart, and with -5 they end 100 apart.
        Vector2 a = centre - new Vector2(100, 0), b = centre + new Vector2(100, 0), d = new Vector2(step, 0);
        Touches(Finger(a, TouchPhase.Began), Finger(b, TouchPhase.Began));
        for (int i = 0; i < 10; i++)
        {
            a = a - d; b = b + d;
            // Each finger's delta matches its own motion: a moves by -step, b by +step.
            Touches(Finger(a, TouchPhase.Moved, new Vector2(-step, 0)), Finger(b, TouchPhase.Moved, d));
        }
        Touches(Finger(a, TouchPhase.Ended), Finger(b, TouchPhase.Ended));
    }

    /// <summary>One finger moving sideways by dx pixels over ten frames.</summary>
    static void Drag(float dx)
    {
        // The distance is split over ten equal moves: drag 50 moves 5 pixels per frame and ends 50
        // right of the centre.
        Vector2 p = centre, d = new Vector2(dx / 10, 0);
        Touches(Finger(p, TouchPhase.Began));
        for (int i = 0; i < 10; i++)
        {
            p = p + d;
            Touches(Finger(p, TouchPhase.Moved, d));
        }
        Touches(Finger(p, TouchPhase.Ended));
    }

    static void Tap(Vector2 p)
    {
        // Setting the mouse position before the Began frame and mouseUp before the Ended frame
        // means code reading either touches or mouse state sees the same tap at p.
        Input.mousePosition = p;
        Touches(Finger(p, TouchPhase.Began));
        Input.mouseUp = true;
        Touches(Finger(p, TouchPhase.Ended));
    }

    static string Press(string handler, string arg)
    {
        GameObject button;
        // The button must have been registered by Scenes.Build for the current scene; its key is
        // the handler name, not the object's own name.
        if (!Scenes.buttons.TryGetValue(handler, out button) || button == null) return "no button is wired to " + handler;
        // Buttons live inside their panels, so a hidden panel makes its buttons unpressable, as on
        // a device.
        if (!button.activeInHierarchy) return handler + " is not on the screen";
        var name = handler.Split('.');
        // The handler runs on the first active component whose type name equals the part before
        // the dot; inactive objects are skipped.
        var target = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).FirstOrDefault(c => c.GetType().Name == name[0]);
        if (target == null) return "no " + name[0] + " in the scene";
        // Among overloads with the given name, one whose parameter count matches the call (none
        // without an argument, one with) is sorted first; OrderBy is stable, so ties keep
        // reflection order.
        var method = target.GetType().GetMethods().Where(m => m.Name == name[1])
            .OrderBy(m => m.GetParameters().Length == (arg == null ? 0 : 1) ? 0 : 1).First();
        var parameters = method.GetParameters();
        object[] args = null;
        // A Slider parameter gets the button's own slider, with its value first set from the
        // argument, so "press ScaleRotateUI.ScaleChange 0.5" moves the slider to 0.5 and then
        // calls the handler.
        if (parameters.Length == 1 && parameters[0].ParameterType == typeof(Slider))
        {
            var slider = button.GetComponent<Slider>();
            if (arg != null) slider.value = Number(arg);
            args = new object[] { slider };
        }
        else if (parameters.Length == 1)
            args = new object[] { bool.Parse(arg) };
        try { method.Invoke(target, args); }
        catch (TargetInvocationException e) { Engine.Report("exception: " + e.InnerException); }
        Engine.Frame();
        return null;
    }

    static string Toggle(string name)
    {
        // GameObject.Find sees only active objects, so a hidden toggle reports as not on the
        // screen.
        var g = GameObject.Find(name);
        var toggle = g == null ? null : g.GetComponent<CustomToggleButton>();
        if (toggle == null) return "no toggle " + name + " on the screen";
        // A fresh, empty event is enough for the click handler to fire its own event.
        toggle.OnPointerClick(new PointerEventData());
        Engine.Frame();
        return null;
    }

    static void Plane(string[] w)
    {
        // Numbers missing from the end count as 0, so "plane add p1" adds a plane at the origin
        // with no size.
        Func<int, float> f = i => i < w.Length ? Number(w[i]) : 0;
        // The plane is always level (identity rotation); extents are W and D.
        var plane = new BoundedPlane { id = w[2], center = new Vector3(f(3), f(4), f(5)), rotation = Quaternion.identity, extents = new Vector2(f(6), f(7)) };
        var report = w[1] == "add" ? ARInterface.planeAdded : w[1] == "update" ? ARInterface.planeUpdated : w[1] == "remove" ? ARInterface.planeRemoved : throw new FormatException();
        // With nothing subscribed to the event the report is dropped, but the frame below still
        // runs.
        if (report != null) report(plane);
        Engine.Frame();
    }

    /// <summary>The device camera reports its feed: size, rotation and mirroring.</summary>
    static string Feed(string[] w)
    {
        var background = GameObject.Find("Background");
        if (background == null) return "no camera feed in this scene: it is the Game scene's background";
        // Casting truncates, so 90.7 becomes an angle of 90.
        int width = (int)Number(w[1]), height = (int)Number(w[2]), angle = (int)Number(w[3]);
        // The optional fifth word must be exactly "mirrored"; any other word is a FormatException,
        // and leaving it out means not mirrored.
        bool mirrored = w.Length > 4 && (w[4] == "mirrored" ? true : throw new FormatException());
        // The Background's RawImage is expected to hold the feed texture; its fields are
        // overwritten in place and read on the next frame.
        var feed = (WebCamTexture)background.GetComponent<RawImage>().texture;
        feed.width = width; feed.height = height; feed.videoRotationAngle = angle; feed.videoVerticallyMirrored = mirrored;
        Engine.Frame();
        return null;
    }

    static string Send(string[] w)
    {
        var g = GameObject.Find(w[1]);
        if (g == null) return "no object " + w[1];
        // With an argument the message passes the rest of the line as one string; without one it
        // takes no argument.
        if (w.Length > 3) g.SendMessage(w[2], w[3]);
        else g.SendMessage(w[2]);
        Engine.Frame();
        return null;
    }

    public static string Show()
    {
        var s = new StringBuilder();
        s.AppendLine(Format("scene {0}, time {1:0.00} s, time scale {2}", Engine.sceneName, Time.time, Time.timeScale));
        var canvas = GameObject.Find("Canvas");
        // Only the Canvas's children are listed, each indented by its depth in the tree.
        if (canvas != null) foreach (Transform t in canvas.transform) Ui(t, 1, s);
        var platform = CubeController.Instance == null ? null : CubeController.Instance.GetParentObject();
        if (platform != null && platform.activeInHierarchy)
        {
            s.AppendLine("board, nearest row first (# ice, _ gap, x crack, b bubble, o orange):");
            // Cube positions are taken in the platform's own space, where rows are 10 apart in z
            // and lanes 10 apart in x; cubes further back than z = -15 are left out.
            var rows = platform.GetComponentsInChildren<Cube>()
                .Select(c => new { cube = c, at = platform.transform.InverseTransformPoint(c.transform.position) })
                .Where(c => c.at.z >= -15).GroupBy(c => Math.Round(c.at.z / 10)).OrderBy(r => r.Key);
            foreach (var row in rows)
            {
                // Three lanes, each a space until a cube fills it.
                var cells = "   ".ToCharArray();
                // Lane = round(x/10) + 1, clamped to 0..2, so x -10 → 0, x 0 → 1, x 10 → 2; a cube
                // further out lands in an edge lane.
                foreach (var c in row) cells[Math.Max(0, Math.Min(2, (int)Math.Round(c.at.x / 10) + 1))] = Cell(c.cube);
                // A row is marked when any of its cubes carries a CheckPoint below it.
                bool flag = row.Any(c => c.cube.GetComponentsInChildren<CheckPoint>().Length > 0);
                s.AppendLine("  " + string.Join(" ", cells) + (flag ? "  checkpoint" : ""));
            }
            var cap = platform.GetComponentsInChildren<CokeCap>().FirstOrDefault();
            if (cap != null)
                s.AppendLine("cap: lane " + cap.curPositionIndex + ", " + (cap.isGround ? "on the ground" : "in the air") + ", " + cap.GetCurrentState().GetType().Name);
        }
        var live = Engine.objects.Where(g => g.activeInHierarchy).ToArray();
        var ui = canvas == null ? new Text[0] : canvas.GetComponentsInChildren<Text>();
        // Texts already listed under the Canvas and empty texts are skipped, leaving only labels
        // placed in the world.
        foreach (var text in live.Select(g => g.GetComponent<Text>()).Where(t => t != null && t.text != "" && !ui.Contains(t)))
            s.AppendLine("in the world: \"" + text.text + "\"");
        var background = live.Select(g => g.GetComponent<CameraAsBackground>()).FirstOrDefault(b => b != null);
        if (background != null)
            s.AppendLine(Format("background: aspect {0:0.00}, {1}, turn {2:0}", background.GetComponent<AspectRatioFitter>().aspectRatio,
                background.transform.localScale.y < 0 ? "flipped" : "not flipped", background.transform.localEulerAngles.z));
        World(live, platform, s);
        var sound = SoundController.Instance;
        // The mixer line appears only once a snapshot has been applied.
        if (sound != null && sound.masterMixser.snapshot != null)
            s.AppendLine("mixer: " + sound.masterMixser.snapshot.name + " snapshot, " + string.Join(", ", sound.masterMixser.volumes.Select(v => v.Key + " " + v.Value)));
        // TrimEnd drops the last line break so the answer ends on its final line.
        return s.ToString().TrimEnd();
    }

    /// <summary>
    /// Invariant culture keeps decimal points the same on every host.
    /// </summary>
    static string Format(string format, params object[] args) { return string.Format(CultureInfo.InvariantCulture, format, args); }

    /// <summary>The AR planes and the board's placement, the props that move, and the music playing.</summary>
    static void World(GameObject[] live, GameObject board, StringBuilder s)
    {
        var chooser = live.Select(g => g.GetComponent<ARPlaneChooser>()).FirstOrDefault(c => c != null);
        // The plane chooser keeps its planes in a private dictionary, which is read by reflection;
        // the field name must match the chooser's code.
        var planes = chooser == null ? null : (Dictionary<string, GameObject>)typeof(ARPlaneChooser)
            .GetField("m_Planes", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(chooser);
        if (planes != null)
            foreach (var p in planes.Where(p => p.Value != null))
            {
                Vector3 at = p.Value.transform.localPosition, size = p.Value.transform.localScale;
                // Plane size is shown from the x and z scale, the plane's flat extent.
                s.AppendLine(Format("plane {0}: centre {1:0.##} {2:0.##} {3:0.##}, size {4:0.##} x {5:0.##}", p.Key, at.x, at.y, at.z, size.x, size.z));
            }
        var ar = live.Select(g => g.GetComponent<ARController>()).FirstOrDefault(c => c != null);
        // Placement needs both the AR controller and a board; outside AR scenes nothing is
        // printed.
        if (ar != null && board != null)
            s.AppendLine(Format("placement: scale {0:0.###}, turn {1:0.#} degrees, height {2:0.##}, at {3:0.##} {4:0.##}",
                ar.scale, ar.rotation.eulerAngles.y, board.transform.position.y, board.transform.position.x, board.transform.position.z));
        // An object with several of these components prints one line for each.
        foreach (var g in live)
        {
            var t = g.transform;
            if (g.GetComponent<Floater>() != null) s.AppendLine(Format("{0}: height {1:0.00}", g.name, t.localPosition.y));
            if (g.GetComponent<RotateAndScale>() != null)
                s.AppendLine(Format("{0}: turn {1:0} degrees, scale {2:0.00} {3:0.00} {4:0.00}", g.name, t.localEulerAngles.y, t.localScale.x, t.localScale.y, t.localScale.z));
            if (g.GetComponent<Rotater>() != null) s.AppendLine(Format("{0}: turn {1:0} degrees", g.name, t.localEulerAngles.y));
            if (g.GetComponent<FakeShadow>() != null && g.GetComponent<Renderer>() != null)
                s.AppendLine(Format("{0}: tint alpha {1:0.00}", g.name, g.GetComponent<Renderer>().material.color.a));
        }
        // Only looping sources that are playing count as music, so one-shot effects are left out.
        var music = live.Select(g => g.GetComponent<AudioSource>()).Where(a => a != null && a.loop && a.isPlaying).ToArray();
        s.AppendLine(music.Length == 0 ? "music: none" : "music: " + string.Join(", ", music.Select(a => Format("{0} pitch {1:0.00}", a.clip.name, a.pitch))));
    }

    static char Cell(Cube cube)
    {
        // An orange wins over a bubble, and either wins over the cube's own type.
        if (cube.GetComponentsInChildren<Orange>().Length > 0) return 'o';
        if (cube.GetComponentsInChildren<Bubble>().Length > 0) return 'b';
        return cube.type == IceCubeType.NONE ? '_' : cube.type == IceCubeType.CRACK ? 'x' : '#';
    }

    static void Ui(Transform t, int depth, StringBuilder s)
    {
        var text = t.GetComponent<Text>();
        // A group whose parts are all hidden shows nothing.
        if (!t.gameObject.activeInHierarchy || (t.childCount > 0 && text == null && !t.Cast<Transform>().Any(c => c.gameObject.activeSelf))) return;
        s.Append(' ', depth * 2).Append(t.name);
        // Line breaks inside a text are shown as " / " so each element stays on one line.
        if (text != null && text.text != "") s.Append(": \"" + text.text.Replace("\n", " / ") + "\"");
        s.AppendLine();
        foreach (Transform c in t) Ui(c, depth + 1, s);
    }
}
