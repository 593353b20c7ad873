using UnityEngine;

public class WarningLine : MonoBehaviour {

    public bool plan=false;
    public SceneControl SC;
    private bool Untrigger=true;    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
    void OnTriggerEnter(Collider oth)
    {
        // Fires SupportAI1 once, for the first "Player" object only.
        if (Untrigger)
        {
            if (oth.gameObject.tag == "Player")
            {
                SC.SupportAI1(plan);
                Untrigger = false;
            }
        }
    }
}
