// Stand-in for the game engine (see shared/ENGINE.md): the frame, scenes, messages and coroutines,
// and the host's side of them (Engine), which the example program drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<string> sceneNames = new List<string>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static List<MonoBehaviour> toAwake;
        static int building;
        static string pendingScene;
        static AsyncOperation pendingOperation;
        internal static int frame;

        /// <summary>Where the engine's lines go (exceptions, missing scenes).</summary>
        public static Action<string> Log = Console.WriteLine;
        /// <summary>Called with a scene's name once it has loaded.</summary>
        public static Action<string> SceneLoaded;
        public static bool QuitRequested;

        public static void AddScene(string name, Action build)
        {
            sceneNames.Add(name);
            builders[name] = build;
        }

        /// <summary>Loads a scene at once (the program's start).</summary>
        public static void Start(string scene) { Load(scene); }

        /// <summary>Makes a template object: never updated, found, hit or collided; Instantiate copies it.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.transform.Walk(g => g.prefab = true);
            return go;
        }

        /// <summary>The living, non-template objects, in creation order.</summary>
        public static List<GameObject> Objects { get { return objects.FindAll(g => g.Live); } }

        /// <summary>Empties the engine: no objects, scenes, time or input (for a new run in one process).</summary>
        public static void Reset()
        {
            objects.Clear(); behaviours.Clear(); kept.Clear(); destroyQueue.Clear(); routines.Clear();
            sceneNames.Clear(); builders.Clear();
            pendingScene = null; pendingOperation = null; QuitRequested = false;
            frame = 0; Time.time = 0; Input.Clear(); Physics.Clear();
            Screen.width = 1280; Screen.height = 720;
            Application.platform = RuntimePlatform.LinuxPlayer;
            Random.InitState(Environment.TickCount);
            PlayerPrefs.Use(null);
        }

        public static void Frame()
        {
            frame++;
            Time.time += Time.fixedDeltaTime;
            foreach (MonoBehaviour b in Active())
                if (!b.started && b.awoken)
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            // Each started behaviour gets FixedUpdate exactly once per frame here, before physics
            // and Update; Unity runs it zero or more times per frame, depending on elapsed time.
            foreach (MonoBehaviour b in Active()) if (b.started) Call(b, "FixedUpdate", null);
            Physics.Step();
            foreach (MonoBehaviour b in Active()) if (b.started) Call(b, "Update", null);
            foreach (Coroutine c in routines.ToArray()) c.Resume();
            routines.RemoveAll(c => c.done);
            if (pendingScene != null) Load(pendingScene);
            DestroyQueued();
            Input.EndFrame();
        }

        static List<MonoBehaviour> Active()
        {
            return behaviours.FindAll(b => b.enabled && !b.Dead && b.go.Live && b.go.activeInHierarchy);
        }

        internal static bool IsScript(Component c) { return c is MonoBehaviour && c.GetType().Assembly != typeof(Engine).Assembly; }

        internal static void NewBehaviour(MonoBehaviour b)
        {
            if (!IsScript(b)) return;
            behaviours.Add(b);
            if (building > 0) toAwake.Add(b);
            else Awake(b);
        }

        static void Awake(MonoBehaviour b)
        {
            if (b.awoken || b.Dead || !b.go.Live || !b.go.activeInHierarchy) return;
            b.awoken = true;
            Call(b, "Awake", null);
        }

        internal static void AwakeTree(GameObject g)
        {
            if (building > 0) return;
            g.transform.Walk(x => { foreach (Component c in x.components.ToArray()) if (c is MonoBehaviour b && IsScript(b)) Awake(b); });
        }

        internal static void BeginBuild()
        {
            if (building++ == 0) toAwake = new List<MonoBehaviour>();
        }

        internal static void EndBuild()
        {
            if (--building > 0) return;
            foreach (MonoBehaviour b in toAwake) Awake(b);
        }

        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (!f.IsInitOnly) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) copy.Add(Remap(e, map));
                return copy;
            }
            return v;
        }

        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type x = t; x != null && m == null; x = x.BaseType)
                foreach (MethodInfo c in x.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (c.Name == name && c.GetParameters().Length <= 1) { m = c; break; }
            return methods[(t, name)] = m;
        }

        /// <summary>Calls a message by name (with or without its one argument), printing what it throws.</summary>
        internal static void Call(MonoBehaviour b, string name, object[] args)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null) return;
            int n = m.GetParameters().Length;
            Invoke(b, m, n == 0 ? null : args != null && args.Length == n ? args : new object[n]);
        }

        public static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(target.GetType().Name + "." + m.Name, e.InnerException); }
            return null;
        }

        static void Report(string where, Exception e)
        {
            Log("Exception in " + where + ": " + e.Message);
            if (Environment.GetEnvironmentVariable("ENGINE_TRACE") != null) Log(e.StackTrace);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, string method, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, method = method, routine = routine };
            routines.Add(c);
            c.Step();
            return c;
        }

        internal static void RequestLoad(string name, AsyncOperation op)
        {
            pendingScene = name;
            pendingOperation = op;
        }

        static void Load(string name)
        {
            AsyncOperation op = pendingOperation;
            pendingScene = null;
            pendingOperation = null;
            if (!builders.TryGetValue(name, out Action build))
            {
                Log("Exception in Application.LoadLevel: scene '" + name + "' is not in the build");
                return;
            }
            kept.RemoveWhere(g => g.destroyed);
            foreach (GameObject g in objects.ToArray())
                if (g.transform.parent == null && !kept.Contains(g)) Remove(g);
            BeginBuild();
            build();
            EndBuild();
            int index = sceneNames.IndexOf(name);
            foreach (MonoBehaviour b in behaviours.FindAll(x => !x.Dead && x.go.Live && x.go.activeInHierarchy))
                Call(b, "OnLevelWasLoaded", new object[] { index });
            if (op != null) op.isDone = true;
            SceneLoaded?.Invoke(name);
        }

        static void DestroyQueued()
        {
            Object[] queue = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (Object o in queue)
            {
                if (o is GameObject g) Remove(g);
                else if (o is Component c && !c.Dead) c.go.components.Remove(c);
            }
        }

        static void Remove(GameObject g)
        {
            if (g.destroyed) return;
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            g.transform.Walk(x => x.destroyed = true);
            objects.RemoveAll(x => x.destroyed);
            behaviours.RemoveAll(b => b.Dead);
            kept.Remove(g);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string method;
        internal IEnumerator routine;
        internal bool done;
        object wait;
        float until;
        int stepFrame;

        internal void Step()
        {
            stepFrame = Engine.frame;
            try
            {
                if (!routine.MoveNext()) { done = true; return; }
            }
            catch (Exception e)
            {
                done = true;
                Engine.Log("Exception in " + owner.GetType().Name + "." + method + ": " + e.Message);
                return;
            }
            wait = routine.Current;
            if (wait is WaitForSeconds w) until = Time.time + w.seconds;
        }

        internal void Resume()
        {
            if (done) return;
            // Only destruction of the owner ends a coroutine here; Unity also stops it when the
            // object is deactivated.
            if (owner.Dead) { done = true; return; }
            // A yielded Coroutine, or any value other than WaitForSeconds or AsyncOperation,
            // resumes on the next frame here; Unity waits for a yielded Coroutine to finish.
            if (wait is WaitForSeconds ? Time.time < until
                : wait is AsyncOperation op ? !op.isDone
                : stepFrame == Engine.frame) return;
            Step();
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 seconds on every call; in Unity, deltaTime inside Update is the length of
        /// the last frame.
        /// </summary>
        public static float deltaTime { get { return fixedDeltaTime; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
    }

    public static class Screen
    {
        /// <summary>
        /// These are plain fields the host may set, starting at 1280 by 720; Unity's Screen.width
        /// and height are read-only and come from the display.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public enum RuntimePlatform { LinuxPlayer, IPhonePlayer }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Only raises a flag for the host; Unity's Quit closes the player.
        /// </summary>
        public static void Quit() { Engine.QuitRequested = true; }
        public static void LoadLevel(string name) { Engine.RequestLoad(name, null); }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation();
            Engine.RequestLoad(name, op);
            return op;
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) { random = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
        /// <summary>
        /// The result never reaches max here; Unity's float Range may return max itself.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        static string file;

        /// <summary>Keeps the values in FILE (lines "key=value"), read now and written on each SetInt; null keeps them in memory.</summary>
        public static void Use(string path)
        {
            values.Clear();
            file = path;
            if (file == null || !System.IO.File.Exists(file)) return;
            foreach (string line in System.IO.File.ReadAllLines(file))
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) values[line.Substring(0, eq)] = v;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            // Writes the file on every call; Unity keeps values in memory until PlayerPrefs.Save
            // runs or the application quits.
            values[key] = value;
            if (file == null) return;
            var lines = new List<string>();
            foreach (var pair in values) lines.Add(pair.Key + "=" + pair.Value);
            System.IO.File.WriteAllLines(file, lines);
        }
    }
}
