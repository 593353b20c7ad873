// Stand-in for the game engine (see shared/ENGINE.md): the object model. Written from the
// scripts' calls; it renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class HideInInspector : Attribute { }

    public class Object
    {
        internal string objectName;

        public string name { get { return this is Component c ? c.gameObject.objectName : objectName; } }

        internal virtual bool Dead { get { return false; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.Dead; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Copy(original, t => { t.position = position; t.rotation = rotation; });
        }

        /// <summary>A live copy of the whole hierarchy, placed before its Awake runs.</summary>
        static T Copy<T>(T original, Action<Transform> place) where T : Object
        {
            GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            Engine.BeginBuild();
            GameObject copy = src.CloneTree(null, map);
            copy.objectName = src.objectName + "(Clone)";
            // Only public, writable fields of script components are copied here; Unity also copies
            // private fields marked SerializeField.
            foreach (var pair in map)
                if (pair.Key is Component c && Engine.IsScript(c))
                    Engine.CopyFields(c, (Component)pair.Value, map);
            place(copy.transform);
            Engine.EndBuild();
            return (T)map[original];
        }

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) Engine.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject g = obj as GameObject ?? ((Component)obj).gameObject;
            // A call on a child keeps its whole root here; Unity applies DontDestroyOnLoad only to
            // root objects.
            Engine.kept.Add(g.transform.root.gameObject);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true, destroyed, prefab;
        public string tag = "Untagged";

        public GameObject(string name, params Type[] types)
        {
            objectName = name;
            Transform t = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            t.go = this;
            components.Add(t);
            foreach (Type type in types)
                if (type != typeof(RectTransform)) AddComponent(type);
            Engine.objects.Add(this);
        }

        internal override bool Dead { get { return destroyed; } }
        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return selfActive; } }
        public bool active { get { return activeInHierarchy; } }
        internal bool activeInHierarchy
        {
            get { return selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            selfActive = value;
            if (value && activeInHierarchy) Engine.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour b) Engine.NewBehaviour(b);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return null;
        }

        public T[] GetComponentsInChildren<T>() where T : class
        {
            var list = new List<T>();
            // Includes components on inactive objects; Unity's call without includeInactive skips
            // them.
            transform.Walk(g => { foreach (Component c in g.components) if (c is T t) list.Add(t); });
            return list.ToArray();
        }

        public void SendMessage(string methodName, object value = null)
        {
            // A missing method is skipped silently here; Unity's default SendMessage logs an error
            // when no component has one.
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b)
                    Engine.Call(b, methodName, value == null ? null : new[] { value });
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject g in Engine.objects)
                if (g.objectName == name && g.Live && g.activeInHierarchy) return g;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.FindAll(g => g.tag == tag && g.Live && g.activeInHierarchy).ToArray();
        }

        internal bool Live { get { return !destroyed && !prefab; } }

        internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(objectName);
            copy.tag = tag;
            copy.selfActive = selfActive;
            copy.components.Clear();
            map[this] = copy;
            foreach (Component c in components)
            {
                Component n = Engine.IsScript(c)
                    ? (Component)Activator.CreateInstance(c.GetType(), true)
                    : c.Copy();
                n.go = copy;
                copy.components.Add(n);
                map[c] = n;
                if (n is MonoBehaviour b) Engine.NewBehaviour(b);
            }
            Transform t = copy.transform, o = transform;
            t.children.Clear();
            t.parentT = null;
            if (parent != null) { t.parentT = parent; parent.children.Add(t); }
            foreach (Transform child in o.children.ToArray())
                child.gameObject.CloneTree(t, map);
            return copy;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal override bool Dead { get { return go == null || go.destroyed || !go.components.Contains(this); } }
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() where T : class { return go.GetComponentsInChildren<T>(); }
        public T GetComponentInChildren<T>() where T : class
        {
            T[] all = go.GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : null;
        }
        internal Component Copy()
        {
            var c = (Component)MemberwiseClone();
            c.CopyState();
            return c;
        }
        internal virtual void CopyState() { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            string method = routine.GetType().Name;
            if (method.StartsWith("<")) method = method.Substring(1, method.IndexOf('>') - 1);
            return Engine.StartRoutine(this, method, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            return Engine.StartRoutine(this, methodName, (IEnumerator)m.Invoke(this, null));
        }
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        Vector3 local;
        float angle;
        public Vector3 localScale = new Vector3(1, 1, 1);

        internal override void CopyState() { children = new List<Transform>(); }

        public Vector3 localPosition { get { return local; } set { local = value; } }
        float WorldAngle { get { return parentT == null ? angle : parentT.WorldAngle + angle; } }

        public Vector3 position
        {
            // localScale plays no part in world position here, while Unity scales a child's offset
            // by its parents' scale.
            get { return parentT == null ? local : parentT.position + Vector3.Rotate(local, parentT.WorldAngle); }
            set { local = parentT == null ? value : Vector3.Rotate(value - parentT.position, -parentT.WorldAngle); }
        }

        public Quaternion rotation
        {
            get { return new Quaternion(WorldAngle); }
            set { angle = value.angle - (parentT == null ? 0 : parentT.WorldAngle); }
        }

        public Vector3 up
        {
            get { return Vector3.Rotate(new Vector3(0, 1, 0), WorldAngle); }
            set
            {
                if (value.x == 0 && value.y == 0) return;
                rotation = new Quaternion((float)(Math.Atan2(-value.x, value.y) * 180 / Math.PI));
            }
        }

        public Transform parent { get { return parentT; } }

        public Transform root { get { return parentT == null ? this : parentT.root; } }

        public void SetParent(Transform p)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
            position = pos;
            rotation = rot;
        }

        internal void Walk(Action<GameObject> action)
        {
            action(gameObject);
            foreach (Transform c in children.ToArray()) c.Walk(action);
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect;
    }
}
