/*
 * Counts the root-level player and enemy units inside a capture zone and awards the zone to a
 * side, which then buffs that side's units and spawns a point unit. Units are counted and listed
 * in through OnTriggerEnter and out through OnTriggerExit or UnitDeath, and each change updates
 * the optional count Texts. A side captures at once when its count reaches MaxSoliderNum while the
 * zone is free. Update, started by Init_SH or ResetStongHold, later frees the zone and re-awards
 * it from the current counts. SceneControl hears of each loss and gain through SetHaveNum.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StrongHold : MonoBehaviour {

    [HideInInspector]
    public List<Transform> playerUn = new List<Transform>();
    [HideInInspector]
    public List<Transform> enemyUn = new List<Transform>();

    /// <summary>
    /// A side must have at least this many units inside to capture.
    /// </summary>
    int MaxSoliderNum = 12;
    int PlayerSoliderNum;
    int EnemySoliderNum;
    bool Occupation;
    /// <summary>
    /// Camp is 1 when the player owns the zone, -1 for the enemy and 0 while nobody does.
    /// </summary>
    int Camp;
    public float StrongHoldReSetTimeLimit = 10;
    public Transform PointPostionForPlayer;
    public Transform PointPostionForEnemy;
    public GameObject[] PointPreForPlayer;
    public GameObject[] PointPreForEnemy;
    float SHReSetTime;
    bool BeginResetTiming;
    bool BothSoliderNumIsEqual;


    public PropsType.ItemType thisType;
    public int Val;

    public GameObject Count;

    public SceneControl CS;
    public Place place;

	public Text EnemyNumText, PlayerNumText;

    
	// Use this for initialization
	void Start () {
        Init_SH();

        if(EnemyNumText!=null)
        EnemyNumText.text = EnemySoliderNum.ToString();
        if(PlayerNumText!=null)
        PlayerNumText.text = PlayerSoliderNum.ToString();
	}

    void Init_SH()
    {
        BeginResetTiming = true;
        // Starting the timer at the limit makes the first Update resolve ownership immediately.
        SHReSetTime = StrongHoldReSetTimeLimit;

        // Counts are seeded from the lists, so freshly created lists give zero for both.
        PlayerSoliderNum = playerUn.Count;
        EnemySoliderNum = enemyUn.Count;
    }
    
	
	// Update is called once per frame
	void Update () {


        if (!BeginResetTiming)
            return;
        // The timer adds 1 per frame, so the limit is a frame count. After a resolution sets it to
        // 0, the default 10 re-evaluates ownership on the tenth frame after a reset.
        SHReSetTime ++;

        if (SHReSetTime >= StrongHoldReSetTimeLimit)
        {
            SHReSetTime = 0;
            BeginResetTiming = false;
            Occupation = false;
            Count.SetActive(true);
            // The previous owner is reported as losing the zone before Camp is cleared, and at the
            // first resolution Camp is still 0.
            CS.SetHaveNum(Camp, -1);
            Camp = 0;
            // Example: 14 players and 12 enemies give the zone to the player, 13 each is a tie
            // that waits for the next leave or death, and 12 players against 5 enemies also give
            // it to the player. Below 12 on both sides, it stays unowned.
            if (PlayerSoliderNum >= MaxSoliderNum && EnemySoliderNum >= MaxSoliderNum)
            {
                if (PlayerSoliderNum > EnemySoliderNum)
                {
                    SetStrongHoldCamp(1);
                }
                else if (PlayerSoliderNum < EnemySoliderNum)
                {
                    SetStrongHoldCamp(-1);
                }
                else
                {
                    BothSoliderNumIsEqual = true;
                }
            }
            else if (PlayerSoliderNum >= MaxSoliderNum)
            {
                SetStrongHoldCamp(1);
            }
            else if (EnemySoliderNum >= MaxSoliderNum)
            {
                SetStrongHoldCamp(-1);
            }
        }
	}

    void SetStrongHoldCamp(int camp)
    {
        Occupation = true;
        // A capture ends any tie, so a later leave or death does not capture again.
        BothSoliderNumIsEqual = false;
        // Count is hidden while the zone is owned and shown again when Update frees it.
        Count.SetActive(false);
        Camp = camp;
        CS.SetHaveNum(Camp, 1);
        if (Camp == 1)
        {
            PlayerIntensify();
            GameObject point=null;
            // Point prefabs are indexed 0 to 2 for SpeedAdd, AttAdd and HpAdd, and index 3 covers
            // every other type. Each spawned Unit is given this stronghold.
            switch (thisType)
            {
                case PropsType.ItemType.SpeedAdd:
                    point = Instantiate(PointPreForPlayer[0], PointPostionForPlayer.position, PointPostionForPlayer.rotation);
                    point.GetComponent<Unit>().SetPointStrongHold(this);
                    break;
                case PropsType.ItemType.AttAdd:
                    point = Instantiate(PointPreForPlayer[1], PointPostionForPlayer.position, PointPostionForPlayer.rotation);
                    point.GetComponent<Unit>().SetPointStrongHold(this);
                    break;
                case PropsType.ItemType.HpAdd:
                    point = Instantiate(PointPreForPlayer[2], PointPostionForPlayer.position, PointPostionForPlayer.rotation);
                    point.GetComponent<Unit>().SetPointStrongHold(this);
                    break;
                default:
                    point = Instantiate(PointPreForPlayer[3], PointPostionForPlayer.position, PointPostionForPlayer.rotation);
                    point.GetComponent<Unit>().SetPointStrongHold(this);
                    break;
            }
        }
        else if(Camp == -1)
        {
            EnemyIntensify();
            GameObject point = null;
            switch (thisType)
            {
                case PropsType.ItemType.SpeedAdd:
                    point = Instantiate(PointPreForEnemy[0], PointPostionForEnemy.position, PointPostionForEnemy.rotation);
                    point.GetComponent<Unit>().SetPointStrongHold(this);
                    break;
                case PropsType.ItemType.AttAdd:
                    point = Instantiate(PointPreForEnemy[1], PointPostionForEnemy.position, PointPostionForEnemy.rotation);
                    point.GetComponent<Unit>().SetPointStrongHold(this);
                    break;
                case PropsType.ItemType.HpAdd:
                    point = Instantiate(PointPreForEnemy[2], PointPostionForEnemy.position, PointPostionForEnemy.rotation);
                    point.GetComponent<Unit>().SetPointStrongHold(this);
                    break;
                default:
                    point = Instantiate(PointPreForEnemy[3], PointPostionForEnemy.position, PointPostionForEnemy.rotation);
                    point.GetComponent<Unit>().SetPointStrongHold(this);
                    break;
            }
        }
    }

    /// <summary>
    /// Buffs each listed player unit once, and types other than SpeedAdd, AttAdd and HpAdd do
    /// nothing. A capture from OnTriggerEnter runs before the entering unit is listed, so that unit
    /// is buffed separately there.
    /// </summary>
    void PlayerIntensify()
    {
        for (int i = 0; i < playerUn.Count; i++)
        {
            Unit us = playerUn[i].GetComponent<Unit>();
            switch (thisType)
            {
                case PropsType.ItemType.SpeedAdd:
                    us.IntensifyMoveSpeed(Val);
                    break;
                case PropsType.ItemType.AttAdd:
                    us.IntensifyAtt(Val);
                    break;
                case PropsType.ItemType.HpAdd:
                    us.IntensifyHP(Val);
                    break;
            }
        }
    }

    void EnemyIntensify()
    {

        for (int i = 0; i < enemyUn.Count; i++)
        {
            Unit us = enemyUn[i].GetComponent<Unit>();
            switch (thisType)
            {
                case PropsType.ItemType.SpeedAdd:
                    us.IntensifyMoveSpeed(Val);
                    break;
                case PropsType.ItemType.AttAdd:
                    us.IntensifyAtt(Val);
                    break;
                case PropsType.ItemType.HpAdd:
                    us.IntensifyHP(Val);
                    break;
            }
        }
        
    }

    void PlayerInOrOut(Transform un,bool inorout)
    {
        bool has = playerUn.Contains(un);
        if (!has && inorout)
        {
            playerUn.Add(un);
        }
        if (has && !inorout)
        {
            playerUn.Remove(un);
        }
    }

    void EnemyInOrOut(Transform un, bool inorout)
    {
        bool has = enemyUn.Contains(un);
        if (!has && inorout)
        {
            enemyUn.Add(un);
        }
        if (has && !inorout)
        {
            enemyUn.Remove(un);
        }
    }

    public int GetStrongHoldBelongToCamp()
    {
        return Camp;
    }

    /// <summary>
    /// Buffs a single unit joining a zone its side owns, with the same type mapping as the
    /// side-wide methods.
    /// </summary>
    void IntensifyCurrentUnit(Unit tg)
    {
        switch (thisType)
        {
            case PropsType.ItemType.SpeedAdd:
                tg.IntensifyMoveSpeed(Val);
                break;
            case PropsType.ItemType.AttAdd:
                tg.IntensifyAtt(Val);
                break;
            case PropsType.ItemType.HpAdd:
                tg.IntensifyHP(Val);
                break;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        
        // Only non-trigger colliders on root objects count, so trigger and child colliders of a
        // unit add no extra entries.
        if (other.isTrigger || other.transform.root != other.transform)
            return;
        if(other.transform.tag == "Player")
        {
            PlayerSoliderNum ++;
            if(PlayerNumText!=null)
            PlayerNumText.text = PlayerSoliderNum.ToString();
            // Reaching the limit while the zone is free captures it at once, ahead of the timer;
            // an owned zone changes hands only through Update or a tie.
            if (PlayerSoliderNum >= MaxSoliderNum && !Occupation)
            {
                SetStrongHoldCamp(1);
            }
            Unit ut = other.transform.root.GetComponent<Unit>();
            ut.SetInStrongHold(true, this);
            PlayerInOrOut(other.transform.root, true);

            // The entering unit is listed after any capture above, so it misses PlayerIntensify
            // and gets its buff here. It also gets one when joining a zone the player already
            // owns.
            if(Camp == 1)
            {
               
                IntensifyCurrentUnit(ut);
            }
        }
        else if(other.transform.tag == "Enemy")
        {
            EnemySoliderNum ++;
            if(EnemyNumText!=null)
            EnemyNumText.text = EnemySoliderNum.ToString();
            if (EnemySoliderNum >= MaxSoliderNum && !Occupation)
            {
                SetStrongHoldCamp(-1);
            }
            Unit ut = other.transform.root.GetComponent<Unit>();
            ut.SetInStrongHold(true,this);
            EnemyInOrOut(other.transform.root, true);
            if (Camp == -1)
            {
                IntensifyCurrentUnit(ut);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.isTrigger || other.transform.root != other.transform)
            return;

        if(other.transform.tag == "Player")
        {
            PlayerInOrOut(other.transform.root, false);
            PlayerSoliderNum --;
            if(PlayerNumText != null)
            PlayerNumText.text = PlayerSoliderNum.ToString();
            Unit ut = other.transform.root.GetComponent<Unit>();
            ut.SetInStrongHold(false, this);
            // A tie broken by a player leaving hands the zone to the enemy, and the enemy branch
            // and UnitDeath do the reverse for their side.
            if (BothSoliderNumIsEqual)
            {
                SetStrongHoldCamp(-1);
                BothSoliderNumIsEqual = false;
            }
        }
        else if(other.transform.tag == "Enemy")
        {
            EnemyInOrOut(other.transform.root, false);
            EnemySoliderNum--;
            if(EnemyNumText!=null)
            EnemyNumText.text = EnemySoliderNum.ToString();
            Unit ut = other.transform.root.GetComponent<Unit>();
            ut.SetInStrongHold(false, this);
            if (BothSoliderNumIsEqual)
            {
                SetStrongHoldCamp(1);
                BothSoliderNumIsEqual = false;
            }
        }
    }

    /// <summary>
    /// Treats the unit as leaving: camp -1 removes an enemy, 1 removes a player, and any other
    /// value does nothing.
    /// </summary>
    public void UnitDeath(int camp,Transform un)
    {
        if (camp == -1)
        {
            EnemyInOrOut(un, false);
            EnemySoliderNum--;
            if (EnemyNumText != null)
                EnemyNumText.text = EnemySoliderNum.ToString();
            if (BothSoliderNumIsEqual)
            {
                SetStrongHoldCamp(1);
                BothSoliderNumIsEqual = false;
            }
        }
        else if (camp == 1)
        {
            PlayerInOrOut(un, false);
            PlayerSoliderNum--;
            if (PlayerNumText != null)
                PlayerNumText.text = PlayerSoliderNum.ToString();
            if (BothSoliderNumIsEqual)
            {
                SetStrongHoldCamp(-1);
                BothSoliderNumIsEqual = false;
            }
        }
    }

    /// <summary>
    /// Restarts the timer without zeroing it, so it resumes from the 0 set at the last resolution.
    /// </summary>
    public void ResetStongHold()
    {
        BeginResetTiming = true;
    }
}
