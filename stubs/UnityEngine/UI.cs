// Stand-in for the game engine's UI (see shared/ENGINE.md): the controls hold what they show; the
// example program prints it and plays the user's presses.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Slider : MonoBehaviour
    {
        float current;
        public SliderEvent onValueChanged = new SliderEvent();

        /// <summary>Setting a new value fires onValueChanged, as the engine's slider does.</summary>
        public float value
        {
            get { return current; }
            set { if (current == value) return; current = value; onValueChanged.Invoke(value); }
        }

        public class SliderEvent
        {
            System.Action<float> calls;
            public void AddListener(System.Action<float> call) { calls += call; }
            public void Invoke(float v) { if (calls != null) calls(v); }
        }
    }
}

namespace UnityEngine.UIElements
{
    // Stand-in: the namespace is only imported by UIState; nothing in it is used.
    internal class Unused { }
}
