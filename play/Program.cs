/*
 * Starts the host and drives it from standard input. Main sets the preferences file, registers
 * every scene and prefab, loads the first scene, then hands each line to HostConsole. HostConsole
 * splits a line into words and either advances frames, presses and releases inputs or on-screen
 * buttons, touches the joystick, or prints GUI draws, objects, one object's components and values,
 * or the saved preferences. Between lines it remembers which names it pressed as buttons and which
 * joystick it is touching, so release and later stick commands depend on the commands before them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: loads the first scene, then reads commands from standard input, one a line, until
/// quit, the end of input, or Application.Quit, printing the engine's log as it goes.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // The GAME_PREFS environment variable chooses the preferences file. Without it, a file
        // under the user's local application data is used.
        PlayerPrefs.FilePath = Environment.GetEnvironmentVariable("GAME_PREFS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "vehicle-battle", "prefs.txt");
        // Scenes and prefabs must be registered before the first scene is loaded by name.
        Scenes.Register();
        // The first argument names the starting scene, such as Map3; with no arguments it is
        // Splash.
        Engine.LoadLevelNow(args.Length > 0 ? args[0] : "Splash");
        var console = new HostConsole(System.Console.Out);
        string line;
        // The loop ends on a quit request, at the end of input (ReadLine returns null), or when
        // Run returns false; the exit code is 0 in every case.
        while (!Engine.QuitRequested && (line = System.Console.ReadLine()) != null)
            if (!console.Run(line)) break;
        return 0;
    }
}

/// <summary>Turns typed lines into the player's controls and prints what was asked for.</summary>
public class HostConsole
{
    readonly TextWriter output;
    /// <summary>
    /// Names pressed as on-screen Buttons, so Release releases that Button instead of an input with
    /// the same name.
    /// </summary>
    readonly HashSet<string> heldButtons = new HashSet<string>();
    /// <summary>
    /// The joystick touched by the current stick gesture and the knob position at touch-down. A
    /// null stick means no finger is down.
    /// </summary>
    SimpleJoystick stick;
    Vector2 stickCentre;

    public HostConsole(TextWriter output) => this.output = output;

    /// <summary>
    /// Uses the invariant culture, so 0.5 parses the same in every locale.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>Splits a line into words, keeping quoted names whole.</summary>
    static List<string> Words(string line)
    {
        // For example, show "Main Camera" gives show and Main Camera. A quote opens a word only at
        // its start, so a"b stays one word, and an unclosed quote takes the rest of the line.
        var words = new List<string>();
        for (int i = 0; i < line.Length;)
        {
            if (char.IsWhiteSpace(line[i])) { i++; continue; }
            int end;
            if (line[i] == '"')
            {
                end = line.IndexOf('"', i + 1);
                if (end < 0) end = line.Length;
                words.Add(line.Substring(i + 1, end - i - 1));
                // Skips past the closing quote, so text right after it, as in "ab"cd, starts a new
                // word cd.
                i = end + 1;
                continue;
            }
            end = i;
            while (end < line.Length && !char.IsWhiteSpace(line[end])) end++;
            words.Add(line.Substring(i, end - i));
            i = end;
        }
        return words;
    }

    /// <summary>Runs one command; false when the host should stop.</summary>
    public bool Run(string line)
    {
        List<string> w = Words(line);
        // Blank lines and lines starting with # do nothing and keep the host running.
        if (w.Count == 0 || w[0].StartsWith("#")) return true;
        try
        {
            switch (w[0])
            {
                case "quit": return false;
                // Converts seconds to frames by rounding seconds / FrameTime. For example, wait 1
                // with a frame time of 0.02 runs 50 frames.
                case "wait": Frames((int)Math.Round(Number(w[1]) / Engine.FrameTime)); break;
                case "frame": Frames(w.Count > 1 ? int.Parse(w[1]) : 1); break;
                case "hold": Hold(w[1]); break;
                case "release": Release(w[1]); break;
                // A tap holds for exactly one frame.
                case "tap": Hold(w[1]); Frames(1); Release(w[1]); break;
                case "axis": Input.SetAxis(w[1], Number(w[2])); break;
                case "mouse": Input.mousePosition = new Vector3(Number(w[1]), Number(w[2])); break;
                case "click":
                    Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]));
                    // Presses the mouse at that position for one frame, then runs one more frame
                    // after the release.
                    Input.Hold(Input.Mouse); Frames(1); Input.Release(Input.Mouse); Frames(1);
                    break;
                case "touch": Input.Touch(); Frames(1); break;
                case "stick": Stick(w); break;
                case "gui": foreach (GuiDraw d in Engine.Gui) output.WriteLine(d); break;
                case "list":
                    // With a tag word, only objects carrying that tag are listed; without one, all
                    // objects are listed.
                    foreach (GameObject go in Engine.Objects.Where(o => w.Count < 2 || o.tag == w[1]))
                        output.WriteLine($"{Path(go)} [{go.tag}] {go.transform.position}");
                    break;
                case "show": Show(w[1]); break;
                case "prefs": foreach (var kv in PlayerPrefs.All) output.WriteLine($"{kv.Key} = {kv.Value}"); break;
                default: output.WriteLine($"Unknown command: {w[0]}"); break;
            }
        }
        catch (Exception e) when (e is ArgumentOutOfRangeException || e is FormatException)
        {
            output.WriteLine($"Cannot read: {line}");
        }
        // If a command led the game to request quit, this returns false and Main's loop ends.
        return !Engine.QuitRequested;
    }

    static void Frames(int n)
    {
        // Stops early if a frame requests quit.
        for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame();
    }

    /// <summary>An on-screen button object by name, else a key by its KeyCode name, "mouse", or a
    /// button name from the input settings.</summary>
    void Hold(string input)
    {
        // An on-screen Button with this name takes precedence over a key or input button of the
        // same name.
        Button button = GameObject.Find(input)?.GetComponent<Button>();
        if (button != null)
        {
            button.Press();
            heldButtons.Add(input);
        }
        else Input.Hold(input);
    }

    void Release(string input)
    {
        // Looks the object up again by name. If it is gone, nothing is released, but the name is
        // still removed from heldButtons.
        if (heldButtons.Remove(input)) GameObject.Find(input)?.GetComponent<Button>()?.Release();
        else Input.Release(input);
    }

    /// <summary>A finger on the joystick, x y pixels from its centre; "stick up" lifts it.</summary>
    void Stick(List<string> w)
    {
        // For example, stick 30 0 puts a finger down 30 px right of the knob, stick 60 0 drags it
        // to 60 px, and stick up lifts it at the centre.
        if (w[1] == "up")
        {
            stick?.OnPointerUp(new PointerEventData { position = stickCentre });
            stick = null;
        }
        else
        {
            bool down = stick == null;
            // Only the first call after a lift searches, taking the first SimpleJoystick among the
            // engine's objects.
            stick ??= Engine.Objects.Select(o => o.GetComponent<SimpleJoystick>()).FirstOrDefault(s => s != null);
            if (stick == null) { output.WriteLine("No joystick in this scene"); return; }
            // The centre is the knob's position at touch-down, and later offsets are measured from
            // that fixed point, not from where the knob has moved.
            if (down) stickCentre = stick.joystick.position;
            var touch = new PointerEventData { position = stickCentre + new Vector2(Number(w[1]), Number(w[2])) };
            if (down) stick.OnPointerDown(touch);
            else stick.OnDrag(touch);
        }
        // Every stick command, including up, runs one frame.
        Frames(1);
    }

    /// <summary>
    /// Builds the full path from the root, such as NeutralOutpost/Turret/base/part-01.
    /// </summary>
    static string Path(GameObject go) =>
        go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;

    void Show(string path)
    {
        GameObject go = GameObject.Find(path);
        // A missing object prints a message instead of throwing.
        if (go == null) { output.WriteLine($"No object {path}"); return; }
        output.WriteLine($"{Path(go)} [{go.tag}] at {go.transform.position}");
        // GetComponentsInChildren also returns the children's components, which the filter drops,
        // leaving only this object's own components besides its Transform.
        foreach (Component c in go.GetComponentsInChildren<Component>().Where(c => c.gameObject == go && !(c is Transform)))
        {
            output.WriteLine($"  {c.GetType().Name}");
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            // Walks up from the component's own type, printing only the members each class
            // declares, and stops before Component and MonoBehaviour so their members are not
            // listed.
            for (Type t = c.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags)) output.WriteLine($"    {f.Name} = {Describe(f.GetValue(c))}");
                foreach (PropertyInfo p in t.GetProperties(flags).Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
                {
                    object value;
                    // A getter that throws is skipped, so one property does not end the listing.
                    try { value = p.GetValue(c); } catch (TargetInvocationException) { continue; }
                    output.WriteLine($"    {p.Name} = {Describe(value)}");
                }
            }
        }
    }

    /// <summary>
    /// Unity objects print by name, and a destroyed one, which tests false, prints as null.
    /// Collections other than strings print only their count, and everything else uses invariant
    /// formatting.
    /// </summary>
    static string Describe(object value) => value switch
    {
        null => "null",
        UnityEngine.Object o => o ? o.name : "null",
        System.Collections.IEnumerable e when !(value is string) => $"[{e.Cast<object>().Count()} items]",
        _ => Convert.ToString(value, CultureInfo.InvariantCulture),
    };
}
