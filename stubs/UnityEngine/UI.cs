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
        public float value;
    }
}

namespace UnityEngine.UIElements
{
    // Stand-in: the namespace is only imported by UIState; nothing in it is used.
    internal class Unused { }
}
