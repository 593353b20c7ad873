/*
 * Drives a tank's firing. CreateAmmo spawns a projectile at _AmmoPos aimed at the Unit's current
 * target and hands it the shooter, target tag, target and attack, while StopAtt sets the
 * Animator's Action parameter to 1. The Animator is frozen while Scene.Run is nonzero.
 */
using UnityEngine;

public class TankAni : MonoBehaviour {
    public Animator animator;
    public GameObject _AmmoEffect;
    public Transform _AmmoPos;

    public Unit unit;
    Transform Target;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
    bool isrbSet;
	void Update () {
		
        if (Scene.Run != 0)
        {
            if (!isrbSet)
            {
                isrbSet = true;
                animator.enabled = false;
            }
            return;
        }
        else
        {
            if (isrbSet)
            {
                animator.enabled = true;
                isrbSet = false;
            }
        }
	}

    void StopAtt()
    {
        if (Scene.Run != 0)
            return;
        animator.SetInteger("Action", 1);
    }

    void CreateAmmo()
    {
        if (_AmmoEffect == null)
            return;
        Target = unit.GetTarget();
        GameObject soldierBullet = Instantiate(_AmmoEffect,_AmmoPos.position,Quaternion.identity);
        if(Target == null)
        {
            Destroy(soldierBullet);
            return;
        }
        Vector3 dir = Target.position - _AmmoPos.position;
        dir.z = 0;
        dir = dir.normalized;
        soldierBullet.transform.up = dir;
        Ammo att = soldierBullet.GetComponent<Ammo>();
        if (Target == null)
            att.DesAmmo();
        else
        {
            // Target.position is copied at firing, so the projectile flies to where the target
            // was. Passing the parent object as origin sends kill credit to its Unit.
            att.TargetPos = Target.position;
            att.move = true;
            att.SetOrigin(transform.parent.gameObject, unit.TargetTag, Target, unit.Att);
        }
    }
}
