using System;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>A fresh device for each test: an empty data folder, and the app started anew.</summary>
public static class World
{
    public static string NewDevice()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_DATA", dir);
        Environment.SetEnvironmentVariable("GAME_SERVER", null);
        Restart();
        return dir;
    }

    /// <summary>Notes the static state as the process starts, before any test runs.</summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void AtProcessStart() { ResetStatics(); }

    /// <summary>What a new process would hold: the engine cleared and the static state of the game and its SDKs back to its start.</summary>
    public static void Restart()
    {
        Host.Reset();
        ResetStatics();
    }

    /// <summary>The lines the game logs while run runs.</summary>
    public static System.Collections.Generic.List<string> Logged(Action run)
    {
        System.Collections.Generic.List<string> logged = new System.Collections.Generic.List<string>();
        Action<LogType, string> log = (type, text) => logged.Add(text);
        Host.LogReceived += log;
        try { run(); }
        finally { Host.LogReceived -= log; }
        return logged;
    }

    /// <summary>Runs run on a phone set to that culture (its decimal separator, say), then sets the culture back.</summary>
    public static void InCulture(string name, Action run)
    {
        System.Globalization.CultureInfo here = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo(name);
        try { run(); }
        finally { System.Globalization.CultureInfo.CurrentCulture = here; }
    }

    /// <summary>Whether that screen is on show.</summary>
    public static bool OnShow(string gui)
    {
        foreach (GameObject g in GameObject.FindGameObjectsWithTag("Gui")) if (g.name == gui) return true;
        return false;
    }

    /// <summary>
    /// The player's thumb in a race: the horizontal axis toward the nearest line the traffic ahead
    /// leaves free, or with crash, toward the nearest car ahead.
    /// </summary>
    public static void Steer(bool crash = false)
    {
        Vector3 bike = Game.Instance.getPlayerBikeController().transform.position;
        System.Collections.Generic.List<Bounds> ahead = new System.Collections.Generic.List<Bounds>();
        foreach (IACarCollider car in UnityEngine.Object.FindObjectsOfType<IACarCollider>())
        {
            Bounds b = car.GetComponent<Collider>().bounds;
            if (b.size != Vector3.zero && b.max.z > bike.z - 1f && b.min.z < bike.z + 70f) ahead.Add(b);
        }
        float target = bike.x;
        if (crash)
        {
            float nearest = float.MaxValue;
            foreach (Bounds b in ahead)
                if (b.min.z > bike.z + 5f && b.min.z < nearest) { nearest = b.min.z; target = b.center.x; }
        }
        else
        {
            float best = float.MaxValue;
            for (float x = -4.5f; x <= 4.51f; x += 0.25f)
            {
                bool free = true;
                foreach (Bounds b in ahead)
                    if (x + 0.7f > b.min.x && x - 0.7f < b.max.x) free = false;
                if (free && Mathf.Abs(x - bike.x) < best) { best = Mathf.Abs(x - bike.x); target = x; }
            }
        }
        Input.SetAxis("Horizontal", target > bike.x + 0.15f ? 1f : target < bike.x - 0.15f ? -1f : 0f);
    }

    /// <summary>Boots the game on the current device, as opening the app does.</summary>
    public static void Boot()
    {
        Restart();
        Composition.Register();
        Host.Boot(Composition.FirstScene);
    }

    sealed class Saved
    {
        public FieldInfo Field;
        public object Value;
        public object[] Items;
        public System.Collections.DictionaryEntry[] Entries;
    }

    static System.Collections.Generic.List<Saved> s_initial;

    /// <summary>Puts every static field back to the value it had when the process started.</summary>
    static void ResetStatics()
    {
        if (s_initial == null)
        {
            s_initial = new System.Collections.Generic.List<Saved>();
            foreach (Assembly assembly in new[] { typeof(Main).Assembly, typeof(Host).Assembly })
                foreach (Type t in assembly.GetTypes())
                {
                    if (t.IsGenericTypeDefinition || (t.Namespace ?? "").StartsWith("UnityEngine")) continue;
                    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType) && f.IsInitOnly) continue;
                        Saved saved = new Saved { Field = f, Value = f.GetValue(null) };
                        if (saved.Value is System.Collections.IDictionary d)
                        {
                            saved.Entries = new System.Collections.DictionaryEntry[d.Count];
                            d.CopyTo(saved.Entries, 0);
                        }
                        else if (saved.Value is System.Collections.IList l && !(saved.Value is Array))
                        {
                            saved.Items = new object[l.Count];
                            l.CopyTo(saved.Items, 0);
                        }
                        s_initial.Add(saved);
                    }
                }
            return;
        }
        foreach (Saved saved in s_initial)
        {
            if (!saved.Field.IsInitOnly) saved.Field.SetValue(null, saved.Value);
            if (saved.Entries != null)
            {
                System.Collections.IDictionary d = (System.Collections.IDictionary)saved.Value;
                d.Clear();
                foreach (System.Collections.DictionaryEntry e in saved.Entries) d[e.Key] = e.Value;
            }
            else if (saved.Items != null)
            {
                System.Collections.IList l = (System.Collections.IList)saved.Value;
                l.Clear();
                foreach (object o in saved.Items) l.Add(o);
            }
        }
    }
}
