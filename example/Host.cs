/*
 * Drives a scripted game session. Boot resets the engine, applies command-line options, routes
 * engine logs and scene loads to the print callback, registers the menus and starts the Start
 * scene. Run then takes one command per call, sets Input, Screen or UI state, advances frames
 * where the command needs them and prints the results. The fields carry state between calls: the
 * last loaded scene, the last reported Run number, and the touch position that drag moves from.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: registers the scenes, runs frames and turns typed commands into input, UI
/// presses and printed screens.
/// </summary>
public class Host
{
    readonly Action<string> print;
    string scene;
    int run;
    Vector2 finger;

    public Host(Action<string> print) { this.print = print; }

    public void Boot(string[] args)
    {
        Engine.Reset();
        // --seed and --prefs consume the next argument by advancing i, so "--seed 7" uses 7 and
        // the loop resumes after it.
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--iphone") Application.platform = RuntimePlatform.IPhonePlayer;
            else if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[++i]));
            else if (args[i] == "--prefs") PlayerPrefs.Use(args[++i]);
        }
        Engine.Log = print;
        Engine.SceneLoaded = name => { scene = name; print("scene " + name); };
        Menus.Register();
        // The current Run counts as already seen, so Watch later prints only changes, including
        // one made while Start loads.
        run = Scene.Run;
        Engine.Start("Start");
        Watch();
    }

    void Watch()
    {
        if (Scene.Run != run) { run = Scene.Run; print("Run " + run); }
    }

    /// <summary>Runs one command; false once the program has ended.</summary>
    public bool Run(string line)
    {
        // A null separator array splits on any whitespace and drops empty entries.
        string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return true;
        switch (w[0])
        {
            case "frames": return Frames(int.Parse(w[1]));
            // The key stays down for one frame and is released before the second; if that first
            // frame quits, false is returned with the key still held.
            case "key":
                Input.PressKey(Key(w[1]));
                if (!Frames(1)) return false;
                Input.ReleaseKey(Key(w[1]));
                return Frames(1);
            // These state-only commands run no frame; their effect shows at the next frame-running
            // command.
            case "hold": Input.PressKey(Key(w[1])); break;
            case "release": Input.ReleaseKey(Key(w[1])); break;
            case "mouse": Input.mousePosition = new Vector3(F(w[1]), F(w[2]), 0); break;
            case "click":
                if (!Point(w, out Vector3 p)) return true;
                Input.mousePosition = p;
                Input.PressButton(0);
                return Frames(1);
            case "rclick": Input.PressButton(1); return Frames(1);
            case "wheel": Input.mouseScrollDelta = new Vector2(0, F(w[1])); return Frames(1);
            case "touch":
                // Drag moves relative to this point: touch 100 200 then drag 10 -5 puts the finger
                // at (110, 195) with delta (10, -5).
                finger = new Vector2(F(w[1]), F(w[2]));
                Input.SetTouch(TouchPhase.Began, finger, new Vector2(0, 0));
                return Frames(1);
            case "drag":
                var d = new Vector2(F(w[1]), F(w[2]));
                finger = new Vector2(finger.x + d.x, finger.y + d.y);
                Input.SetTouch(TouchPhase.Moved, finger, d);
                return Frames(1);
            case "lift": Input.Lift(); return Frames(1);
            case "screen": Screen.width = (int)F(w[1]); Screen.height = (int)F(w[2]); break;
            case "press": Press(w); break;
            case "slider":
                GameObject s = Find(w[1]);
                if (s != null) s.GetComponent<Slider>().value = F(w[2]);
                break;
            case "show": Show(w.Length > 1 ? w[1] : null); break;
            case "quit": return false;
            default: print("unknown command: " + w[0]); break;
        }
        // Only commands that ran no frame reach here; the frame-running ones already checked Run
        // and quit inside Frames.
        Watch();
        return !Engine.QuitRequested;
    }

    bool Frames(int n)
    {
        // Quit is tested after each frame, so "frames 100" stops at the first quitting frame; n of
        // zero runs nothing and returns true.
        for (int i = 0; i < n; i++)
        {
            Engine.Frame();
            Watch();
            if (Engine.QuitRequested) { print("quit"); return false; }
        }
        return true;
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
    static KeyCode Key(string s) { return (KeyCode)Enum.Parse(typeof(KeyCode), s); }

    GameObject Find(string name)
    {
        GameObject g = GameObject.Find(name);
        if (g == null) print("no active object " + name);
        return g;
    }

    /// <summary>
    /// A numeric word 1 means screen coordinates from words 1 and 2. Otherwise word 1 names the
    /// target and word 2 an optional camera object, with Camera.main used when word 2 is absent or
    /// not found. The target's world position is then projected and its depth dropped.
    /// </summary>
    bool Point(string[] w, out Vector3 p)
    {
        p = new Vector3(0, 0, 0);
        if (float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x))
        {
            p = new Vector3(x, F(w[2]), 0);
            return true;
        }
        GameObject target = Find(w[1]);
        GameObject eye = w.Length > 2 ? Find(w[2]) : null;
        Camera cam = eye != null ? eye.GetComponent<Camera>() : Camera.main;
        if (target == null || cam == null) return false;
        p = cam.WorldToScreenPoint(target.transform.position);
        p.z = 0;
        return true;
    }

    /// <summary>
    /// Calls the named method on the first own MonoBehaviour that has a fitting public method: at
    /// least argc parameters, at most argc of them required, and missing trailing ones filled with
    /// their defaults. "press Shop Buy 2" gives argc = 4 - 3 = 1.
    /// </summary>
    void Press(string[] w)
    {
        GameObject g = Find(w[1]);
        if (g == null) return;
        int argc = w.Length - 3;
        foreach (Component c in Own(g))
        {
            if (!(c is MonoBehaviour b)) continue;
            MethodInfo m = Array.Find(b.GetType().GetMethods(), x => x.Name == w[2] && x.GetParameters().Length >= argc
                && Array.FindAll(x.GetParameters(), q => !q.IsOptional).Length <= argc);
            if (m == null) continue;
            ParameterInfo[] ps = m.GetParameters();
            var args = new object[ps.Length];
            for (int i = argc; i < ps.Length; i++) args[i] = ps[i].DefaultValue;
            for (int i = 0; i < argc; i++)
            {
                Type t = ps[i].ParameterType;
                // Component parameters take an object name and get its first own component of that
                // type; the others parse as float and are converted, so 2.6 becomes int 3.
                if (!typeof(Component).IsAssignableFrom(t)) args[i] = Convert.ChangeType(F(w[3 + i]), t, CultureInfo.InvariantCulture);
                else if (Find(w[3 + i]) is GameObject o) args[i] = Own(o).Find(x => t.IsInstanceOfType(x));
            }
            Engine.Invoke(b, m, args);
            return;
        }
        print("no method " + w[2] + " on " + w[1]);
    }

    void Show(string name)
    {
        var sb = new StringBuilder();
        sb.Append("scene ").Append(scene).Append("  Run ").Append(Scene.Run).Append("  time ").Append(Time.time.ToString("0.00", CultureInfo.InvariantCulture)).Append('\n');
        if (name != null)
        {
            GameObject g = Find(name);
            if (g != null) Describe(g.transform, 0, sb);
        }
        else
            foreach (GameObject g in Engine.Objects)
                if (g.transform.parent == null && g.activeSelf) Describe(g.transform, 0, sb);
        print(sb.ToString().TrimEnd('\n'));
    }

    /// <summary>
    /// Writes one line per object, indented two spaces per depth. Each component shows under its
    /// first matching case only, and only active children are followed.
    /// </summary>
    static void Describe(Transform t, int depth, StringBuilder sb)
    {
        GameObject g = t.gameObject;
        sb.Append(' ', depth * 2).Append(g.name).Append(' ').Append(t.position.ToString());
        foreach (Component c in Own(g))
        {
            if (c is Text x) sb.Append(" text \"").Append(x.text.Replace("\n", "\\n")).Append('"');
            else if (c is Image i) sb.Append(" image ").Append(i.sprite != null ? i.sprite.name : "-").Append(" a=").Append(i.color.a.ToString("0.##", CultureInfo.InvariantCulture));
            else if (c is Button b) sb.Append(b.enabled ? " button on" : " button off");
            else if (c is Slider s) sb.Append(" slider ").Append(s.value);
            else if (c is SpriteRenderer r) sb.Append(" colour ").Append(r.color.r).Append(',').Append(r.color.g).Append(',').Append(r.color.b).Append(',').Append(r.color.a.ToString("0.##", CultureInfo.InvariantCulture));
            else if (c is Camera cam) sb.Append(" size ").Append(cam.orthographicSize.ToString("0.##", CultureInfo.InvariantCulture));
            else if (c is Unit u) sb.Append(" unit ").Append(g.tag).Append(' ').Append(u.tag).Append(" HP ").Append(u.HP);
            else if (c is AudioSource a && a.enabled && a.isPlaying) sb.Append(" playing ").Append(a.clip.name).Append(" vol ").Append(a.volume.ToString("0.##", CultureInfo.InvariantCulture));
        }
        sb.Append('\n');
        foreach (Transform child in Children(t))
            if (child.gameObject.activeSelf) Describe(child, depth + 1, sb);
    }

    /// <summary>
    /// Keeps only the components on g itself, so an object's line never lists its children's parts.
    /// </summary>
    static List<Component> Own(GameObject g)
    {
        return new List<Component>(g.GetComponentsInChildren<Component>()).FindAll(c => c.gameObject == g);
    }

    static List<Transform> Children(Transform t)
    {
        var list = new List<Transform>();
        foreach (GameObject g in Engine.Objects)
            if (g.transform.parent == t) list.Add(g.transform);
        return list;
    }
}
