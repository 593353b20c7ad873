using UnityEngine;

/// <summary>
/// Base for map places. Arrow links the place to its road arrow.
/// </summary>
public class Place : MonoBehaviour {
	public RoadArrow Arrow;
	public int Index;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
