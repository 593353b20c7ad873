/*
 * Runs a scene where both sides spawn units on their own: enemy units come from the inherited
 * EnemyTactics and player units from SWPlayer, each side on its own cooldown. A fixed
 * PlayerSolidernum budget of player units counts down on screen. FixedUpdate runs every step only
 * while Scene.Run is 0, and MadeCorps routes each spawned index to the player or the enemy road.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddProps : Scramble {
	public SoldierWave SWPlayer;
	private float lastintertimePlayer;
	public Text PlayerSolidernumText;
	public int PlayerSolidernum = 100;

    void Awake()
    {
        SceneType = SceneControl.SCENETYPE.AddPropsScene;
    }

    /// <summary>
    /// Both spawn deadlines start at the load time, so the first units can appear on the next fixed
    /// step after loading.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        Init();
        if (GameTime > 0.0f)
        {
            I_ShowTime.SetActive(true);
            ShowTime.text = ((int)GameTime).ToString() + "s";
        }
        AllviewCamera.SetActive(false);
        lastintertime = Time.time;
        lastintertimePlayer = Time.time;
        PlayerSolidernumText.text = PlayerSolidernum.ToString();
    }
	
    void Start () {
        InitButton();
        GameObject LoadingRun = GameObject.Find("LoadingRun");
        if (LoadingRun != null)
        {
            Destroy(LoadingRun);
            Scene.Run = 12;
            ChangeUI();
        }
    }
	
	void FixedUpdate () {
		if (Scene.Run != 0)
        {
			return;
		}
		UpdateGameTime();
        SetBGSourse();
        UpdateButton();
        EnemyTactics();
        PlayerTactics();
		UpdateMoney();
	}
    
    /// <summary>
    /// Indices 0 to 9 start on the player road and 15 to 24 start on the enemy road; any other
    /// index spawns nothing.
    /// </summary>
    public override void  MadeCorps(int corps)
    {
		if (corps < 10 && corps >= 0)
		{
			soldier = Instantiate(Obj[corps], SceneControl.Playerroad[0].position, Quaternion.identity);
			Unit nx = soldier.GetComponent<Unit>();
			nx.SetPath(SceneControl.Playerroad);
			return;
		}
		else if (corps < 25 && corps > 14)
		{
			soldier = Instantiate(Obj[corps], SceneControl.Enemyroad[0].position, Quaternion.identity);
			Unit nx = soldier.GetComponent<Unit>();
			nx.SetPath(SceneControl.Enemyroad);
			return;
		}
    }
	public void PlayerTactics()
	{
		int index=-1;
		float cooltime=0.0f;
		if (PlayerSolidernum > 0 && lastintertimePlayer< Time.time)
        {
			SWPlayer.GetSoldier(ref index,ref cooltime,false);
			// cooltime comes from SWPlayer, so the next player unit waits for the list's interval
			// or, between lists, for the wave's interval.
			lastintertimePlayer=cooltime+Time.time;
			MadeCorps(index);
			--PlayerSolidernum;
			PlayerSolidernumText.text=PlayerSolidernum.ToString();
		}
	}

    public override void Death(int enemy,int mon,bool hlzy,bool isplayer,UnitType.Unit_Type unitType)
    {
        
        if (unitType == UnitType.Unit_Type.HQ)
        {
            Finish(enemy);
        }
        else if(enemy==-1)
        {
			if(!hlzy||isplayer)
			{
				// Half the reward is credited, truncated: a mon of 45 adds 22. Only the label is
				// capped at 9999, not Curmoney itself.
				Curmoney+=(int)(mon*0.5f);
				if (Curmoney>=9999)
				{
					t_Money.text="9999";				
				}
				else
				{
					t_Money.text=Curmoney.ToString();
				}
			}
        }
    }

	public override void DealPauseTime(float pausetime)
	{
		base.DealPauseTime(pausetime);
		// Pushes the player spawn deadline back by the length of the pause, so pausing doesn't use
		// up the cooldown.
		lastintertimePlayer+=pausetime;   
	}
	// Update is called once per frame
	void Update () {
	}
}
