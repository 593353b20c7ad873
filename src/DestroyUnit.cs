/*
 * Removes a dying object after lastTime frames that pass with Scene.Run at zero, freezing its
 * Animator meanwhile. A headquarters first calls SceneControl.Menu, and a turret leaves debris
 * parented under its root.
 */
using UnityEngine;

public class DestroyUnit : MonoBehaviour {
    public int lastTime = 5;
    public bool isHQ;
    SceneControl scenecontrol;
    public bool isTurret;
    public GameObject debris;
	// Use this for initialization
	void Start () {
        scenecontrol = GameObject.Find("Scene").GetComponent<SceneControl>();
        _anim = GetComponent<Animator>();
	}
	double anitime;
    bool isrbSet;
    Animator _anim;
	// Update is called once per frame
	void Update () {

        if (Scene.Run != 0)
        {
            if (!isrbSet)
            {
                isrbSet = true;
                _anim.enabled = false;
            }
            return;
        }
        else
        {
            if (isrbSet)
            {
                _anim.enabled = true;
                isrbSet = false;
            }
        }

        // lastTime counts frames, not seconds, so the default 5 removes the object on the fifth
        // unpaused frame.
        lastTime-- ;
        if (lastTime <= 0)
        {
            if (isHQ)
            {
                // The lookup is retried here in case Start left the reference null.
                if (scenecontrol == null)
                {
                    scenecontrol = GameObject.Find("Scene").GetComponent<SceneControl>();
                }
                scenecontrol.Menu();
            }
            if (isTurret)
            { 
                GameObject debrisi = Instantiate(debris, transform.position, transform.rotation);
                debrisi.transform.SetParent(transform.root);
            }
            Destroy(this.gameObject);
        }
	}
}
