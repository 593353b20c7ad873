using UnityEngine;

/// <summary>
/// Holds the shared enums; ItemType order is used as an index into StrongHold prefab arrays.
/// </summary>
public class PropsType : MonoBehaviour {

    public enum propsType
    { 
        CreateSoliderTimeInterval,
        AddMoney,
        None
    }

    public enum ItemType
    { 
        SpeedAdd,
        AttAdd,
        HpAdd,
        FireSupport,
        Strafe,
        None
    }
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
