/*
 * Creates bare scene objects. Every builder goes through Obj or UI, and both hand the new object
 * to Place for parenting, local position and active state. Image, Text, Clickable and Trigger add
 * one component on top. Sprites and Objs make numbered series from 0, and Camera sets up a camera
 * at z -10 with the given orthographic size.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>The plainest objects the scenes are built from: no art, blank sprites and clips.</summary>
public static class Make
{
    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        var g = new GameObject(name);
        Place(g, parent, x, y, active);
        return g;
    }

    /// <summary>A UI object (its transform is a RectTransform of the given size).</summary>
    public static GameObject UI(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true, float w = 100, float h = 40)
    {
        // The RectTransform is given at creation and sized 100 by 40 unless w and h are passed.
        var g = new GameObject(name, typeof(RectTransform));
        ((RectTransform)g.transform).rect = new Rect(w, h);
        Place(g, parent, x, y, active);
        return g;
    }

    /// <summary>
    /// Parents first and then sets localPosition, so x and y are always relative to the parent, or
    /// world coordinates for a root. The active state is set last.
    /// </summary>
    static void Place(GameObject g, GameObject parent, float x, float y, bool active)
    {
        if (parent != null) g.transform.SetParent(parent.transform);
        g.transform.localPosition = new Vector3(x, y, 0);
        g.SetActive(active);
    }

    public static Image Image(string name, GameObject parent, string sprite = null, float x = 0, float y = 0, bool active = true)
    {
        Image i = UI(name, parent, x, y, active).AddComponent<Image>();
        if (sprite != null) i.sprite = new Sprite(sprite);
        return i;
    }

    public static Text Text(string name, GameObject parent, string text = "", float x = 0, float y = 0, bool active = true)
    {
        Text t = UI(name, parent, x, y, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>An object a click can hit: a collider of radius r.</summary>
    public static GameObject Clickable(string name, GameObject parent, float x, float y, float r = 0.4f, bool active = true)
    {
        GameObject g = Obj(name, parent, x, y, active);
        g.AddComponent<SphereCollider>().radius = r;
        return g;
    }

    /// <summary>An object with a trigger of radius r.</summary>
    public static GameObject Trigger(string name, GameObject parent, float x, float y, float r)
    {
        GameObject g = Obj(name, parent, x, y);
        SphereCollider c = g.AddComponent<SphereCollider>();
        c.isTrigger = true;
        c.radius = r;
        return g;
    }

    public static Sprite[] Sprites(string prefix, int n)
    {
        var s = new Sprite[n];
        // Names run from prefix0 to prefix(n-1); n of 0 gives an empty array.
        for (int i = 0; i < n; i++) s[i] = new Sprite(prefix + i);
        return s;
    }

    public static GameObject[] Objs(string prefix, GameObject parent, int n, bool active = false)
    {
        var g = new GameObject[n];
        // Each image uses its own name as its sprite name and starts hidden by default.
        for (int i = 0; i < n; i++) g[i] = Image(prefix + i, parent, prefix + i, 0, 0, active).gameObject;
        return g;
    }

    public static Camera Camera(string name, float size, string tag = "Untagged", bool active = true)
    {
        GameObject g = Obj(name, null, 0, 0, active);
        g.tag = tag;
        // Only the camera's z is moved, to -10; x and y stay at 0.
        g.transform.position = new Vector3(0, 0, -10);
        Camera c = g.AddComponent<Camera>();
        c.orthographicSize = size;
        return c;
    }
}
