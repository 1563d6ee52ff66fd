// The start: loads the first scene and runs the frame loop, reading one command a line from
// standard input (tap, drag, press, key, wait, show, prefs) until it ends.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Parses with the invariant culture, so "0.5" reads the same on any machine locale. Text that
    /// is not a number throws FormatException, and Main has no handler for it, so the program stops
    /// there.
    /// </summary>
    static float F(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    public static void Main(string[] args)
    {
        // Passing null when PLAYER_PREFS is unset makes Game.Start fall back to player.prefs in
        // the current directory.
        Game.Start("MainMenuScene", Environment.GetEnvironmentVariable("PLAYER_PREFS"));
        // Lets the first scene run its startup for half a second of game time before any command
        // is read.
        Game.Wait(0.5f);
        string line;
        // ReadLine returns null at the end of input, which ends the loop and the program.
        while ((line = Console.ReadLine()) != null)
        {
            // Only spaces separate words, and empty entries are dropped, so "tap  1   2" still
            // gives three words.
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped without being echoed.
            if (w.Length == 0 || w[0].StartsWith("#"))
            {
                continue;
            }
            // The echo marks which command the output lines that follow belong to.
            Console.WriteLine("> " + line);
            switch (w[0])
            {
                // Too few numbers after a command throws IndexOutOfRangeException.
                case "tap": Game.Tap(new Vector2(F(w[1]), F(w[2]))); break;
                case "drag": Game.Drag(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4]))); break;
                case "press":
                    // The remaining words are joined back with single spaces, so a name holding
                    // spaces can be pressed. Runs of spaces in the name collapse to one.
                    if (!Game.Press(string.Join(" ", w.Skip(1))))
                    {
                        Console.WriteLine("no active button or toggle a pointer can reach named " + string.Join(" ", w.Skip(1)));
                    }
                    break;
                // Enum.Parse is case-sensitive and throws ArgumentException on an unknown key
                // name.
                case "key": Game.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
                case "wait": Game.Wait(F(w[1])); break;
                case "show": Show(); break;
                case "prefs": Console.WriteLine(System.IO.File.Exists(Host.PrefsPath) ? System.IO.File.ReadAllText(Host.PrefsPath) : "(none)"); break;
                default: Console.WriteLine("commands: tap X Y, drag X1 Y1 X2 Y2, press NAME, key NAME, wait SECONDS, show, prefs"); break;
            }
        }
    }

    static void Show()
    {
        Console.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // Each object's full path is built by walking up its parents and prefixing each parent's
        // name with a slash.
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            string path = t.name;
            for (Transform p = t.parent; p != null; p = p.parent)
            {
                path = p.name + "/" + path;
            }
            SpriteRenderer sr = t.GetComponent<SpriteRenderer>();
            Image image = t.GetComponent<Image>();
            // A SpriteRenderer's sprite wins over an Image's when an object has both.
            Sprite sprite = sr != null ? sr.sprite : image != null ? image.sprite : null;
            Text text = t.GetComponent<Text>();
            Console.WriteLine("  " + path + " " + t.position
                + (sprite != null ? " sprite=" + sprite.name : "")
                + (text != null ? " text=\"" + text.text + "\"" : ""));
        }
    }
}
