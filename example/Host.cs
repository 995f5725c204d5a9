/*
 * Turns one typed line into game input. The line is split into words and the first word picks the
 * action: waiting, touching, clicking a named button or toggle, making tagged objects meet or
 * leave, printing the screen, switching online state or app focus, or quitting. Each acting
 * command then runs Engine.Frame, or Engine.Run for a span of time, so its effects show in the
 * next "show". Show walks the active canvas tree through Print, then reports the player, the
 * tagged objects just ahead, the time scale and the music.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's side of the engine: one command a line (README lists them). Each command that acts
/// runs a frame after it, so what it started is on screen.
/// </summary>
public static class Host
{
    /// <summary>Runs one command; false once the game is closed.</summary>
    public static bool Execute(string line)
    {
        // Runs of spaces collapse into one separator, so a blank line does nothing and still
        // returns true.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        // Echoes the command in its normalised form, with single spaces.
        Console.WriteLine("> " + string.Join(' ', words));
        try
        {
            switch (words[0])
            {
                // InvariantCulture makes "0.5" parse the same way whatever the machine's locale
                // is.
                case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                case "click": Click(words[1]); break;
                // A tap is a press and a release, each followed by its own frame.
                case "tap": Touch(true); Touch(false); break;
                case "press": Touch(true); break;
                case "release": Touch(false); break;
                // A hold presses, runs the given number of seconds, then releases with one more
                // frame.
                case "hold":
                    Engine.Touch(true);
                    Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    Touch(false);
                    break;
                // When no second tag is given, the object meets the Player.
                case "contact": Meet(words[1], words.Length > 2 ? words[2] : "Player", true); break;
                case "leave": Meet(words[1], words.Length > 2 ? words[2] : "Player", false); break;
                case "show": Show(); break;
                case "offline": Engine.Offline = true; break;
                case "online": Engine.Offline = false; break;
                case "background": Engine.ApplicationPause(true); Engine.Frame(); break;
                case "foreground": Engine.ApplicationPause(false); Engine.Frame(); break;
                // Returning false ends Program's input loop.
                case "quit": Engine.Quit(); return false;
                default: Console.WriteLine("unknown command " + words[0]); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            Console.WriteLine("usage: " + words[0] + (words[0] == "click" ? " NAME" : words[0] == "contact" || words[0] == "leave" ? " TAG [OTHER]" : " SECONDS"));
        }
        return true;
    }

    private static void Touch(bool down)
    {
        Engine.Touch(down);
        Engine.Frame();
    }

    private static void Click(string name)
    {
        // Only active objects match, so buttons inside hidden panels are refused as not on screen.
        GameObject target = Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        Button button = target?.GetComponent<Button>();
        Toggle toggle = target?.GetComponent<Toggle>();
        if (button == null && toggle == null) Console.WriteLine("refused: " + name + " is not on screen");
        else if (!((Behaviour)button ?? toggle).enabled) Console.WriteLine("refused: " + name + " is not enabled");
        else Engine.Guard(() =>
        {
            // A button runs its onClick listeners, while a toggle flips its isOn value.
            if (button != null) button.onClick.Invoke();
            else toggle.isOn = !toggle.isOn;
        });
        // A frame runs even after a refusal.
        Engine.Frame();
    }

    /// <summary>The nearest object tagged tag meets (or leaves) the one tagged otherTag.</summary>
    private static void Meet(string tag, string otherTag, bool meet)
    {
        // Distances are measured from the Player object, whichever other tag is given.
        GameObject other = GameObject.FindGameObjectWithTag(otherTag);
        Vector3 from = GameObject.FindGameObjectWithTag("Player").transform.position;
        // Candidates are sorted nearest first, and other itself is left out, so "contact Player"
        // cannot pick the player.
        GameObject[] targets = Engine.Objects.Where(o => o.tag == tag && o.activeInHierarchy && o != other)
                                     .OrderBy(o => (o.transform.position - from).magnitude).ToArray();
        if (other == null || targets.Length == 0) Console.WriteLine("refused: no " + (other == null ? otherTag : tag) + " on screen");
        else if (meet ? !Engine.Contact(other, targets[0]) : !targets.Any(t => Engine.Leave(other, t)))
            Console.WriteLine("refused: " + tag + (meet ? " can't meet " : " is not touching ") + otherTag);
        Engine.Frame();
    }

    private static void Show()
    {
        Console.WriteLine("screen:");
        Transform canvas = Engine.Objects.First(o => o.name == "Canvas").transform;
        for (int i = 0; i < canvas.childCount; i++) Print(canvas.GetChild(i).gameObject, 1);
        foreach (string label in Engine.Labels) Console.WriteLine("  [gui] " + label);

        PlayerController player = UnityEngine.Object.FindObjectOfType<PlayerController>();
        Vector3 at = player.transform.position;
        // Lists the names of any active shield, magnet range or crash effect.
        string extras = string.Concat(new[] { player.shieldImage, player.magnetRange, player.crashParticle }.Where(o => o.activeSelf).Select(o => ", " + o.name));
        Console.WriteLine($"player: {player.currentPlayerState} at ({at.x:0.0}, {at.y:0.0}), tilt {player.playerSprites.transform.rotation.eulerAngles.z:0}, speed {player.runningSpeed:0}{extras}");
        string[] skip = { "Untagged", "Player", "MagnetRange", "MainCamera" };
        // Lists tagged objects from 1 unit behind the player to 60 units ahead, sorted by x. With
        // the player at x 10, that covers x 9 to 70.
        var ahead = Engine.Objects.Where(o => o.activeInHierarchy && !skip.Contains(o.tag))
                          .Select(o => (o.name, x: o.transform.position.x)).Where(o => o.x >= at.x - 1 && o.x <= at.x + 60).OrderBy(o => o.x);
        Console.WriteLine("ahead: " + string.Join(", ", ahead.Select(o => $"{o.name} {o.x:0}")));
        // The instance check guards against a missing AudioManager before reading its music
        // source.
        Console.WriteLine($"time: {(Time.timeScale == 0 ? "stopped" : "running")}, music: {(AudioManager.instance && AudioManager.instance.backgroundSource.isPlaying ? "playing" : "off")}");
    }

    private static void Print(GameObject go, int depth)
    {
        // An inactive object hides its whole subtree.
        if (!go.activeInHierarchy) return;
        Text text = go.GetComponent<Text>();
        Button button = go.GetComponent<Button>();
        Toggle toggle = go.GetComponent<Toggle>();
        PowerupUIController bar = go.GetComponent<PowerupUIController>();
        string line = new string(' ', 2 * depth) + go.name;
        if (text != null && text.text != "") line += ": " + text.text;
        // The caption is trimmed, so "Continue For Free " prints as [Continue For Free].
        if (button != null) line += " [" + go.transform.GetChild(0).GetComponent<Text>().text.Trim() + "]" + (button.enabled ? "" : " (disabled)");
        if (toggle != null) line += toggle.isOn ? " (on)" : " (off)";
        // Prints fillAmount as a whole percentage: 0.5 shows as 50 percent.
        if (bar != null) line += $" {bar.remainingAmount.fillAmount:P0}";
        Console.WriteLine(line);
        // For buttons, child 0 is skipped because its caption is already printed in brackets.
        for (int i = button != null ? 1 : 0; i < go.transform.childCount; i++) Print(go.transform.GetChild(i).gameObject, depth + 1);
    }
}
