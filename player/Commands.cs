// The player's input commands: frames N, wait SECONDS, key CODE, mouse down|up X Y, click PATH,
// send PATH METHOD [ARG], open PANELTYPE, type PATH TEXT, show [PATH], quit.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Commands
{
    // Runs one command line; false on quit.
    public static bool Run(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
        {
            return true;
        }
        try
        {
            switch (w[0])
            {
                case "quit":
                    return false;
                case "frames":
                    Host.Frames(int.Parse(w[1]));
                    break;
                case "wait":
                    Host.Wait(float.Parse(w[1], CultureInfo.InvariantCulture));
                    break;
                case "key":
                    Host.KeyDown(Enum.Parse<KeyCode>(w[1], true));
                    Host.Frames(1);
                    break;
                case "mouse":
                    float x = float.Parse(w[2], CultureInfo.InvariantCulture), y = float.Parse(w[3], CultureInfo.InvariantCulture);
                    if (w[1] == "down") Host.MouseDown(x, y); else if (w[1] == "up") Host.MouseUp(x, y); else Host.MouseMove(x, y);
                    Host.Frames(1);
                    break;
                case "click":
                    Find(w[1]).GetComponentInParent<Button>().Press();
                    break;
                case "send":
                    Send(Find(w[1]), w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
                    break;
                case "open":
                    UIManager.Instance.GetPanel(Enum.Parse<PanelType>(w[1])).OnEnter();
                    break;
                case "type":
                    Find(w[1]).GetComponent<InputField>().text = w.Length > 2 ? string.Join(" ", w.Skip(2)) : "";
                    break;
                case "show":
                    Show(w.Length > 1 ? Find(w[1]).transform : null);
                    break;
                default:
                    Host.Print("error: unknown command " + w[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            Host.Print("error: " + e.Message);
        }
        return true;
    }

    static GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go == null)
        {
            throw new ArgumentException("no active object " + path);
        }
        return go;
    }

    // Calls METHOD on the first behaviour of the object (or below it) that has it, as an OnClick entry does.
    static void Send(GameObject go, string method, string arg)
    {
        foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true))
        {
            if (b.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).Any(m => m.Name == method))
            {
                UnityEvent e = new UnityEvent();
                e.AddPersistentListener(b, method, arg);
                e.Invoke();
                return;
            }
        }
        throw new ArgumentException(go.name + " has no method " + method);
    }

    // Prints the active texts under root (every root object when null): what the screen shows.
    static void Show(Transform root)
    {
        Transform[] roots = root != null ? new[] { root } : UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).ToArray();
        foreach (Transform r in roots)
        {
            foreach (Text t in r.GetComponentsInChildren<Text>())
            {
                if (t.isActiveAndEnabled && t.text.Length > 0)
                {
                    Host.Print(Path(t.transform, r) + ": " + t.text);
                }
            }
        }
    }

    static string Path(Transform t, Transform root)
    {
        string p = t.name;
        while (t != root && t.parent != null)
        {
            t = t.parent;
            p = t.name + "/" + p;
        }
        return p;
    }
}
