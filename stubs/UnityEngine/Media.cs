// Stand-in for the game engine (see shared/ENGINE.md): sound, animation and pictures as data. It
// plays and draws nothing; the example program shows the state.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) { objectName = name; }
    }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { objectName = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        float started = -1;

        public void Play() { started = Time.time; }

        /// <summary>From Play until the clip's length has passed, or for ever when it loops.</summary>
        public bool isPlaying
        {
            get { return started >= 0 && clip != null && (loop || Time.time - started < clip.length); }
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>The animation events: for a value of a parameter, the messages it sends.</summary>
        public Dictionary<int, string[]> events = new Dictionary<int, string[]>();

        public void SetInteger(string name, int value)
        {
            if (enabled && events.TryGetValue(value, out string[] messages))
                foreach (string m in messages) gameObject.SendMessage(m);
        }
    }

    public class Renderer : Component
    {
        public Bounds bounds;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = new Color(1, 1, 1, 1);
    }
}
