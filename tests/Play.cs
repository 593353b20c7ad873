using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the example program in this process as a new start would: the game's statics are set back
/// to their first values, the engine is emptied, then the commands are played.
/// </summary>
public class Play
{
    public readonly List<string> Lines = new List<string>();
    readonly Host host;

    static List<(FieldInfo, object)> first;

    /// <summary>A value as a field starts with it: collections are new copies.</summary>
    static object Fresh(object v)
    {
        if (v is Array a) return a.Clone();
        if (v is IList l && v.GetType().IsGenericType)
        {
            var copy = (IList)Activator.CreateInstance(v.GetType());
            foreach (object e in l) copy.Add(e);
            return copy;
        }
        return v;
    }

    public Play(string commands = "", params string[] options)
    {
        if (first == null)
        {
            first = new List<(FieldInfo, object)>();
            foreach (Type t in typeof(Scene).Assembly.GetTypes())
                if (!t.ContainsGenericParameters)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (!f.IsLiteral && !f.IsInitOnly) first.Add((f, Fresh(f.GetValue(null))));
        }
        foreach (var (f, v) in first) f.SetValue(null, Fresh(v));
        host = new Host(Lines.Add);
        host.Boot(options);
        Do(commands);
    }

    /// <summary>Plays the commands, one a line; returns what they printed.</summary>
    public string Do(string commands)
    {
        int from = Lines.Count;
        foreach (string line in commands.Split('\n')) host.Run(line);
        return string.Join("\n", Lines.GetRange(from, Lines.Count - from));
    }

    static readonly List<string> files = new List<string>();

    /// <summary>A settings file holding these lines, removed when the tests end.</summary>
    public static string Prefs(string text)
    {
        if (files.Count == 0) AppDomain.CurrentDomain.ProcessExit += (s, e) => files.ForEach(System.IO.File.Delete);
        string file = System.IO.Path.GetTempFileName();
        System.IO.File.WriteAllText(file, text);
        files.Add(file);
        return file;
    }

    public static GameObject Find(string name) { return GameObject.Find(name); }
    public static T Get<T>(string name) where T : class { return GameObject.Find(name).GetComponent<T>(); }
    public static bool Shown(string name) { return GameObject.Find(name) != null; }
    public string Output { get { return string.Join("\n", Lines); } }
}
