// The device: reads the player's commands (touches, keys, tilt) one a line and shows the screens on show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public class GameConsole
{
    readonly TextReader _in;
    readonly TextWriter _out;

    public GameConsole(TextReader input, TextWriter output)
    {
        _in = input;
        _out = output;
    }

    public static void Print(LogType type, string text)
    {
        if (type == LogType.Exception)
        {
            // The exception and where the game threw it; the engine's own frames add nothing.
            string[] lines = text.Split('\n');
            text = lines[0] + (lines.Length > 1 ? " " + lines[1].Trim() : "");
        }
        Console.Out.WriteLine((type == LogType.Log ? "" : type + ": ") + text);
    }

    public void Run()
    {
        string line;
        while (!Host.QuitRequested && (line = _in.ReadLine()) != null)
        {
            if (!Execute(line)) break;
        }
    }

    /// <summary>Runs one command; answers false on quit.</summary>
    public bool Execute(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        switch (words[0])
        {
            case "wait":
                Host.Run(words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 1f);
                break;
            case "tap":
                if (words.Length < 2) { _out.WriteLine("usage: tap Type.Method [arg]"); break; }
                // A name in brackets may hold spaces: the target ends at the first space after it.
                string rest = line.Trim().Substring(3).Trim();
                int space = rest.IndexOf(' ', Math.Max(rest.IndexOf(']'), 0));
                Tap(space < 0 ? rest : rest.Substring(0, space), space < 0 ? null : rest.Substring(space + 1).Trim());
                break;
            case "key":
                if (words.Length < 2) { _out.WriteLine("usage: key NAME"); break; }
                Input.PressKey(Input.KeyFromName(words[1]));
                Host.Frame();
                Host.Frame();
                break;
            case "input":
                if (words.Length < 3) { _out.WriteLine("usage: input NAME VALUE"); break; }
                if (words[1] == "Tilt") Input.acceleration = new Vector3(float.Parse(words[2], CultureInfo.InvariantCulture), 0f, 0f);
                else Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "screen":
                _out.Write(Screens());
                break;
            case "quit":
                return false;
            default:
                _out.WriteLine("unknown command: " + words[0] + " (wait S, tap Type.Method [arg], key NAME, input NAME VALUE, screen, quit)");
                break;
        }
        return true;
    }

    /// <summary>Calls a public method on the front active component of a type, as a button's onClick does.</summary>
    public void Tap(string target, string arg)
    {
        int dot = target.LastIndexOf('.');
        if (dot <= 0) { _out.WriteLine("tap: Type.Method expected"); return; }
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1), named = null;
        int bracket = typeName.IndexOf('[');
        if (bracket > 0 && typeName.EndsWith("]"))
        {
            named = typeName.Substring(bracket + 1, typeName.Length - bracket - 2);
            typeName = typeName.Substring(0, bracket);
        }
        Component front = Front(typeName, named);
        if (front == null) { _out.WriteLine("tap: no active " + typeName); return; }
        string refused = null;
        foreach (MethodInfo m in front.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
        {
            ParameterInfo[] p = m.GetParameters();
            if (m.Name != methodName || p.Length != (arg == null ? 0 : 1)) continue;
            object[] values;
            // An argument that is no value of this overload's type may be one of another's.
            try { values = arg == null ? null : new[] { Convert(arg, p[0].ParameterType, front) }; }
            catch (Exception e) { refused = refused ?? "tap: " + arg + " is no " + p[0].ParameterType.Name + " (" + e.Message + ")"; continue; }
            try { m.Invoke(front, values); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            Host.Frame();
            return;
        }
        _out.WriteLine(refused ?? "tap: " + typeName + " has no public " + methodName + (arg == null ? "()" : "(arg)"));
    }

    /// <summary>The argument a button passes: a value, or an object of the screen named by arg.</summary>
    static object Convert(string arg, Type type, Component front)
    {
        if (type == typeof(string)) return arg;
        if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
        {
            Transform screen = GuiOf(front.transform) ?? front.transform;
            foreach (Transform t in screen.GetComponentsInChildren<Transform>())
                if (t.name == arg) return type == typeof(GameObject) ? (object)t.gameObject : t.GetComponent(type) ?? throw new ArgumentException("no " + type.Name + " on " + arg);
            throw new ArgumentException("no object " + arg + " on the screen");
        }
        if (type == typeof(int)) return int.Parse(arg, CultureInfo.InvariantCulture);
        if (type == typeof(float)) return float.Parse(arg, CultureInfo.InvariantCulture);
        if (type == typeof(bool)) return bool.Parse(arg);
        if (type.IsEnum) return Enum.Parse(type, arg);
        return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    /// <summary>The active component of that type name on the front screen (lowest z), else the first found;
    /// with a name, only one on an object of that name or under it, or one whose object shows that text.</summary>
    public static Component Front(string typeName, string named = null)
    {
        Component best = null;
        float bestZ = float.MaxValue;
        foreach (Component c in UnityEngine.Object.FindObjectsOfType<Component>())
        {
            if (c.GetType().Name != typeName || named != null && !Named(c, named)) continue;
            Transform gui = GuiOf(c.transform);
            float z = gui != null ? gui.position.z : float.MaxValue - 1f;
            if (best == null || z < bestZ) { best = c; bestZ = z; }
        }
        return best;
    }

    static bool Named(Component c, string name)
    {
        for (Transform t = c.transform; t != null; t = t.parent) if (t.name == name) return true;
        foreach (UnityEngine.UI.Text text in c.GetComponentsInChildren<UnityEngine.UI.Text>()) if (text.text == name) return true;
        return false;
    }

    static Transform GuiOf(Transform t)
    {
        for (; t != null; t = t.parent) if (t.gameObject.CompareTag("Gui")) return t;
        return null;
    }

    /// <summary>The screens on show (objects tagged Gui), front first, with the non-empty texts they show.</summary>
    public static string Screens()
    {
        List<GameObject> guis = new List<GameObject>(GameObject.FindGameObjectsWithTag("Gui"));
        guis.Sort((a, b) => a.transform.position.z.CompareTo(b.transform.position.z));
        StringWriter w = new StringWriter();
        if (guis.Count == 0) w.WriteLine("(no screen)");
        foreach (GameObject g in guis)
        {
            List<string> texts = new List<string>();
            foreach (UnityEngine.UI.Text t in g.GetComponentsInChildren<UnityEngine.UI.Text>())
                if (!string.IsNullOrEmpty(t.text)) texts.Add(t.text.Replace("\n", " "));
            w.WriteLine("[" + g.name + "] " + string.Join(" | ", texts));
        }
        return w.ToString();
    }
}
