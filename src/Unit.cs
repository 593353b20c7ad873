/*
 * Runs one combat unit on a 2D plane. Trigger contacts within Range that carry TargetTag become
 * the Target. Each FixedUpdate turns RotatePart toward the Target and fires on an AttTime cooldown
 * once aligned; with no Target it walks the movepath waypoints. Damage arrives through SetHP
 * (armour reduced) or DebuffHP (not reduced), and the first drop to zero reports the death to
 * SceneControl, a SuperTankHero or a StrongHold, frees any defence slot and destroys the object.
 * During a pause, physics, animation and sound are frozen, and damage given to SetHPInPause waits
 * until play resumes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Unit : MonoBehaviour {
    public int HP = 300;
    public int Armored = 20;
    public float Range = 150;
    public float AttTime = 5;
    public int Att = 100;
    public int Money = 0;
    public int Camp = 1;

    public GameObject destroyPre;

    /// <summary>
    /// Current target; while it is set, Move does nothing. It is cleared on trigger exit or by
    /// SetisCanAtt, and it reads as null once the target is destroyed.
    /// </summary>
    private Transform Target;
    public string TargetTag;
    /// <summary>
    /// True once the fire point lines up with the target; Attack only fires while it holds.
    /// </summary>
    private bool isCanAtt = false;
    private float NextAtt = 0;
    public Transform RotatePart;
    public Transform FirePoint;
    /// <summary>
    /// Waypoints with z forced to 0; Move always heads for the first, which is dropped only through
    /// SetRemoveMovePath.
    /// </summary>
    List<Vector3> movepath = new List<Vector3>();
    public float MoveSpeed = 10f;
    public bool isCanMoveUnit = false;
    public AudioSource Sound;

    public Animator animator;
    public bool isHQ = false;
    public int tag;

    SceneControl scenecontrol;

    public bool isSuperTankTurret = false;
    public bool isSPTank = false;
    public Transform SuperTank;
    SuperTankHero SuperTankScript;
    public bool isPointForStrongHold = false;
    bool isInStrongHold = false;
    StrongHold SH;

    public void SetPointStrongHold(StrongHold _sh) { SH = _sh; }

    public void SetInStrongHold(bool insh,StrongHold _sh)
    {
        isInStrongHold = insh;
        SH = _sh;
    }

    /// <summary>
    /// The short wait defers destruction past the current call; a turret's debris is parented to
    /// its SuperTank.
    /// </summary>
    IEnumerator DestroyThis()
    {
        yield return new WaitForSeconds(0.005f);
        GameObject destroyP = Instantiate(destroyPre, transform.position, transform.rotation);
        if (isSuperTankTurret && SuperTank != null) { destroyP.transform.SetParent(SuperTank); }
        Destroy(gameObject);
    }

    public UnitType.Unit_Type uType = UnitType.Unit_Type.Other;

    Rigidbody rb_My;
    bool isInDefPoinstion = false;
    bool isDead = false;

    //
    //外部调用hp
    //

    public int SetHP(int att, bool hlzy = false, bool player = false)
    {
        // Armour is subtracted flat: att 100 against Armored 20 removes 80 HP. An att below
        // Armored changes nothing, and an att equal to it still counts as a hit for the HQ alarm.
        if (att < Armored) { return HP; }
        HP -= att - Armored;

        if (isHQ && transform.tag == "Player")
        {
            scenecontrol.BAtt.My_BeAttacked();
        }

        // isDead makes sure a death is reported once, even if more hits arrive before the deferred
        // destroy.
        if (HP <= 0 && !isDead)
        {
            isDead = true;

            if (!isSuperTankTurret && !isPointForStrongHold)
            {
                if (scenecontrol == null)
                {
                    scenecontrol = GameObject.Find("Scene").GetComponent<SceneControl>();
                }

                scenecontrol.Death(Camp, Money, hlzy, player, uType);
                if (isInStrongHold && SH != null)
                {
                    SH.UnitDeath(Camp, transform);
                }
                // EndTrans_line_pos is vacated if set; otherwise defTrans_line_pos is vacated and,
                // outside Infinity scenes, removed from DefineTrans.
                if (def_line != null)
                {
                    if (EndTrans_line_pos != null)
                    {
                        def_line.Vacancy(EndTrans_line_pos);
                    }
                    else if (defTrans_line_pos != null)
                    {
                        def_line.Vacancy(defTrans_line_pos);

                        if (scenecontrol.SceneType != SceneControl.SCENETYPE.Infinity)
                        {
                            def_line.DefineTrans.Remove(defTrans_line_pos);
                        }
                    }
                }
            }
            else if (isSuperTankTurret)
            {
                if (SuperTankScript == null && SuperTank != null)
                {
                    SuperTankScript = SuperTank.GetComponent<SuperTankHero>();
                }
                SuperTankScript.TankTurretDeath(hlzy, player);
            }
            else if (isPointForStrongHold && SH != null)
            {
                SH.ResetStongHold();
            }

            StartCoroutine(DestroyThis());
        }
        return HP;
    }

    //
    //获得unit当前HP
    //
    public int GetHP()
    {
        return HP;
    }

    // Use this for initialization
    void Start()
    {
        scenecontrol = GameObject.Find("Scene").GetComponent<SceneControl>();
        rb_My = gameObject.GetComponent<Rigidbody>();
        ASplay = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Damage queued during a pause; a later SetHPInPause before resuming overwrites it, so only
    /// the last queued hit is applied.
    /// </summary>
    bool sethpinpause = false;
    int _att = 0;
    bool _hlzy = false;
    bool _player = false;

    AudioSource ASplay;

    public void SetHPInPause(int att, bool hlzy = false, bool player = false)
    {
        sethpinpause = true;
        _att = att;
        _hlzy = hlzy;
        _player = player;
    }

    bool isrbSet = false;

    void FixedUpdate()
    {
        if (rb_My == null) { rb_My = gameObject.GetComponent<Rigidbody>(); }
        if (isHQ || isPointForStrongHold)
        {
            // Damage stored during a pause still lands once the pause ends.
            if (sethpinpause && Scene.Run != PauseType.BePause) { sethpinpause = false; SetHP(_att, _hlzy, _player); }
            return;
        }
        // isrbSet makes the freeze run once per pause; only movable units get a kinematic body.
        if (Scene.Run == PauseType.BePause)
        {
            if (!isrbSet)
            {
                if (isCanMoveUnit) { rb_My.isKinematic = true; }
                isrbSet = true;
                animator.enabled = false;
                ASplay.enabled = false;
            }
            return;
        }
        if (isrbSet)
        {
            // A unit holding a defence position stays kinematic after the pause.
            if (!isInDefPoinstion && isCanMoveUnit) { rb_My.isKinematic = false; }
            animator.enabled = true;
            ASplay.enabled = true;
            if (sethpinpause)
            {
                SetHP(_att, _hlzy, _player);
                _att = 0;
                _hlzy = false;
                _player = false;
            }
            isrbSet = false;
        }
        // Rotation runs before Attack, so alignment found this frame allows firing at once.
        RotateToTarget();
        Attack();
        Move();
        // Dropping isCanAtt with the target means the next target must be lined up again.
        if (Target == null)
        {
            isCanAtt = false;
        }
    }

    /// <summary>
    /// Acquires a target only when none is held, checking the collider's root first so a child
    /// collider targets its whole object. Targets beyond Range or with HP at or below 0 are
    /// skipped, while objects with no Unit are accepted.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (isSPTank) { return; }
        if (isHQ || isPointForStrongHold) { return; }
        //
        //如果已有目标
        //
        if (Target != null)
        { return; }
        //
        //如果碰触的目标是带攻击目标tag的unit
        //

        if (other.transform.root.tag == TargetTag)
        {
            float d = Vector3.Distance(transform.position, other.transform.root.position);
            if (d > Range) { return; }

            Unit _E = other.transform.root.GetComponent<Unit>();
            if (_E != null && _E.GetHP() <= 0) { return; }

            Target = other.transform.root;

            animator.SetInteger("Action", 1);
        }
        else if (other.transform.tag == TargetTag)
        {
            float d = Vector3.Distance(transform.position, other.transform.position);
            if (d > Range) { return; }

            Unit _E = other.transform.GetComponent<Unit>();
            if (_E != null && _E.GetHP() <= 0) { return; }

            Target = other.transform;

            animator.SetInteger("Action", 1);
        }
    }

    //
    //目标脱离检测范围目标置为null
    //

    private void OnTriggerExit(Collider other)
    {
        // Covers both ways a target is taken, by its root or by the collider's own transform.
        if (other.transform.root == Target || other.transform == Target)
        {
            Target = null;
            isCanAtt = false;
            animator.SetInteger("Action", 1);
        }
    }

    //
    //朝向敌人
    //

    void RotateToTarget()
    {
        if (isSPTank) { return; }
        if (Target == null)
        { return; }

        Vector3 dir = Target.position - RotatePart.position;

        // Aim is in the XY plane only. Setting up to the reverse direction points the part's down
        // axis at the target, the same convention Move uses.
        dir.z = 0;
        dir = dir.normalized;

        RotatePart.up = -dir;

        if (isCanAtt)
        { return; }

        Vector3 firepoint = FirePoint.position - RotatePart.position;
        firepoint.z = 0;
        firepoint = firepoint.normalized;

        // Once within 5 degrees, isCanAtt stays set, so later frames only track the target without
        // rechecking alignment.
        if (Vector3.Angle(firepoint, dir) <= 5)
        {
            isCanAtt = true;
        }
    }

    //
    //攻击
    //

    void Attack()
    {
        if (isSPTank) { return; }
        if (Target == null || !isCanAtt)
        { return; }

        if (Time.time >= NextAtt)
        {
            // With AttTime 5, a shot at time 10 allows the next one at 15.
            NextAtt = Time.time + AttTime;
            Sound.Play();
            animator.SetInteger("Action", 3);
        }
    }

    //
    //发射弹头
    //

    public GameObject _AmmoEffect;
    public Transform _AmmoPos;

    /// <summary>
    /// Spawns the projectile at _AmmoPos, which falls back to FirePoint and keeps it. Without a
    /// target the projectile is removed; otherwise it is pointed along the target direction and
    /// given Att, TargetTag and the target.
    /// </summary>
    void CreateAmmo()
    {
        if (_AmmoEffect == null)
        { return; }
        if (_AmmoPos == null)
        { _AmmoPos = FirePoint; }

        GameObject ae = Instantiate(_AmmoEffect, _AmmoPos.position, Quaternion.identity);

        if (Target == null)
        {
            Destroy(ae);
            return;
        }

        Vector3 dir = Target.position - _AmmoPos.position;
        dir.z = 0;
        dir = dir.normalized;

        ae.transform.up = dir;

        Ammo D_Ammo = ae.GetComponent<Ammo>();

        if (Target == null)
        {
            D_Ammo.DesAmmo();
        }
        else
        {
            D_Ammo.TargetPos = Target.position;
            D_Ammo.move = true;
            D_Ammo.SetOrigin(gameObject, TargetTag, Target, Att);
        }
    }

    public Transform GetTarget() { return Target; }

    public void SetisCanAtt()
    {
        // Clearing both forces a fresh target and realignment on later trigger contacts.
        isCanAtt = false;
        Target = null;
    }
    void StopAtt()
    {
        // Outside a pause, resets Action to 1 and drops isCanAtt if the target is gone.
        if (Scene.Run == PauseType.BePause)
        {
            return;
        }
        animator.SetInteger("Action", 1);
        if (Target == null)
        {
            isCanAtt = false;
            return;
        }
    }
    //
    //设置移动路径
    //

    public void SetPath(List<Transform> path)
    {
        // Appends to any waypoints already held.
        for (int i = 0; i < path.Count; i++)
        {
            Vector3 P = path[i].position;
            P.z = 0;
            movepath.Add(P);
        }
    }

    public void AddPath(List<Transform> path)
    {
        // The last held waypoint is replaced by the new path, so movepath must not be empty.
        movepath.RemoveAt(movepath.Count - 1);
        for (int i = 0; i < path.Count; i++)
        {
            Vector3 P = path[i].position;
            P.z = 0;
            movepath.Add(P);
        }
    }

    //
    //移动
    //

    void Move()
    {
        if (!isCanMoveUnit)
        {
            return;
        }

        if (Target || movepath.Count < 1)
        {
            return;
        }

        Vector3 direction = movepath[0] - transform.position;
        direction.z = 0;
        direction = direction.normalized;

        transform.up = -direction;

        transform.position += direction * MoveSpeed * Time.deltaTime;

        animator.SetInteger("Action", 2);
    }

    public void SetRemoveMovePath(Vector3 pos)
    {
        if (movepath.Count < 1)
        { return; }

        // Compared with Unity's Vector3 equality, which allows a tiny tolerance; any other
        // position leaves the list unchanged.
        if (pos == movepath[0])
            movepath.RemoveAt(0);
    }

    /// <summary>
    /// Teleports to the slot and stops moving; isInDefPoinstion keeps the body kinematic after
    /// pauses.
    /// </summary>
    public void ChangePath(Vector3 newpos)
    {
        movepath.Clear();
        transform.position = newpos;
        rb_My.isKinematic = true;
        isInDefPoinstion = true;
    }

    public Define def_line;
    public Transform defTrans_line_pos;
    public Transform EndTrans_line_pos;

    public void SetDefPos(Define def, Transform trans)
    {
        EndTrans_line_pos = trans;
        defTrans_line_pos = null;

        ChangePath(trans.position);

        def_line = def;
    }

    public bool HeroDefender = false;

    public void InDefPosition()
    {
        animator.SetInteger("Action", 1);
    }

    /// <summary>
    /// Teleports first. A trans equal to defTrans_line_pos moves to EndTrans_line_pos, and one
    /// equal to EndTrans_line_pos changes nothing more. Any other trans releases the current slot
    /// as a death does, then takes trans and def.
    /// </summary>
    public void ChangePath(Define def, Transform trans)
    {
        ChangePath(trans.position);
        if (trans == defTrans_line_pos)
        {
            defTrans_line_pos = null;
            EndTrans_line_pos = trans;
        }
        else
        {
            if (trans == EndTrans_line_pos) { return; }
            if (defTrans_line_pos != null)
            {
                def_line.Vacancy(defTrans_line_pos);
                if (scenecontrol.SceneType != SceneControl.SCENETYPE.Infinity)
                {
                    def_line.DefineTrans.Remove(defTrans_line_pos);
                }
                defTrans_line_pos = null;
            }
            else if (EndTrans_line_pos != null)
            {
                def_line.Vacancy(EndTrans_line_pos);
            }
            EndTrans_line_pos = trans;
            def_line = def;
        }
    }

    private bool isMoveSpeedIntensify = false;
    private bool isAttIntensify = false;
    private bool isAddHPIntensify = false;

    public void IntensifyMoveSpeed(int val)
    {
        // Each boost applies at most once; the flag is set even for hero defenders, SP tanks and
        // turrets, which get no change.
        if (isMoveSpeedIntensify) { return; }
        isMoveSpeedIntensify = true;
        if (HeroDefender || isSPTank || isSuperTankTurret) { return; }
        // val 25 adds 2.5 to MoveSpeed.
        MoveSpeed += val / 10f;
    }
    public void IntensifyAtt(int val)
    {
        if (isAttIntensify) { return; }
        isAttIntensify = true;
        if (HeroDefender || isSPTank || isSuperTankTurret) { return; }
        Att += val;
    }
    public void IntensifyHP(int val)
    {
        if (isAddHPIntensify) { return; }
        isAddHPIntensify = true;
        if (HeroDefender || isSPTank || isSuperTankTurret) { return; }
        HP += val;
    }

    //
    //debuffer
    //

    public void DebuffHP(int val, bool FS, bool player)
    {
        // Unlike SetHP, armour is ignored, SP tanks are immune and no HQ alarm is raised; the
        // death steps match SetHP's, with FS in place of hlzy.
        if (isSPTank) { return; }

        HP -= val;

        if (HP <= 0 && !isDead)
        {
            isDead = true;

            if (!isSuperTankTurret && !isPointForStrongHold)
            {
                if (scenecontrol == null)
                {
                    scenecontrol = GameObject.Find("Scene").GetComponent<SceneControl>();
                }

                scenecontrol.Death(Camp, Money, FS, player, uType);
                if (isInStrongHold && SH != null)
                {
                    SH.UnitDeath(Camp, transform);
                }
                if (def_line != null)
                {
                    if (EndTrans_line_pos != null)
                    {
                        def_line.Vacancy(EndTrans_line_pos);
                    }
                    else if (defTrans_line_pos != null)
                    {
                        def_line.Vacancy(defTrans_line_pos);

                        if (scenecontrol.SceneType != SceneControl.SCENETYPE.Infinity)
                        {
                            def_line.DefineTrans.Remove(defTrans_line_pos);
                        }
                    }
                }
            }
            else if (isSuperTankTurret)
            {
                if (SuperTankScript == null && SuperTank != null) { SuperTankScript = SuperTank.GetComponent<SuperTankHero>(); }
                SuperTankScript.TankTurretDeath(FS, player);
            }
            else if (isPointForStrongHold && SH != null)
            {
                SH.ResetStongHold();
            }

            StartCoroutine(DestroyThis());
        }
    }
}
