using UnityEngine;

public class UnitType : MonoBehaviour {

    /// <summary>
    /// Sent with every death report so the scene can tell kinds of kill apart.
    /// </summary>
    public enum Unit_Type
    {
        Soldier,
        Build,
        SpecificBuild,
        HQ,
        Other,
        Player
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
