/*
 * Moves a projectile toward a target position fixed at launch. When its trigger overlaps the
 * intended target within DIS, it applies its hit either directly as damage or by spawning a Boom
 * explosion. SetOrigin must supply the shooter, target tag, target and attack value before a hit
 * can resolve. Reaching TargetPos without a hit destroys the projectile.
 */
using UnityEngine;

public class Ammo : MonoBehaviour {
    public Vector3 TargetPos;
    float lerpVOL;
    bool lerpCompute;
    float ComputeVol;
    Vector3 lerpPos;
    public float MoveSpeed;
    public bool move;

    GameObject OrgObj;
    string TargetTag;
    Transform Target;
    public bool isBoom;
    public GameObject fireEffect;
    [HideInInspector]
    public float DIS = 20;
    [HideInInspector]
    public float BoomDIS = 20;
    int OrgAtt;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (Scene.Run != 0)
            return;
        Move();
	}

    public void DesAmmo()
    {
        Destroy(this.gameObject);
    }

    void Move()
    {
        if (!move)
            return;

        Vector3 dir = TargetPos - this.transform.position;
        dir.z = 0;
        dir = dir.normalized;
        this.transform.up = dir;

        // As in AirPlane, the lerp fraction per frame is fixed from the first frame's deltaTime
        // and distance, and lerpVOL is clamped to exactly 1 so the arrival test fires.
        if (!lerpCompute)
        {
            ComputeVol = MoveSpeed * Time.deltaTime / Vector3.Distance(this.transform.position, TargetPos);
            lerpCompute = true;
            lerpPos = this.transform.position;
        }

        lerpVOL += ComputeVol;
        if (lerpVOL >= 1)
            lerpVOL = 1;
        this.transform.position = Vector3.Lerp(lerpPos, TargetPos, lerpVOL);

        if (lerpVOL == 1)
            Destroy(this.gameObject);
    }

    public void SetOrigin(GameObject orgObject,string tartag,Transform target,int att)
    {
        OrgObj = orgObject;
        TargetTag = tartag;
        Target = target;
        OrgAtt = att;
    }

    void OnTriggerStay(Collider other)
    {
        if (Scene.Run != 0)
            return;
        // A collider counts only if it is the Target or its root is the Target, and it carries
        // TargetTag itself or on its root. Every other overlapping object is ignored.
        if(other.transform.root.tag == TargetTag || other.transform.tag == TargetTag)
            if (other.transform.root == Target || other.transform == Target)
            {
                if (Vector3.Distance(this.transform.position, Target.position) > DIS)
                    return;

                if (isBoom)
                {
                    GameObject boomeffect = Instantiate(fireEffect, Target.position, Quaternion.identity);
                    Boom b = boomeffect.GetComponent<Boom>();
                    b.SetOrigin(TargetTag, OrgAtt,BoomDIS);
                }
                else
                {
                    Unit tg = Target.GetComponent<Unit>();
                    Unit orgU = null;
                    if (OrgObj)
                        orgU = OrgObj.GetComponent<Unit>();
                    if (tg != null)
                    {
                        // The shooter's Unit gets credit only when SetHP returns zero or less,
                        // while a building hit always credits it.
                        if (tg.SetHP(OrgAtt) <= 0)
                        {
                            if (orgU != null)
                                orgU.SetisCanAtt();
                        }
                    }
                    else
                    {
                        UnitBuild tgb = Target.GetComponent<UnitBuild>();
                        tgb.SetDestroy();
                        if (orgU != null)
                            orgU.SetisCanAtt();
                    }
                }
                // The projectile is spent on the first qualifying overlap, whichever branch ran.
                Destroy(this.gameObject);
            }
    }
}
