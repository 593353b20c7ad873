/*
 * A defence-scene controller built on SceneControl: while Scene.Run is 0, FixedUpdate drives
 * EnemyTactics. That method counts down the pause between waves, then spawns one unit per interval
 * from the current SoldierWave in SW until Solidernum runs out, and then moves to the next wave.
 * MadeCorps spawns units on their road; while defence points remain, allied player units are bound
 * to the nearest free point. Death adds half the reward to the money and counts down Enemynum,
 * ending the level at zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Def : SceneControl {

    private float Waveremainingtime;
    public Text Wave;
    public GameObject I_Wave;
    private int CurIndex = 0;
    private int Enemynum;

    public List<SoldierWave> SW = new List<SoldierWave>();

    /// <summary>
    /// time1 is added to the wave pause, which never drops below MinInterTime; time2 and time3 go
    /// to every wave.
    /// </summary>
    public override void SetInterTime(float time1, float time2,float time3)
    {
        Waveinterval += time1;
        if (Waveinterval < MinInterTime)
        {
            Waveinterval = MinInterTime;
        }

        for (int i = 0; i < SW.Count;i++ )
        {
            SW[i].SetInterTime(time2,time3);
        }
    }
    
    void Awake(){
	    SceneType = SCENETYPE.DefScene;
    }

    void Update(){
    }

    public override void MadeCorps(int corps){
	    // Codes 0 to 9 spawn player units and 15 to 24 spawn enemies; any other code, including
	    // -1, spawns nothing.
	    if(corps >= 0 && corps < 10 ){//player
		   if(!but[corps].enabled)return;
		
		   soldier = Instantiate(Obj[corps],SceneControl.Playerroad [0].position,Quaternion.identity);
		   Unit player = soldier.GetComponent<Unit>();
		   player.SetPath(SceneControl.Playerroad);

            if (Define.TotalDefine == 0)
            {
                SetButton(corps);
            }
            else
            {
                // Tags above ally_3 are not bound to a defence point.
                if (player.tag > (int)Unit_Ally.enumAlly.ally_3)
                {
                    SetButton(corps);
                }
                else
                {
                    // The unit takes the nearest point, and that transform leaves DefineTrans so
                    // no later unit can take it.
                    player.defTrans_line_pos = SceneControl.Nearest.trans;
                    player.def_line = SceneControl.Nearest.define;

                    if (SceneControl.Nearest.define != null)
                    {
                        SceneControl.Nearest.define.DefineObj.Add(soldier);
                        SceneControl.Nearest.define.DefineTrans.Remove(SceneControl.Nearest.trans);
                    }

                    Define.TotalDefine--;
                    // When the last defence point is used, NOSEAT is set on the first four UI
                    // states.
                    if (Define.TotalDefine == 0)
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            SceneControl.UIUseState[i] = SceneControl.UIUseState[i] | UIState.NOSEAT;
                        }
                    }

                    // The nearest point is cleared once used, so the next placement needs a new
                    // one.
                    SceneControl.UpdateNearestPoint(null, null);

                    SetButton(corps);
                }
            }
	    }else if(corps < 25 && corps > 14){
		    soldier = Instantiate(Obj[corps],SceneControl.Enemyroad [0].position,Quaternion.identity);
		    Unit enemy = soldier.GetComponent<Unit>();
		    enemy.SetPath(SceneControl.Enemyroad);
	    }
    }

	public override void EnemyTactics(){

        if (Waveremainingtime <= 0)//等待时间已结束
        {
            if (Solidernum <= 0 || lastintertime >= Time.time || CurIndex >= SW.Count)
                return;//不应该加载
        }
        else//还处于波与波之间的时间
        {
            // The countdown uses fixedDeltaTime because this runs from FixedUpdate; a 10 s pause
            // at a 0.02 step takes 500 steps.
            Waveremainingtime -= Time.fixedDeltaTime;
            if (Waveremainingtime <= 0)
            {
                ShowTime.text = "--";
            }
            else
            {
                // Truncation shows 3.7 seconds as "3s".
                int showtime = (int)Waveremainingtime;
                ShowTime.text = showtime.ToString() + "s";
            }
            return;
        }

        int soldier = -1;
        float time = 0;
        SW[CurIndex].GetSoldier(ref soldier, ref time,true);
	    MadeCorps (soldier);
	    // lastintertime becomes the earliest time of the next spawn.
	    lastintertime = time+Time.time;
	    Solidernum--;

        // After the final wave CurIndex stays put, Solidernum stays 0, and the early return above
        // stops further spawning.
        if (Solidernum == 0 && CurIndex < SW.Count - 1) 
        {
            CurIndex++;

            Waveremainingtime = Waveinterval;

            Solidernum = SW[CurIndex].SoldierNum;
            // Enemynum adds up the units of every wave started so far.
            Enemynum += Solidernum;

            Wave.text = (CurIndex + 1).ToString() + "/" + SW.Count;
        }
    }

    void OnLevelWasLoaded(int level){
	    Init();

	    //预加载
	    Waveremainingtime = PreTime;
	    ShowTime.text = "--";

	    // Enemynum starts with only the first wave's count; later waves add theirs when they
	    // begin.
	    Solidernum = Enemynum = (SW.Count > 0) ? SW[CurIndex].SoldierNum : 0;

	    Wave.text = (CurIndex+1)+"/"+SW.Count;

	    AllviewCamera.SetActive (false);
        I_Wave.SetActive(true);
        I_ShowTime.SetActive(true);
    }
    void Start(){
	    //根据定义地方的类型来选择路线
	    ChoiceRoad.CountDefine ();

	    //对TouchButton初始化
	    InitButton();

	    //关本场景动画
	    GameObject loadRun = GameObject.Find("LoadingRun");
	    // The first wave's unit count is loaded before any spawning.
	    Solidernum = SW[0].SoldierNum;
	    if(loadRun != null){
		   Destroy(loadRun);
		   if(Scene.CurLevel == 0){
			    playerres.Level0In();

			    switch(Setting.LanguageIndex)
			    {
				    case 0:
				    ChoiceE.SetActive(false);
					    break;
				    case 1:
				    ChoiceC.SetActive(false);
					    break;
			    }
		    }
			    else{
			    Scene.Run = 12;
			    ChangeUI();
		    }
	    }
    }

    public override void ResChoiceOk()
    {
        base.ResChoiceOk();

        //重新计算定义地方的数量
        ChoiceRoad.CountDefine();
    }

    void FixedUpdate(){
	    if(Scene.Run != 0)return;//暂停
	
	    //判断背景色
	    SetBGSourse ();
	
	    //判断小人状态
	    UpdateButton();
	
	    EnemyTactics();
	
	    UpdateSupport();
	
	    UpdateMoney();
    }

	public override void Death(int enemy,int mon,bool hlzy,bool isplayer,UnitType.Unit_Type unitType){
		
		if(unitType == UnitType.Unit_Type.HQ){
			Finish(enemy);
			return;
		}

		if(enemy == -1){
			if(!hlzy || isplayer){
				// Half the reward is added; the label shows at most 9999 but Curmoney itself is
				// not capped.
				Curmoney += (int)(mon*0.5f);
		   		if(Curmoney >= 9999){
			   		t_Money.text = "9999";
		   		}
		   		else{
			   		t_Money.text = Curmoney.ToString();
		   		}
			}
			// Only deaths with enemy -1 and unit type Player lower the count; reaching exactly 0
			// sets Scene.Run to 5 and updates the UI.
			if(unitType == UnitType.Unit_Type.Player)
				Enemynum--;

			if (Enemynum == 0)
			{
			    Scene.Run = 5;
			    ChangeUI();
            }
		}
	}
}
