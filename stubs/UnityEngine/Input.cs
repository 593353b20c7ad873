// Stand-in for the game engine (see shared/ENGINE.md): keys, mouse and touches, all set by the
// host (the example program) and read by the scripts.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape, P, M, W, A, S, D, UpArrow, DownArrow, LeftArrow, RightArrow,
        Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        F1, F2, F3, F4, F5, F6, F7, F8
    }

    /// <summary>
    /// There is no Ended or Canceled phase, unlike Unity: Lift just removes the touch.
    /// </summary>
    public enum TouchPhase { Began, Moved, Stationary }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 deltaPosition;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly bool[] buttons = new bool[3];
        static Touch[] current = new Touch[0];

        public static Vector3 mousePosition;
        public static Vector2 mouseScrollDelta;

        public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
        public static bool GetKey(KeyCode k) { return held.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
        public static bool anyKey { get { return held.Count > 0; } }
        public static bool GetMouseButtonDown(int button) { return buttons[button]; }
        /// <summary>
        /// Every axis but "Mouse ScrollWheel" reads 0, whereas Unity returns the input manager's
        /// axes such as "Horizontal".
        /// </summary>
        public static float GetAxis(string axis) { return axis == "Mouse ScrollWheel" ? mouseScrollDelta.y : 0; }
        public static int touchCount { get { return current.Length; } }
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }
        public static Touch GetTouch(int i) { return current[i]; }

        // The host's side: what goes down or up is seen for one frame.
        public static void PressKey(KeyCode k) { down.Add(k); held.Add(k); }
        public static void ReleaseKey(KeyCode k) { held.Remove(k); up.Add(k); }
        public static void PressButton(int button) { buttons[button] = true; }
        public static void SetTouch(TouchPhase phase, Vector2 position, Vector2 delta)
        {
            current = new[] { new Touch { phase = phase, deltaPosition = delta } };
            mousePosition = new Vector3(position.x, position.y, 0);
        }
        public static void Lift() { current = new Touch[0]; }

        internal static void EndFrame()
        {
            down.Clear(); up.Clear();
            buttons[0] = buttons[1] = buttons[2] = false;
            mouseScrollDelta = new Vector2(0, 0);
            for (int i = 0; i < current.Length; i++) current[i].phase = TouchPhase.Stationary;
        }

        internal static void Clear()
        {
            EndFrame(); held.Clear(); Lift();
            mousePosition = new Vector3(640, 360, 0);
        }
    }
}
