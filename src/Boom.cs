/*
 * Applies an explosion's attack value to each trigger collider tagged TargetTag that enters within
 * DIS of its centre. Update only silences and restores the audio as Scene.Run changes. Ammo calls
 * SetOrigin right after instantiating it.
 */
using UnityEngine;

public class Boom : MonoBehaviour {
    string TargetTag;
    int OrgAtt;
    float DIS;
    AudioSource AudioSource;
    
    bool isrbSet;
	// Use this for initialization
	void Start () {
        AudioSource = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {

        if (Scene.Run != 0)
        {
            if (!isrbSet)
            {
                isrbSet = true;
                AudioSource.enabled = false;
            }
            return;
        }
        else
        {
            if (isrbSet)
            {
                AudioSource.enabled = true;
                isrbSet = false;
            }
        }

	}

    public void SetOrigin(string tartag,int att,float dis)
    {
        TargetTag = tartag;
        OrgAtt = att;
        DIS = dis;
    }
    void OnTriggerEnter(Collider other)
    {
        // Only trigger colliders whose own tag matches count. This handler does not stop for
        // Scene.Run, so it uses the pause-time methods whenever Scene.Run is nonzero.
        if(other.transform.tag == TargetTag && other.isTrigger)
        {
            float dist = Vector3.Distance(other.transform.position, this.transform.position);
            if (dist > DIS)
                return;
            Unit tg = other.transform.GetComponent<Unit>();
            if (tg != null)
            {
                if (Scene.Run == 0)
                    tg.SetHP(OrgAtt);
                else
                    tg.SetHPInPause(OrgAtt);
            }
            else
            {
                UnitBuild tbg = other.transform.GetComponent<UnitBuild>();
                if (Scene.Run == 0)
                    tbg.SetDestroy();
                else
                    tbg.SetDestroyInPause();
            }
        }
    }
}
