// The example host: builds the game's scenes on the engine stand-in, loads the first one and turns
// typed lines into the player's taps and the engine's events (see README.md for the commands).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        // Options are read as name and value pairs, so a word is only looked at when another
        // follows it: with "--ads a.json --prefs" the trailing "--prefs" is ignored. An unknown
        // option also skips the word after it.
        string ads = null, backscreen = null;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--ads") ads = args[i + 1];
            else if (args[i] == "--backscreen") backscreen = args[i + 1];
            else if (args[i] == "--prefs") Host.PrefsFile(args[i + 1]);
            else Console.WriteLine("unknown option " + args[i]);
        }
        // The scenes must be registered before Host.Start names "Start". A null URL leaves the
        // GameManager's own default in place.
        Scenes.Register(ads, backscreen);
        Host.Start("Start");
        string line;
        // Input ends at the end of the stream, or once Host.quit is set, which Application.Quit
        // does.
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            // Any failure in one command is printed and the next line is read. Examples are "wait"
            // with no number (index out of range) or an object name that does not exist.
            try
            {
                Command(line.Trim());
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    /// <summary>
    /// Turns a missing object into an exception whose message names it, so Main prints which name
    /// was wrong.
    /// </summary>
    static GameObject Find(string name)
    {
        GameObject go = Host.Find(name);
        if (go == null) throw new ArgumentException("no object named " + name);
        return go;
    }

    // An argument as a button passes it: a number as an int, true/false as a bool, else a string.
    static object Argument(string text)
    {
        int number;
        bool flag;
        if (int.TryParse(text, out number)) return number;
        if (bool.TryParse(text, out flag)) return flag;
        return text;
    }

    public static void Command(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        switch (w[0])
        {
            case "wait":
                Host.Run(float.Parse(w[1]));
                break;
            case "click":
                // Every word after the method name is rejoined with single spaces into one
                // argument: "click Panel Say hello  world" passes "hello world". With no fourth
                // word the argument is null.
                object arg = w.Length > 3 ? Argument(string.Join(" ", w.Skip(3))) : null;
                // SetActive is called on the object instead of being sent, and it needs true or
                // false. A missing argument or a number makes the cast throw.
                if (w[2] == "SetActive") Find(w[1]).SetActive((bool)arg);
                else Host.Send(Find(w[1]), w[2], arg);
                break;
            case "key":
                // The name must match a KeyCode member exactly, because Enum.Parse is
                // case-sensitive here. Then 1/30 s of time, about one frame, is run at once.
                Host.Press((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
                Host.Run(1 / 30f);
                break;
            case "tilt":
                Host.Tilt(float.Parse(w[1]));
                break;
            case "move":
                // Sets the world position from three numbers, as in "move Ai1 0 0.75 40".
                Find(w[1]).transform.position = new Vector3(float.Parse(w[2]), float.Parse(w[3]), float.Parse(w[4]));
                break;
            case "send":
                // The fourth word, when present, names the other object. OnCollisionEnter also
                // needs a fifth word, the z of the relative velocity: "send lamp OnCollisionEnter
                // Ai1 12" passes a Collision with (0, 0, 12).
                GameObject other = w.Length > 3 ? Find(w[3]) : null;
                if (w[2] == "OnCollisionEnter") Host.Send(Find(w[1]), w[2], new Collision(other, new Vector3(0, 0, float.Parse(w[4]))));
                else Host.Send(Find(w[1]), w[2], other == null ? null : other.GetComponent<Collider>());
                break;
            case "show":
                // Rejoins the words so that names with spaces, like "Main Camera", can be shown.
                Show(Find(string.Join(" ", w.Skip(1))));
                break;
            default:
                Console.WriteLine("commands: wait, click, key, tilt, move, send, show");
                break;
        }
    }

    static void Show(GameObject go)
    {
        Console.WriteLine(go.name + ": " + (go.activeInHierarchy ? "active" : "inactive") + " at " + go.transform.position);
        Text text = go.GetComponent<Text>();
        Image image = go.GetComponent<Image>();
        RawImage raw = go.GetComponent<RawImage>();
        Button button = go.GetComponent<Button>();
        WheelCollider wheel = go.GetComponent<WheelCollider>();
        if (text != null) Console.WriteLine("  text: " + text.text);
        if (image != null) Console.WriteLine("  image: " + (image.sprite ? image.sprite.name : "none") + ", fill " + image.fillAmount);
        if (raw != null) Console.WriteLine("  raw image: " + (raw.enabled && raw.texture ? raw.texture.name : "hidden"));
        if (button != null) Console.WriteLine("  button: " + (button.enabled ? "enabled" : "disabled"));
        if (wheel != null) Console.WriteLine("  wheel: torque " + wheel.motorTorque + ", steer " + wheel.steerAngle);
        // Time.timeScale is global, so it is printed whichever object is shown.
        Console.WriteLine("  timeScale " + Time.timeScale);
    }
}
