/*
 * Turns text into play: a fresh engine logs to the given writer, a first scene loads, and each
 * input line then runs as one command until the input ends or the game quits. Do splits a line
 * into words and turns each command into frames and simulated input on Engine. The press command
 * goes through Scenes.Controls, and look prints every active object, the cursor and the mixer. The
 * quitting handler and the quit command both set Ended, which is what stops Run.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for the game's scripts: loads the scenes that Scenes builds, runs the frames
/// and carries out one typed command a line.
/// </summary>
public class Game
{
    private readonly TextWriter output;

    public bool Ended { get; private set; }

    public Game(TextWriter output)
    {
        this.output = output;
        // Reset must come before the quitting handler is added, because Reset clears every
        // Application.quitting subscriber and a handler added earlier would be lost.
        Engine.Reset();
        Engine.Log = output.WriteLine;
        Application.quitting += () =>
        {
            output.WriteLine("quit");
            Ended = true;
        };
        // Scenes must be registered before Start, since loading a name that was never registered
        // only logs "unknown scene".
        Scenes.Register();
    }

    /// <summary>
    /// Engine remembers which assemblies it has initialized and Reset does not clear that, so this
    /// assembly's BeforeSceneLoad methods run only on the first Start in the process.
    /// </summary>
    public void Start(string scene) => Engine.Begin(scene, typeof(LogoManager).Assembly);

    /// <summary>
    /// Reading stops at the end of input, or once Ended is set by the quit command or by a script
    /// calling Application.Quit.
    /// </summary>
    public void Run(TextReader input)
    {
        string line;
        while (!Ended && (line = input.ReadLine()) != null) Do(line);
    }

    public void Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines whose first word begins with # are skipped.
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        string argument = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            // A failed guard falls through to default, so "wait x" prints unknown command. "wait
            // 1" runs 1 / 0.02 = 50 frames, and a time under half a frame runs none.
            case "wait" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                for (int i = 0; i < Math.Round(seconds / Engine.FrameSeconds); i++) Engine.Frame();
                break;
            // Each Engine.Press runs its own frame, so a click or key takes two frames: one with
            // the button down and one with it up.
            case "click":
                Engine.Press(KeyCode.Mouse0, true);
                Engine.Press(KeyCode.Mouse0, false);
                break;
            case "mouse" when argument == "down" || argument == "up":
                Engine.Press(KeyCode.Mouse0, argument == "down");
                break;
            // Key accepts only a defined name spelled exactly. "key w" fails the case-sensitive
            // parse, and "key 3" parses as a number but its name is not "3", so both become
            // unknown commands.
            case "key" when Key(argument, out KeyCode key):
                Engine.Press(key, true);
                Engine.Press(key, false);
                break;
            case "hold" when Key(argument, out KeyCode key):
                Engine.Press(key, true);
                break;
            case "release" when Key(argument, out KeyCode key):
                Engine.Press(key, false);
                break;
            case "press":
                // Without a value, the handler gets 0.
                Press(argument, words.Length > 2 ? words[2] : "0");
                break;
            case "focus" when argument == "on" || argument == "off":
                Engine.Focus(argument == "on");
                break;
            case "look":
                Look();
                break;
            case "quit":
                Ended = true;
                break;
            default:
                output.WriteLine("unknown command: " + line.Trim());
                break;
        }
    }

    // A KeyCode by its name, not its number.
    private static bool Key(string name, out KeyCode key) => Enum.TryParse(name, out key) && key.ToString() == name;

    // A click on a shown button or slider: its handler gets the value, then one frame runs.
    private void Press(string name, string value)
    {
        // A hidden owner or a value that is not a number is reported the same way as a name that
        // is not registered.
        if (!Scenes.Controls.TryGetValue(name, out var control) || !(control.owner is null || control.owner.activeInHierarchy)
            || !float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float number))
        {
            output.WriteLine("unknown control: " + name + " " + value);
            return;
        }
        try
        {
            control.press(number);
        }
        catch (Exception e)
        {
            output.WriteLine("error: " + e.Message);
        }
        // The frame still runs when the handler threw.
        Engine.Frame();
    }

    private void Look()
    {
        foreach (GameObject g in Engine.ActiveObjects)
        {
            // Objects come in the order they were made, and a parented object names only its
            // direct parent.
            string line = g.name + (g.transform.parent ? " in " + g.transform.parent.gameObject.name : "")
                + " at " + Show(g.transform.position) + " turned " + Show(g.transform.rotation.eulerAngles);
            if (g.GetComponent<Text>() is Text text) line += " text \"" + text.text + "\"";
            if (g.GetComponent<Image>() is Image image) line += " image " + (image.sprite ? image.sprite.name : "none") + " alpha " + Show(image.color.a);
            string[] off = g.GetComponents<Behaviour>().Where(b => !b.enabled).Select(b => b.GetType().Name).ToArray();
            if (off.Length > 0) line += " off: " + string.Join(", ", off);
            output.WriteLine(line);
        }
        output.WriteLine("cursor " + (Cursor.visible ? "visible" : "hidden"));
        // A level the mixer cannot read prints as ?.
        output.WriteLine("mixer " + string.Join(" ", Scenes.MixerLevels.Select(p => p + " " + (Scenes.Mixer.GetFloat(p, out float level) ? Show(level) : "?"))));
    }

    private static string Show(Vector3 v) => "(" + Show(v.x) + ", " + Show(v.y) + ", " + Show(v.z) + ")";

    // Rounded to hundredths, with no negative zero.
    private static string Show(float value) => (Math.Round(value, 2) + 0.0).ToString("0.00", CultureInfo.InvariantCulture);
}
