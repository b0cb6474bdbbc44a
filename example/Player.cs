// Unity's part at run time: loads the title scene and plays the player's commands, one frame after each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player
{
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
            f.SetValue(null, null);
        }
        Facebook.Unity.FB.Reset();
        Host.Reset();
        Application.persistentDataPath = persistentDataPath;
        Scenes.Register();
        Host.LoadScene(0);
        Host.Frame();
    }

    // OnApplicationQuit, once.
    public static void End()
    {
        if (!quit)
        {
            quit = true;
            Host.Quit();
        }
    }

    public static string Run(string line)
    {
        string[] words = line.Trim().Split(' ', 3);
        if (words[0] == string.Empty || words[0].StartsWith("#") || Ended)
        {
            return string.Empty;
        }
        string output = Command(words[0], words.Length > 1 ? words[1] : null, words.Length > 2 ? words[2] : null);
        if (!Ended)
        {
            Host.Frame();
        }
        return output;
    }

    static string Command(string command, string arg, string rest)
    {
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
                string[] call = rest == null ? new string[0] : rest.Split(' ', 2);
                return Click(arg, call.Length > 0 ? call[0] : null, call.Length > 1 ? call[1] : null);
            case "type":
                GameObject field = Find(arg);
                if (field == null || field.GetComponent<Text>() == null)
                {
                    return NotFound(arg, "with a Text");
                }
                field.GetComponent<Text>().text = rest ?? string.Empty;
                return string.Empty;
            case "key":
                KeyCode key;
                if (!Enum.TryParse(arg, true, out key))
                {
                    return "unknown key: " + arg;
                }
                Host.PressKey(key);
                return string.Empty;
            case "wait":
                float seconds;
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
                foreach (GameObject root in Host.Objects.Where(o => ReferenceEquals(o.transform.parent, null)))
                {
                    List(root.transform, listing);
                }
                return listing.ToString().TrimEnd('\n');
            case "quit":
                End();
                return string.Empty;
            default:
                return "unknown command: " + command;
        }
    }

    // OBJECT or OBJECT:N, the N-th active GameObject of that name.
    static GameObject Find(string spec)
    {
        int colon = spec.LastIndexOf(':');
        int n;
        if (colon > 0 && int.TryParse(spec.Substring(colon + 1), out n))
        {
            return Host.Find(spec.Substring(0, colon), n);
        }
        return Host.Find(spec);
    }

    static string NotFound(string spec, string what = "")
    {
        return "no active object " + spec + (what == string.Empty ? string.Empty : " " + what);
    }

    static string Click(string spec, string method, string arg)
    {
        GameObject go = Find(spec);
        if (go == null)
        {
            return NotFound(spec);
        }
        if (method != null)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (t.GetComponents<MonoBehaviour>().Any(b => Has(b.GetType(), method)))
                {
                    t.gameObject.SendMessage(method, arg);
                    return string.Empty;
                }
            }
            return "no component of " + spec + " or its parents has " + method;
        }
        PointerEventData data = new PointerEventData(EventSystem.current);
        IPointerDownHandler[] downs = go.GetComponents<IPointerDownHandler>();
        IPointerUpHandler[] ups = go.GetComponents<IPointerUpHandler>();
        Safely(() => Array.ForEach(downs, h => h.OnPointerDown(data)));
        Safely(() => Array.ForEach(ups, h => h.OnPointerUp(data)));
        Button button = go.GetComponent<Button>();
        if (button != null && button.isActiveAndEnabled)
        {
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
            action();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    static bool Has(Type type, string method)
    {
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            if (t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Any(m => m.Name == method))
            {
                return true;
            }
        }
        return false;
    }

    static bool Interactable(Transform t)
    {
        for (; t != null; t = t.parent)
        {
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
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        Text text = t.GetComponent<Text>();
        if (text != null && text.enabled && text.text != string.Empty && OnCanvas(t))
        {
            listing.Append(t.name).Append(": ").Append(text.text.Replace("\n", " / ")).Append('\n');
        }
        foreach (Transform child in t)
        {
            List(child, listing);
        }
    }

    static bool OnCanvas(Transform t)
    {
        bool found = false;
        for (; t != null; t = t.parent)
        {
            foreach (Canvas canvas in t.GetComponents<Canvas>())
            {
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
