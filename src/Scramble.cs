/*
 * Scene mode where each side gathers a held count through SetHaveNum, and the end of the countdown
 * compares the two counts to pick the result screen. Init runs on level load; Start then builds
 * the buttons and, after a loading run, opens help. Each fixed step runs the base updates only
 * while Run is 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scramble : Fight {
	public Text PlayerHaveNumText;
	public Text EnemyHaveNumText;
	private int PlayerHaveNum =0;
	private int EnemyHaveNum =0;
	void Awake(){
		SceneType =SCENETYPE.ScrambleScene ;
	}
	void OnLevelWasLoaded(int level){
		Init();
		
		if(GameTime> 0){
			I_ShowTime.SetActive(true);
			ShowTime.text = ((int)GameTime).ToString() + "s";
		}
		AllviewCamera.SetActive(false);
		lastintertime = Time.time ;
		EnemyHaveNumText.text = EnemyHaveNum.ToString();
		PlayerHaveNumText.text = PlayerHaveNum.ToString() ;
	}

	void Start(){
		InitButton();
		GameObject tmp = GameObject.Find("LoadingRun");
		if(tmp != null ){
			Destroy(tmp); //删除
			Scene.Run = 12;
			ChangeUI();
		}
	}

	public override void SetHaveNum(int isplayer, int num){
		// isplayer 1 adds to the player and -1 to the enemy; other values are ignored.
		if(isplayer == 1){
			PlayerHaveNum += num ;
			PlayerHaveNumText.text = PlayerHaveNum.ToString();
		}
		else if(isplayer == -1 ){
			EnemyHaveNum += num ;
			EnemyHaveNumText.text = EnemyHaveNum.ToString() ;
		}
	}

	
	protected override void UpdateGameTime(){
		if(!I_ShowTime.activeSelf ) return;
		GameTime -= Time.deltaTime;
		if(GameTime <= 0 ){
			// A tie or an enemy lead opens screen 4, and only a player lead opens 5; for example,
			// 3 against 3 gives 4.
			int v = PlayerHaveNum - EnemyHaveNum ;
			if(v>0 ){
				Scene.Run = 5;
			}else{
				Scene.Run = 4;
			}
			ChangeUI();
			return ;
		}
		int sec = (int)GameTime ;
		ShowTime.text = sec.ToString() + "s";
	}
	void FixedUpdate () {
		if(Scene.Run !=0 ) return;
		UpdateGameTime();
		SetBGSourse();
		UpdateButton() ;
		EnemyTactics();
		UpdateMoney();
		UpdateSupport();
	}

	void Update(){}
}
