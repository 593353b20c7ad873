/*
 * Runs the attack scene. The player buys units with buttons, and those units walk the player road.
 * Enemy units spawn on a timer from SW or, when there is no SW, only to refill freed defence slots
 * queued in _Replenish. Playernum tracks live player units, so Death can set Scene.Run to 4 once
 * none remain and the money is below i_Money[0]. FixedUpdate runs the shared steps only while
 * Scene.Run is 0.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Att : SceneControl {
	private int Playernum=0;
	public SoldierWave SW;
    public List<Transform> InitEnemyroad = new List<Transform>();
	public float Intertime=0.5f;
    void Awake()
    {
        SceneType = SceneControl.SCENETYPE.AttScene;
    }
    void OnLevelWasLoaded(int level)
    {
        Init();
        if (SoliderLastNumText)
        {
            SoliderLastNumText.text = Solidernum.ToString();
        }
        AllviewCamera.SetActive(false);
    }

    void Start()
    {
        InitButton();
        GameObject LoadingRun = GameObject.Find("LoadingRun");
        if (LoadingRun != null)
        {
            Destroy(LoadingRun);
            Scene.Run = 12;
            ChangeUI();
        }
    }
	
    /// <summary>
    /// An enemy value of -1 credits half of mon; any other death that isn't an HQ lowers Playernum.
    /// </summary>
    public override void Death(int enemy, int mon, bool hlzy, bool isplayer, UnitType.Unit_Type unitType)
    {
        if (unitType == UnitType.Unit_Type.HQ)
        {
            Finish(enemy);
        }
        else if (enemy == -1)
        {
            if (!hlzy || isplayer)
            {
                Curmoney += (int)(mon * 0.5f);
                if (Curmoney >= 9999)
                {
                    t_Money.text = "9999";
                }
                else
                {
                    t_Money.text = Curmoney.ToString();
                }
            }
        }
        else
        {
            --Playernum;
            if (Curmoney < i_Money[0])
            {
                if (Playernum <= 0)
                {
                    Scene.Run = 4;
                    ChangeUI();
                }
            }
        }
    }

	// Update is called once per frame
	void Update () {
	}
	public override void MadeCorps(int corps)
    {
        if (corps < 10 && corps >= 0)
        {
			// A disabled button means no unit is made; after a spawn, SetButton(corps) updates
			// that button's state.
			if(!but[corps].enabled)
			{
				return;
			}
            soldier = Instantiate(Obj[corps], SceneControl.Playerroad[0].position, Quaternion.identity);
			Unit sx=soldier.GetComponent<Unit>();
            sx.SetPath(SceneControl.Playerroad);
			Playernum++;
            SetButton(corps);
        }
        else if (corps < 19 && corps > 14)
        {
            // A queued vacancy comes first. The unit starts at C_ChoiceRoad.End, takes a route to
            // that Define's slot and is registered in its DefineObj. Then the oldest entry is
            // removed, so vacancies are served first in, first out.
            if (_Replenish.Count > 0)
            {
                soldier = Instantiate(Obj[corps], C_ChoiceRoad.End.transform.position, Quaternion.identity);
                Unit nx = soldier.GetComponent<Unit>();
                nx.SetPath(ChoiceRoad.GetRoadByPoint(_Replenish[0].define, false, _Replenish[0].trans));
                nx.defTrans_line_pos = _Replenish[0].trans;
                nx.def_line = _Replenish[0].define;
                _Replenish[0].define.DefineObj.Add(soldier);
				
                _Replenish.RemoveAt(0);
                
            }
            else
            {
                soldier = Instantiate(Obj[corps], SceneControl.Enemyroad[0].position, Quaternion.identity);
                // Level 10 uses InitEnemyroad in place of the shared enemy road. Indices 19 to 24
                // below follow the same rule but never fill vacancies.
                if (Scene.CurLevel == 10)
                {
                    Unit nx = soldier.GetComponent<Unit>();
                    nx.SetPath(InitEnemyroad);

                }
                else
                {
                    Unit nx = soldier.GetComponent<Unit>();
                    nx.SetPath(SceneControl.Enemyroad);
                }
            }
        }
        else if (corps < 25 && corps > 18)
        {
            soldier = Instantiate(Obj[corps],SceneControl.Enemyroad[0].position ,
                Quaternion.identity);
            if (Scene.CurLevel == 10)
            {
                Unit nx = soldier.GetComponent<Unit>();
                nx.SetPath(InitEnemyroad);

            }
            else
            {
                Unit nx = soldier.GetComponent<Unit>();
                nx.SetPath(SceneControl.Enemyroad);
            }
        }
    }
    public override void EnemyTactics()
    {
        int index = -1;

        // Solidernum is the remaining enemy budget, and lastintertime is the earliest time of the
        // next spawn.
        if (Solidernum > 0 && lastintertime < Time.time)
        {
            if (SW == null)
            {
                // Without SW, enemies spawn only while vacancies are queued. The type is drawn
                // from 15 to 18 until one marked true in Useful turns up, so at least one of those
                // entries must be true for the draw to end.
                if (_Replenish.Count <= 0)
                {
                    return;
                }
                else
                {
                    do
                    {
                        index=Tool.GetRandom(15, 18);
                    }
                    while (!Useful[index]);
                }
            }
            else
            {
                // SW sets both the unit index and Intertime, and Intertime becomes the wait before
                // the next spawn.
                SW.GetSoldier(ref  index, ref Intertime);
            }
            lastintertime = Time.time + Intertime;
            MadeCorps(index);
            --Solidernum;
            if (SoliderLastNumText)
            {
                SoliderLastNumText.text = Solidernum.ToString();
            }
        }
    }
    void FixedUpdate()
    {
        if (Scene.Run != 0)
        {
            return;
        }
        UpdateGameTime();
        SetBGSourse();
        UpdateButton();
        EnemyTactics();
        UpdateSupport();
        UpdateMoney();
    }
}
