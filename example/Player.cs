// Unity's part at run time: loads the title scene and plays the player's commands, one frame after each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Runs the game from text commands. Start clears static interface-typed fields and resets the
/// libraries and Host, registers the scenes, loads scene 0 and runs one frame. Run splits each line
/// into a command, an argument and the rest of the line, carries out the command, then calls
/// Host.Frame unless the player has ended. Click, type and screen look up GameObjects by name in
/// Host.Objects, counting only active objects under enabled canvases. The quit flag is shared by
/// Start, End and Ended, so Start must come before any Run and End should close the session.
/// </summary>
public static class Player
{
    /// <summary>
    /// Set only by End and cleared only by Start; together with Host.QuitRequested it makes Ended
    /// true, and from then on Run ignores every line.
    /// </summary>
    static bool quit;

    public static bool Ended
    {
        get { return quit || Host.QuitRequested; }
    }

    public static void Start(string persistentDataPath)
    {
        quit = false;
        // a fresh start is a fresh process: the game's static service references (Purchaser's store) start empty
        foreach (FieldInfo f in typeof(GameManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters).SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where(f => f.FieldType.IsInterface && !f.IsInitOnly))
        {
            // Only static fields of interface type that are not readonly are cleared, across every
            // type in the assembly holding GameManager. Types with open generic parameters are
            // left out, because setting a field on an open generic type throws.
            f.SetValue(null, null);
        }
        Facebook.Unity.FB.Reset();
        Host.Reset();
        // The data path is set after the resets and before the first scene loads, so that load
        // already sees the new path.
        Application.persistentDataPath = persistentDataPath;
        Scenes.Register();
        Host.LoadScene(0);
        // One frame runs before any command arrives.
        Host.Frame();
    }

    // OnApplicationQuit, once.
    public static void End()
    {
        if (!quit)
        {
            // The flag is set before Host.Quit, so the second End (from the quit command, then
            // again from Program at end of input) does nothing.
            quit = true;
            Host.Quit();
        }
    }

    public static string Run(string line)
    {
        // A count of 3 keeps everything after the second space in the last word: "type NameField
        // my name" gives "type", "NameField" and "my name". Two spaces in a row yield an empty
        // word rather than skipping it.
        string[] words = line.Trim().Split(' ', 3);
        // Blank lines, lines starting with # and every line after Ended return empty output and
        // run no frame.
        if (words[0] == string.Empty || words[0].StartsWith("#") || Ended)
        {
            return string.Empty;
        }
        string output = Command(words[0], words.Length > 1 ? words[1] : null, words.Length > 2 ? words[2] : null);
        // No frame follows a command that ended the player, such as quit.
        if (!Ended)
        {
            Host.Frame();
        }
        return output;
    }

    static string Command(string command, string arg, string rest)
    {
        // The name is checked first, so an unknown command is reported even when it has no
        // argument.
        if (!"click type key wait rotate focus screen quit".Split(' ').Contains(command))
        {
            return "unknown command: " + command;
        }
        if (arg == null && command != "screen" && command != "quit")
        {
            return "usage: " + command + " needs an argument";
        }
        switch (command)
        {
            case "click":
                return Click(arg, rest);
            case "type":
                GameObject field = Find(arg);
                if (field == null || field.GetComponent<Text>() == null)
                {
                    return NotFound(arg, "with a Text");
                }
                // The Text is overwritten directly, with no input event; a missing rest clears it.
                field.GetComponent<Text>().text = rest ?? string.Empty;
                return string.Empty;
            case "key":
                KeyCode key;
                // Case is ignored, so "key escape" matches KeyCode.Escape; Enum.TryParse also
                // accepts a number.
                if (!Enum.TryParse(arg, true, out key))
                {
                    return "unknown key: " + arg;
                }
                Host.PressKey(key);
                return string.Empty;
            case "wait":
                float seconds;
                // The invariant culture makes "0.5" parse in any locale.
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                {
                    return "usage: wait SECONDS";
                }
                Host.Wait(seconds);
                return string.Empty;
            case "rotate":
                if (arg != "portrait" && arg != "landscape")
                {
                    return "usage: rotate portrait|landscape";
                }
                // Portrait gives a 1080x1920 screen; landscape gives LandscapeLeft at 1920x1080.
                bool portrait = arg == "portrait";
                Input.deviceOrientation = portrait ? DeviceOrientation.Portrait : DeviceOrientation.LandscapeLeft;
                Screen.width = portrait ? 1080 : 1920;
                Screen.height = portrait ? 1920 : 1080;
                return string.Empty;
            case "focus":
                if (arg != "on" && arg != "off")
                {
                    return "usage: focus on|off";
                }
                Host.Focus(arg == "on");
                return string.Empty;
            case "screen":
                StringBuilder listing = new StringBuilder();
                // Walks start only at objects with no parent, and List descends from there, so
                // each Text is reached once.
                foreach (GameObject root in Host.Objects.Where(o => ReferenceEquals(o.transform.parent, null)))
                {
                    List(root.transform, listing);
                }
                // The trailing newline is trimmed; an empty listing makes Program print nothing.
                return listing.ToString().TrimEnd('\n');
            case "quit":
                // End sets the flag, so Run skips the frame after this command.
                End();
                return string.Empty;
            default:
                return "unknown command: " + command;
        }
    }

