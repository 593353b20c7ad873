// Stand-in for the game engine (see shared/ENGINE.md): trigger overlaps between circles, rays from
// an orthographic camera along +z, and the camera itself.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only SphereCollider has a size in this stub; any other collider counts as a point, while
    /// Unity uses each collider's own shape.
    /// </summary>
    public class Collider : Component
    {
        public bool isTrigger;
        internal virtual float Radius { get { return 0; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Radius { get { return radius; } }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        static List<(Collider, Collider)> overlaps = new List<(Collider, Collider)>();

        internal static void Clear() { overlaps.Clear(); }

        static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (GameObject g in Engine.objects)
                if (g.Live && g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (c is Collider col) list.Add(col);
            return list;
        }

        static bool Alive(Collider c) { return !c.Dead && c.go.Live && c.go.activeInHierarchy; }

        internal static void Step()
        {
            List<Collider> all = Colliders();
            var now = new List<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Trigger messages here need only one trigger collider and no Rigidbody; Unity
                    // also requires a Rigidbody on one of the two colliders.
                    if (a.go != b.go && (a.isTrigger || b.isTrigger)
                        && Vector3.Distance(a.transform.position, b.transform.position) <= a.Radius + b.Radius)
                        now.Add((a, b));
                }
            var before = new HashSet<(Collider, Collider)>(overlaps);
            var current = new HashSet<(Collider, Collider)>(now);
            foreach (var p in overlaps)
                if (!current.Contains(p) && Alive(p.Item1) && Alive(p.Item2)) Send(p, "OnTriggerExit");
            overlaps = now;
            foreach (var p in now)
            {
                if (!Alive(p.Item1) || !Alive(p.Item2)) continue;
                if (!before.Contains(p)) Send(p, "OnTriggerEnter");
                if (Alive(p.Item1) && Alive(p.Item2)) Send(p, "OnTriggerStay");
            }
        }

        static void Send((Collider a, Collider b) p, string message)
        {
            p.a.gameObject.SendMessage(message, p.b);
            p.b.gameObject.SendMessage(message, p.a);
        }

        static List<Collider> Hits(Ray ray)
        {
            var hits = Colliders().FindAll(c =>
            {
                // This stub ignores ray.direction and tests only the x–y distance, so colliders
                // behind the origin also count; Unity casts only forward along the direction.
                Vector3 d = c.transform.position - ray.origin;
                return d.x * d.x + d.y * d.y <= c.Radius * c.Radius;
            });
            // Stable: the nearest along +z first, then in creation order.
            var sorted = new List<Collider>(hits);
            sorted.Sort((x, y) =>
            {
                int z = x.transform.position.z.CompareTo(y.transform.position.z);
                return z != 0 ? z : hits.IndexOf(x).CompareTo(hits.IndexOf(y));
            });
            return sorted;
        }

        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            List<Collider> hits = Hits(ray);
            hit = new RaycastHit { collider = hits.Count > 0 ? hits[0] : null };
            return hits.Count > 0;
        }

        public static RaycastHit[] RaycastAll(Ray ray)
        {
            return Hits(ray).ConvertAll(c => new RaycastHit { collider = c }).ToArray();
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera main
        {
            get
            {
                foreach (GameObject g in Engine.objects)
                    if (g.Live && g.activeInHierarchy && g.tag == "MainCamera")
                    {
                        Camera c = g.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }

        float Unit { get { return 2 * orthographicSize / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * Unit, c.y + (p.y - Screen.height / 2f) * Unit, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / Unit + Screen.width / 2f, (w.y - c.y) / Unit + Screen.height / 2f, w.z - c.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 p)
        {
            return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 o = ScreenToWorldPoint(p);
            o.z = transform.position.z;
            return new Ray(o, new Vector3(0, 0, 1));
        }
    }
}
