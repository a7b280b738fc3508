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
