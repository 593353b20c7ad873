/*
 * A fight-scene controller built on SceneControl that uses one SoldierWave. While Scene.Run is 0,
 * FixedUpdate advances the game timer and calls EnemyTactics, which spawns one unit each interval
 * until Solidernum reaches 0. Death pays half the reward, and only the death of an HQ ends the
 * level.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fight : SceneControl {

    public SoldierWave SW;
    
    void Awake(){
	    SceneType = SCENETYPE.FightScene;
    }

    void OnLevelWasLoaded(int level){
	    Init();

	    if(GameTime > 0){
		    I_ShowTime.SetActive(true);
		    ShowTime.text = ((int)GameTime).ToString() + "s";
	    }

	    AllviewCamera.SetActive (false);

	    // Setting the time to now lets the first spawn happen on the next fixed step.
	    lastintertime = Time.time;
    }

    void Start(){
	    //对TouchButton初始化
	    InitButton();

	    //关本场景动画
	    GameObject loadRun = GameObject.Find("LoadingRun");
	    if(loadRun != null){
		    Destroy(loadRun);

		    Scene.Run = 12;
		    ChangeUI();
	    }
    }

    void Update(){
	    
    }

    void FixedUpdate(){
	    if(Scene.Run != 0)return;//暂停
	
	    UpdateGameTime();

	    //判断背景色
	    SetBGSourse ();
	
	    //判断小人状态
	    UpdateButton();

	    EnemyTactics();
	
	    UpdateMoney();
	
	    UpdateSupport();
    }

    public override void EnemyTactics()
    {
        if (Solidernum > 0 && lastintertime < Time.time)
        {
            int soldier = -1; 
            float time = 0;
            SW.GetSoldier(ref soldier, ref time, true);
            MadeCorps(soldier);
            lastintertime = time + Time.time;
            Solidernum--;
            // The counter label is optional, so it is updated only when one is assigned.
            if (SoliderLastNumText)
            {
                SoliderLastNumText.text = Solidernum.ToString();
            }
        }
    }

    public override void MadeCorps(int corps){

	    if(corps >= 0 && corps < 10 ){//player
		    // A player spawn is dropped while its button is disabled.
		    if (!but[corps].enabled)return;
		    soldier = Instantiate(Obj[corps],SceneControl.Playerroad [0].position,Quaternion.identity);
		    Unit player = soldier.GetComponent<Unit>();
		    player.SetPath(SceneControl.Playerroad);
            SetButton(corps);
        }else if(corps < 25 && corps > 14){
		    soldier = Instantiate(Obj[corps],SceneControl.Enemyroad [0].position,Quaternion.identity);
		    Unit enemy = soldier.GetComponent<Unit>();
		    enemy.SetPath(SceneControl.Enemyroad);
	    }
    }

	public override void Death(int enemy,int mon,bool hlzy,bool isplayer,UnitType.Unit_Type unitType){
		
		if(unitType == UnitType.Unit_Type.HQ){//HQ
			Finish(enemy);
			return;
		}
		
		if(enemy == -1){
			if(!hlzy || isplayer){
				Curmoney += (int)(mon * 0.5f);
				if(Curmoney >= 9999){
					t_Money.text = "9999";
				}
				else{
					t_Money.text = Curmoney.ToString();
				}
			}
		}
	}
}
