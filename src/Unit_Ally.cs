using UnityEngine;

public class Unit_Ally : MonoBehaviour {

    /// <summary>
    /// Tags of the player's infantry that take defence slots.
    /// </summary>
    public enum enumAlly
    {
        ally_0,
        ally_1,
        ally_2,
        ally_3
    }
}