    // OBJECT or OBJECT:N, the N-th GameObject of that name on screen (active, under enabled canvases).
    static GameObject Find(string spec)
    {
        // "Boy:1" gives the name "Boy" and n 1, which selects the second match. The suffix must
        // come after a non-leading colon and parse as an int; otherwise the whole spec is the
        // name, so "a:b" stays "a:b". A negative n skips nothing.
        int colon = spec.LastIndexOf(':');
        int n = 0;
        string name = colon > 0 && int.TryParse(spec.Substring(colon + 1), out n) ? spec.Substring(0, colon) : spec;
        // Matches are counted in Host.Objects order among visible objects only, so an index can
        // shift when other objects show or hide.
        return Host.Objects.Where(o => o.name == name && o.activeInHierarchy && OnCanvas(o.transform)).Skip(n).FirstOrDefault();
    }

    static string NotFound(string spec, string what = "")
    {
        // NotFound("Boy", "with a Text") gives "no active object Boy with a Text".
        return "no active object " + spec + (what == string.Empty ? string.Empty : " " + what);
    }

    static string Click(string spec, string method)
    {
        GameObject go = Find(spec);
        if (go == null)
        {
            return NotFound(spec);
        }
        PointerEventData data = new PointerEventData(EventSystem.current);
        IPointerDownHandler[] downs = go.GetComponents<IPointerDownHandler>();
        IPointerUpHandler[] ups = go.GetComponents<IPointerUpHandler>();
        // When a method is named, only that one event runs and the Button is never checked.
        if (method != null)
        {
            // only what the scene wires to the object: its event trigger's entries and its pointer handlers
            EventTrigger trigger = go.GetComponent<EventTrigger>();
            // The first trigger entry that has any call to that method name is invoked as a whole,
            // including every call on it.
            UnityEvent wired = trigger == null ? null : trigger.triggers.FirstOrDefault(e => e.calls.Any(c => c.method == method));
            if (wired != null)
            {
                Safely(wired.Invoke);
            }
            else if (method == "OnPointerDown" && downs.Length > 0)
            {
                Safely(() => Array.ForEach(downs, h => h.OnPointerDown(data)));
            }
            else if (method == "OnPointerUp" && ups.Length > 0)
            {
                Safely(() => Array.ForEach(ups, h => h.OnPointerUp(data)));
            }
            else
            {
                return spec + " has no event " + method;
            }
            return string.Empty;
        }
        // With no method named, every down handler runs, then every up handler, and only after
        // that is the Button checked.
        Safely(() => Array.ForEach(downs, h => h.OnPointerDown(data)));
        Safely(() => Array.ForEach(ups, h => h.OnPointerUp(data)));
        Button button = go.GetComponent<Button>();
        // An inactive or disabled Button is passed over, and the click then counts only if some
        // pointer handler exists.
        if (button != null && button.isActiveAndEnabled)
        {
            // The Button's own flag and every CanvasGroup from the object up to the root must all
            // allow interaction.
            if (!button.interactable || !Interactable(go.transform))
            {
                return spec + " is not interactable";
            }
            Safely(button.onClick.Invoke);
            return string.Empty;
        }
        return downs.Length + ups.Length > 0 ? string.Empty : spec + " has nothing to click";
    }

    static void Safely(Action action)
    {
        try
        {
            // An exception from game code is logged and swallowed, so the command still returns
            // its normal result and the frame still runs.
            action();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    static bool Interactable(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            // The object itself is checked first, then each ancestor; a single non-interactable
            // group anywhere up the chain refuses the click.
            if (t.GetComponents<CanvasGroup>().Any(g => !g.interactable))
            {
                return false;
            }
        }
        return true;
    }

    // Texts a person would see: active and enabled, non-empty, under canvases that are all enabled.
    static void List(Transform t, StringBuilder listing)
    {
        // An inactive object hides its whole subtree, so its children are not visited.
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        Text text = t.GetComponent<Text>();
        if (text != null && text.enabled && text.text != string.Empty && OnCanvas(t))
        {
            // Each Text becomes one line, for example "Title: Trending Pharaoh"; a text "a\nb" is
            // listed as "a / b".
            listing.Append(t.name).Append(": ").Append(text.text.Replace("\n", " / ")).Append('\n');
        }
        foreach (Transform child in t)
        {
            List(child, listing);
        }
    }

    static bool OnCanvas(Transform t)
    {
        // found records that at least one Canvas lies on the way up; an object under no canvas is
        // not on screen.
        bool found = false;
        for (; t != null; t = t.parent)
        {
            foreach (Canvas canvas in t.GetComponents<Canvas>())
            {
                // Any disabled Canvas on the object or an ancestor rejects it at once, even when a
                // nearer canvas is enabled.
                if (!canvas.enabled)
                {
                    return false;
                }
                found = true;
            }
        }
        return found;
    }
}
