using UnityEngine.UIElements;
using UnityEngine;
using UnityEngine.UI;

public class UIState : MonoBehaviour
{
    /// <summary>
    /// Flags are single bits so they can be OR-combined; bit 1 is left unused.
    /// </summary>
    public const int COOL = (1 << 0);
    public const int NOROAD = (1 << 2);
    public const int NOSEAT = (1 << 3);

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
