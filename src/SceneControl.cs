/*
 * Base scene controller that the scene modes derive from. It tracks unit button cost, cooldown and
 * availability, the player's money, timed support spawns, the countdown and the road-choice map
 * view, and it switches UI panels according to the shared Scene.Run value. A subclass such as
 * Scramble calls Init and InitButton at load, then on each fixed step runs UpdateButton,
 * UpdateMoney, UpdateSupport and UpdateGameTime while Run is 0. Every method that changes Run then
 * calls ChangeUI. When Run returns to 0, ChangeUI pushes each absolute due time forward by the
 * paused span. Spawning is split between MadeCorps, left to subclasses, and MadeTower.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SceneControl : Scene {

	/// <summary>
	/// Number of regular unit buttons. Buttons SM to SM+2 are three extra ones whose Useful flag
	/// sits a further SM along, and MadeTower maps corps numbers above SM back down by it.
	/// </summary>
	public const int SM = 15;
	/// <summary>
	/// Per-button state bits shared by all instances. A button can be enabled only when its entry
	/// is 0, and InitButton starts every entry with the UIState.COOL bit set.
	/// </summary>
	public static int[] UIUseState = new int[18] ;
	/// <summary>
	/// Buttons whose Useful flag was set, each paired with its index into the per-button arrays.
	/// InitButton fills it and UpdateButton walks it. It is static, so every instance shares it.
	/// </summary>
	[HideInInspector]
	public static List<SceneControl.UseBut> usebut = new List<SceneControl.UseBut>();
	public static List<Transform> Playerroad = new List<Transform>();
	public static List<Transform> Enemyroad = new List<Transform>();
	
	public int[] i_Money;
	public float[] CoolTime;

	public Text[] text ;
	public Button[] but ;
	public Sprite[] butusable ;
	public Sprite[] butunusable ;
	public bool[] Useful ;
	public GameObject[] MusicObj ;

	RaycastHit[] hitinfo ;
	GameObject obj ;
	/// <summary>
	/// Remaining cooldown in seconds per button, counted down by UpdateButton.
	/// </summary>
	float[] CoolList=new float[18] ;
	public int Curmoney ;
	public Text t_Money ;

	[HideInInspector]
	public	GameObject soldier ;
	public	GameObject[] Obj ;

	public ChoiceRoad C_ChoiceRoad;

	public GameObject Option ;
	public GameObject[] UIbutton ;
	public	Image Result ;
	public	Sprite[] Result_t ;
	public  Text[] Pause_t ;
	public	string[] Pause_s ;

	public	BeAttacked BAtt ;
	public GameObject[] HelpGO ;
	
	public GameObject	AllviewCamera ;
	public Camera		AllviewCamera0;

	[System.Serializable]
	public struct REPLENISH{
		public Define define ; 
		public Transform trans;
	}

	public struct UseBut{
		public Button button ;
		public int index ;
	}

	[HideInInspector]
	public List<REPLENISH> _Replenish = new List<REPLENISH>();
	/// <summary>
	/// Time.time at which the last non-play state was entered; ChangeUI measures the pause from it.
	/// </summary>
	float PauseTime;
	/// <summary>
	/// Holds the absolute Time.time at which each support slot next fires. Slot i uses
	/// SupportIndex[i] as its Useful index and SupportMinTime[i] and SupportMaxTime[i] as the
	/// bounds of its random gap.
	/// </summary>
	public float[] SupportRemainingTime = new float[6];
	public int[] SupportMinTime ;
	public int[] SupportMaxTime ;
	public int[] SupportIndex ;
	public float Waveinterval = 60f;
	public float PreTime = 120f; //开始前的等待时间
	protected float lastintertime;
	
	/// <summary>
	/// Weights for the prefab indices in SuperSoldierIndex at the same positions, used by the
	/// weighted pick in UpdateSupport and Replenish.
	/// </summary>
	public List<int> SuperSoldierWeigth =  new List<int>(new int[]{30,30,30,10});
	public List<int> SuperSoldierIndex =  new List<int>(new int[]{21,22,23,24});
	
	public RoadArrow[] Road;
	protected SupportAI Sup;
	public int Solidernum =100;//控制兵的个数
	
	public float MinInterTime =1f;

	public float GameTime = -1f;

	public Text ShowTime ;
	public GameObject I_ShowTime;

	public int AddMoney=0;
	protected float NextAddMoneyTime;
	public float AddMoneyTime=60000f; 
	protected PlayerResponse playerres;

	public SCENETYPE SceneType ;
	public enum SCENETYPE{
		DefScene,//防守
		AttScene,//进攻
		FightScene,//战斗
		ScrambleScene,//争夺
		AddPropsScene,//增加道具
		EditScene,
		Infinity,
	};
	
	//----选择路线变量------------
	public static REPLENISH Nearest;
	public Text SoliderLastNumText; //剩余兵数

	//寻路-----------
	public GameObject CancelC ;
	public GameObject CancelE ;
	public GameObject ChoiceE ;
	public GameObject ChoiceC ;
	public RoadFinished roadfinished ;
	
	//----------------
	protected bool ischangeroad;
	public GameObject[] Return ;

	public virtual void Death(int enemy, int mon,bool hlzy,bool isplayer,UnitType.Unit_Type unitType){
	}
	public virtual void SetHaveNum(int isplayer, int num){ }
	
	/// <summary>
	/// Must run after the Inspector arrays are filled and before UpdateButton. Every button starts
	/// disabled with its unusable sprite, and UpdateButton later enables those in usebut.
	/// </summary>
	protected void InitButton(){
		for(int i=0; i<18; i++){
			CoolList[i] = CoolTime[i];
			UIUseState[i] |=UIState.COOL;
		}
		for (int i =0 ; i< SM ; i++  ){
			text[i].text = i_Money[i].ToString();
			if(Useful[i]){
				UseBut u = new UseBut();
				u.button = but[i];
				u.index = i ;
				usebut.Add(u);
			}
			but[i].enabled =false ;
			but[i].image.sprite = butunusable[i] ;
		}
		// For the extra buttons j = 15, 16, 17, the Useful flag is read at j + SM (30 to 32) and
		// skipped when Useful is shorter than that.
		for (int i =0 ; i<3 ; i++ ){
			int j = i + SM;
			text[j].text = i_Money[j].ToString();
			int k = j+SM;
			if(k< Useful.Length && Useful[k]){
				UseBut u = new UseBut();
				u.button = but[j];
				u.index = j;
				usebut.Add(u);
			}
			but[j].enabled =false ;
			but[j].image.sprite = butunusable[j] ;
		}	
	}

//声音效果调整器 SoundControl
	protected void InitMusic()
	{
		BGSource = GetComponent<AudioSource>() ;
		BGSource.loop = BGMusic.Length==0 ;
		if(!BGSource.loop)
			BGSource.clip =BGMusic[Tool.GetRandom(0,BGMusic.Length-1)] ;
		BGSource.volume = Setting.SFX_Value/100f;
		BGSource.Play();
		SetYXMusic(Setting.SEV_Value);
	}

	public override void SetYXMusic(int val){
		// Skipped when the first music object's volume already equals val (0 to 100) scaled to
		// the volume's 0 to 1.
		if(MusicObj.Length!=0 && MusicObj[0].GetComponent<AudioSource>().volume != val / 100f){
			float volume = val / 100f ;
			for(int i=0;i<MusicObj.Length;i++){
				// Objects tagged SuperTank carry several sources in their children, and all of
				// them get the same volume.
				if(MusicObj[i].tag == "SuperTank"){
					AudioSource[] volumes = MusicObj[i].GetComponentsInChildren<AudioSource>();
					for(int j=0;j<volumes.Length;j++)
						volumes[j].volume = volume ;
				}else{
					MusicObj[i].GetComponent<AudioSource>().volume = volume ;
				}
			}
			// Units and effects are found by tag at call time, so only those existing now are
			// updated; objects without an AudioSource are skipped.
			GameObject[] playervol = GameObject.FindGameObjectsWithTag("Player");
			GameObject[] enemyvol = GameObject.FindGameObjectsWithTag("Enemy");
			GameObject[] boomvol = GameObject.FindGameObjectsWithTag("Boom");
			
			AudioSource vol ;
			for(int i=0;i<playervol.Length;i++){
				vol = playervol[i].GetComponent<AudioSource>();
				if(vol != null) vol.volume = volume ;
			}
			for(int i=0;i<enemyvol.Length;i++){
				vol = enemyvol[i].GetComponent<AudioSource>();
				if(vol != null) vol.volume = volume ;
			}
			for(int i=0;i<boomvol.Length;i++){
				vol = boomvol[i].GetComponent<AudioSource>();
				if(vol != null) vol.volume = volume ;
			}
			if(BAtt != null)
				BAtt.SetMusic(volume);
		}
	}
//------------------
	
	public void SetButton(int corps ){
		// Restarts the button's cooldown and charges its cost. The label shows at most 9999, while
		// Curmoney itself is not capped.
		CoolList[corps] = CoolTime[corps] ;
		UIUseState[corps] |=UIState.COOL ;
		Curmoney -= i_Money[corps] ;
		if(Curmoney >= 9999){
			t_Money.text = "9999";
		}else{
			t_Money.text = Curmoney.ToString() ;
		}
	}
	//soldier made
	public virtual void MadeCorps(int corps){
	}
	//防御塔
	public virtual void MadeTower(int corps, Vector3 position){
		// Corps 25 to 28 are placed at position with no button check or charge. Corps 29 flies an
		// airplane from the route's End to position using the static PlayerResponse.FireDir, which
		// SupportAI1 sets around this call.
		if(corps < 29 && corps > 24){
			Instantiate(Obj[corps], position, Quaternion.identity);
		}else if(corps == 29){    // airplane
			soldier =Instantiate(Obj[corps], C_ChoiceRoad.End.transform.position, Quaternion.identity)	;
			AirPlane tmp = soldier.GetComponent<AirPlane>();
			if(tmp != null){
				tmp.SetFlyPath(C_ChoiceRoad.End.transform.position, position, 
				               PlayerResponse.FireDir);
			}
		}else{
			// Corps 16 to 24 become 1 to 9 and share that button. Corps 15 keeps button 15 and,
			// through the corps >= SM branch, the prefab at 30. Nothing is spawned or charged
			// unless the button is enabled.
			if(corps > SM)
				corps -= SM;
			if(but[corps].enabled) {
				// Corps 14 launches an airplane from the route's Begin instead of placing a unit
				// at position.
				if(corps == 14 ){
					soldier =Instantiate(Obj[corps], C_ChoiceRoad.Begin.transform.position, Quaternion.identity)	;
					AirPlane tmp = soldier.GetComponent<AirPlane>();
					if(tmp != null){
						tmp.SetFlyPath(C_ChoiceRoad.Begin.transform.position, position , 
						                       PlayerResponse.FireDir );
					}
				}else if(corps >=SM){
					Instantiate(Obj[corps + SM], position, Quaternion.identity);
				}
				else	Instantiate(Obj[corps], position, Quaternion.identity);
				SetButton(corps );
			}
		}
	}

	public void ResMenu(){
		Application.LoadLevel("Start");
		Scene.CurLevel= -1;
	}

	public void ResReplay(){
		UIbutton[1].SetActive(false);
		UIbutton[3].SetActive(false);
		UIbutton[0].SetActive(false);
		UIbutton[4].SetActive(false);
		Option.SetActive(false);
		Application.LoadLevel("Loading");
	}

	public void ResNext()
	{
		// Advances the level first; reaching Setting.LastLevel loads the Pass scene instead of the
		// next level.
		Scene.CurLevel++;
		if(Scene.CurLevel == Setting.LastLevel){
			Application.LoadLevel("Pass");
		}else{
			Application.LoadLevel("Loading");
		}
	}
	
	public override void ResSet(){
		Scene.Run = 2;
		ChangeUI();
	}
//---------寻路------------
	public void ResMap(){
		Scene.Run = 10; //INTO MAP VIEW
		ChangeUI();
	}
//-------------------------------
	public void ResStart(){
		Option.SetActive(false) ;
		Scene.Run=0 ;

		ChangeUI();
		// The timed money income counts from the moment play starts, so it is set after
		// ChangeUI has moved the timers on by the time before play.
		NextAddMoneyTime = Time.time + AddMoneyTime ;
	}
	
	public void ResBack(){
		UIbutton[2].SetActive(false );
		Option.SetActive(false);
		Scene.Run=0;
		ChangeUI();
	}
	//---根据Run的值显示响应的UI界面
	public void ChangeUI(){
		// Each Run value opens its own panel: 2 settings, 4 and 5 the two result screens, the
		// pause value the pause texts, 8 the route panel, 10 the map view, 11 leaving the map, 12
		// help. Unlisted values, including 0, change no panel.
		switch (Scene.Run){
		default:break ;
		case 2:
			playerres.setting.Act();
			break;
		case 4:
			Option.SetActive(true);
			AllviewCamera.SetActive(true);
			UIbutton[4].SetActive(true);
			// Language index 0 picks the first sprite of each pair and 1 the second; other indices
			// leave Result unchanged.
			switch(Setting.LanguageIndex){
			case 0: 
				Result.sprite = Result_t[0];
				break;
			case 1: 
				Result.sprite = Result_t[1];
				break;
			default:
				break;
			}
	
			UIbutton[1].SetActive(true);
			UIbutton[3].SetActive(true);
			// Mirrors UIbutton[1] to the opposite x of UIbutton[3], so UIbutton[3] at x 200 puts
			// UIbutton[1] at -200.
			UIbutton[1].transform.localPosition =new Vector3(-UIbutton[3].transform.localPosition.x,
			                                                 UIbutton[1].transform.localPosition.y, UIbutton[1].transform.localPosition.z) ;
			break;
		case 5:
			int levelnum = PlayerPrefs.GetInt("Level",0);
			Option.SetActive(true);
			AllviewCamera.SetActive(true);
			UIbutton[4].SetActive(true);
			switch(Setting.LanguageIndex){
			case 0: 
				Result.sprite = Result_t[2];
				break;
			case 1: 
				Result.sprite = Result_t[3];
				break;
			default:break;
			}

			UIbutton[1].SetActive(true);
			UIbutton[3].SetActive(true);

			// On the last level only the two buttons are shown. Otherwise, if this level equals
			// the saved Level key, MaxLevel is raised and saved, so replaying an earlier level
			// raises nothing; UIbutton[0] is added and UIbutton[1] is centred at x 0.
			if(Scene.CurLevel == Setting.LastLevel){
				UIbutton[1].transform.localPosition =new Vector3(-UIbutton[3].transform.localPosition.x,
				                                                 UIbutton[1].transform.localPosition.y, UIbutton[1].transform.localPosition.z);
		        }else{
				if(Scene.CurLevel == levelnum){
					Setting.MaxLevel ++;
					PlayerPrefs.SetInt("Level",Setting.MaxLevel);
				}
				UIbutton[0].SetActive(true);
				UIbutton[1].transform.localPosition =new Vector3(0,UIbutton[1].transform.localPosition.y, UIbutton[1].transform.localPosition.z);
			}
			break;
		case PauseType.BePause:
				Option.SetActive(true);
				UIbutton[2].SetActive(true);
			
			switch(Setting.LanguageIndex){
			case 0: 
				Pause_t[0].text = Pause_s[0];
				Pause_t[1].text = Pause_s[2] ;
				break;
			case 1:
				Pause_t[0].text = Pause_s[1];
				Pause_t[1].text = Pause_s[3] ;
				break;
			}
			break;
			//寻路
		case 8:
			Option.SetActive(true);
			UIbutton[5].SetActive(true);
			
			switch(Setting.LanguageIndex){
			case 0: 
				ChoiceE.SetActive(false) ;
				break;
			case 1: 
				ChoiceC.SetActive(false) ;
				break;
			}
			break;
		case 10:
			Option.SetActive(true);
			// Return is indexed by the language index, so it needs an entry for each language
			// value in use.
			Return[Setting.LanguageIndex].SetActive(true);
			AllviewCamera.SetActive(true);
			roadfinished.setfinish_sign(true);
			break;
		case 11:
			Option.SetActive(false);
			AllviewCamera.SetActive(false);
			// Leaving while a road change is pending reverts it through ResCancel. The case ends
			// by setting Run to 0, so the code below resumes play.
			if(ischangeroad){
				ResCancel();
			}else{
				Return[Setting.LanguageIndex].SetActive(false);
			}
			roadfinished.QuitMap();
			Scene.Run =0;
			break;
		case 12:
			// With no help objects the help step is skipped and the route panel opens directly.
			if(HelpGO.Length >0 ){
				HelpGO[Setting.LanguageIndex ].SetActive(true);
			}else{
				GoTOGame();
			}
			break;
		}
		// Time.time keeps running while Run is not 0, so resuming shifts each timer by the paused
		// span: paused at 100 s and resumed at 130 s adds 30 s to each due time. Moving between
		// two non-zero states resets PauseTime to now.
		if(Scene.Run == 0){
			DealPauseTime(Time.time - PauseTime );
		}else{
			PauseTime = Time.time;
			//暂停告警信息
			if(BAtt != null)
				BAtt.PauseAlarm();
		}
	}
	public void GoTOGame(){
		// Leaves help for the route panel (Run 8), which keeps play paused until another call
		// returns Run to 0.
		Scene.Run = 8;
		if(HelpGO.Length>0)
			HelpGO[Setting.LanguageIndex].SetActive(false) ;
		ChangeUI() ;
	}

	public void Menu(){
		ChangeUI();
	}
//更新辅助兵--------------
	protected void UpdateSupport(){
		// Slots 0 and 1 trigger the two artillery supports and later slots a weighted super
		// soldier. A slot whose Useful entry is off never fires.
		for(int i=0;i<SupportIndex.Length; i++){
			if(Useful[SupportIndex[i]] && Time.time > SupportRemainingTime[i]){
				// Adds to the previous due time instead of to now, which keeps the spawn rate
				// steady. Pauses move each slot forward in DealPauseTime.
				SupportRemainingTime[i] += Tool.GetRandom(SupportMinTime[i],SupportMaxTime[i]);
				if(i==0){//coastal artillery
					SupportAI1(true);
				}else if(i==1){//offshore artillery
					SupportAI1(false);
				}else{// other super soldier
					MadeCorps( Tool.GetRandomByWeigt(SuperSoldierWeigth, SuperSoldierIndex));
				}
			}
		}
	}

	//补充兵
	public void Replenish(Place d){
		// A result of -1 from the weighted pick spawns nothing. Otherwise the unit starts at the
		// route's End and follows the road from point d.
		int index1 = Tool.GetRandomByWeigt(SuperSoldierWeigth, SuperSoldierIndex) ;
		if(index1 == -1)
			return ;
		soldier = Instantiate(Obj[index1], 
		                                  C_ChoiceRoad.End.gameObject.transform.position, Quaternion.identity);   
		soldier.GetComponent<Unit>().SetPath( ChoiceRoad.GetRoadByPoint(d, true, null));
	}
	
	/// <summary>
	/// Virtual so subclasses can shift their own timers too; BAtt.Renew receives the same span.
	/// </summary>
	public virtual void DealPauseTime(float pausetime){
		if(BAtt != null){
			BAtt.Renew(pausetime);
		}
		for(int i=0;i<SupportIndex.Length; i++){
			if(Useful[SupportIndex[i]])
				SupportRemainingTime[i] += pausetime ;
		}
		lastintertime += pausetime ;
		NextAddMoneyTime += pausetime ;
	}
	public virtual void EnemyTactics(){}
	//结束关卡
	public void Finish(int one){
		if(one == 1)	 Scene.Run = 4 ;
		else if(one == -1) Scene.Run = 5 ;
		ChangeUI();
	}
//-------------------
	//更新按钮
	public void UpdateButton(){
		// Called once per fixed step, so cooldown drops by fixedDeltaTime per call: a 3 s cooldown
		// with a 0.02 s step needs about 150 calls. At 0 the COOL bit is cleared, and the button
		// is enabled only if no other bit remains and Curmoney covers i_Money.
		Button tmp_but;
		for(int i=0;i< usebut.Count ; i++){
			int index = usebut[i].index ;
			tmp_but = usebut[i].button ;
			if( UIUseState[index] ==0 && Curmoney >= i_Money[index]) {
				tmp_but.enabled =true ;
				tmp_but.image.sprite = butusable[index] ;
			}else{
				if(CoolList[index] <=0)	 {
					UIUseState[index] &= ~UIState.COOL;//(~) 取反
					if( UIUseState[index]==0 && Curmoney >= i_Money[index]){
						tmp_but.enabled =true ;
						tmp_but.image.sprite = butusable[index] ;
						continue;
					}
				}else{
					CoolList[index] -= UnityEngine.Time.fixedDeltaTime;
				}
				tmp_but.enabled =false ;
				tmp_but.image.sprite = butunusable[index] ;
			}
		}
	}

	public virtual void SetInterTime(float time1, float time2, float time3){}
	
	//暂停界面
	public void Pause(){
		Scene.Run=PauseType.BePause;
		ChangeUI();
	}
	//进入地图视图
	public void IntoMapView(){
		Scene.Run = 10;
		ChangeUI();
	}
	//退出地图视图
	public void QuitMapView(){
		// A pending road change is handed to roadfinished instead of leaving the map at once.
		if(ischangeroad ){
			roadfinished.setnonfinish_quit();
		}else{
			QuitMap();
		}
	}
	public void QuitMap(){
		Scene.Run = 11;
		ChangeUI();
		// Return is hidden after ChangeUI as well, because when case 11 reverts a change,
		// ResChoiceOk shows it again.
		Return[Setting.LanguageIndex].SetActive(false);
	}
	
	public void SupportAI1(bool sup){
		// Scans every point of every road for a SupportAI and keeps the one with the highest
		// GetValue(sup). The strict comparison keeps the first of equal values and never picks a
		// value of 0 or less.
		float max = 0;
		float tmp;
		int roadIndex = 0, transformIndex = 0;
		SupportAI Tmp_Sup = null;
		for(int i=0;i<Road.Length; i++)
			for(int j=0;j<Road[i].Road.Length ;j++){
				Sup = Road[i].Road[j].gameObject.GetComponent<SupportAI>();
				if(Sup == null) continue;
				tmp = Sup.GetValue(sup);
				if(max<tmp){
					Tmp_Sup = Sup ;
					max = tmp;
					roadIndex= i; 
					transformIndex = j;
				}
			}
		if(max == 0){ //防止出现 当sup为false时Tmp_Sup是null的情况
			return;
		}
		// FireDir is a static read by MadeTower's airplane path, so it is set only for this call
		// and reset afterwards. True spawns prefab 28 at Child[1]; false sends the airplane from
		// End to it.
		PlayerResponse.FireDir = Tmp_Sup.Child[0].position;
		MadeTower(sup? 28: 29, Tmp_Sup.Child[1].position);
		Tmp_Sup.Clear();
		PlayerResponse.FireDir = Vector3.zero ;
		Sup = null;
	}

	protected virtual void UpdateGameTime(){
		// The countdown runs only when I_ShowTime was shown because GameTime was positive.
		if(!I_ShowTime.activeSelf ) return;
		GameTime -= Time.deltaTime;
		if(GameTime <= 0 ){
			// Reaching zero opens result screen 4, and ChangeUI records the pause start.
			Scene.Run = 4;
			ChangeUI();
			return ;
		}
		// The label shows whole seconds truncated, so 12.7 s reads 12s.
		int sec = (int)GameTime ;
		ShowTime.text = sec.ToString() + "s";
	}

	protected void Init(){
		// Must run before the first UpdateMoney or UpdateSupport. It finds the Setting on the
		// object named Set, hides the route controls, shows money capped at 9999, and sets each
		// active support slot's first due time relative to now.
		playerres = GetComponent<PlayerResponse>();
		playerres.setting = GameObject.Find("Set").GetComponent<Setting>();
		ChoiceC.SetActive(false);
		ChoiceE.SetActive(false);
		CancelE.SetActive(false);
		CancelC.SetActive(false);
		for(int i=0; i<Return.Length; i++){
			Return[i].SetActive(false);
		}
		playerres.setting.Hide();
		if(Curmoney >= 9999){
			t_Money.text = "9999";
		}else{
			t_Money.text = Curmoney.ToString()  ;
		}
		//更新辅助兵刷新时间
		for(int i=0; i < SupportIndex.Length; i++){
			if(Useful[SupportIndex[i]]){
				SupportRemainingTime[i] = Time.time + Tool.GetRandom(SupportMinTime[i],SupportMaxTime[i]);
			}
		}
 
		if(GameTime >0){
			I_ShowTime.SetActive(true);
			ShowTime.text = ((int)GameTime).ToString() + "s";
		}
		InitMusic();
		ChangeUIPic();
	}
	//更新金钱---------
	protected void UpdateMoney(){
		// The next due time advances from the previous one rather than from now, and DealPauseTime
		// adds pauses to it. An AddMoney of 0 disables income.
		if(AddMoney!= 0 &&  Time.time > NextAddMoneyTime ){
			Curmoney += AddMoney ;
			if(Curmoney >= 9999){
				t_Money.text = "9999";
			}else{
				t_Money.text = Curmoney.ToString();
			}
			NextAddMoneyTime += AddMoneyTime ;
		}
	}
	// Use this for initialization
	void Start () {
	}
	// Update is called once per frame
	void Update () {
	}

	public override void Reactivation(){
		Scene.Run = 0 ;
		ChangeUI();
	}

	//接下来选点  没有可选点则返回false
	public static bool GetNextDefinePoint(int from){
		// Takes the first Define, from road index from onward in array order, that still has a
		// transform, and stores it with its first transform in Nearest. When none exists, Nearest
		// is left as it was and false is returned.
		for(int i=from; i< ChoiceRoad.Default.Count; i++){
			for(int j=0; j<ChoiceRoad.Default[i]._Define.Length; j++){
				if(ChoiceRoad.Default[i]._Define[j].DefineTrans.Count>0){
					Nearest.define = ChoiceRoad.Default[i]._Define[j] ;
					Nearest.trans = Nearest.define.DefineTrans[0] ;
					return true;
				}
			}
		}
		return false;
	}
	//def 为空时更新最近点
	//不空时更新为较近点
	public static void UpdateNearestPoint(Define def = null , Transform tr = null){
		// Without def, the current choice is refreshed: its first remaining transform if it has
		// one, else the next define searched from its arrow's index, else define becomes null.
		if(def == null){
			if(Nearest.define == null){
				if(GetNextDefinePoint(0)  )
					return ;
			}else{
				if(Nearest.define.DefineTrans.Count >0 ){
					Nearest.trans = Nearest.define.DefineTrans[0] ;
					return ;
				}
				if(GetNextDefinePoint( Nearest.define.Arrow.Index) ){
					return ;
				}
			}	
			Nearest.define = null ;	
		}else{
			// With def, the nearer of the two is kept, meaning the lower arrow index, then the
			// lower define index. A current choice on arrow 2 and a def on arrow 1 makes def the
			// choice, while equal indices keep the current one.
			if(Nearest.define == null ){
				Nearest.define = def ;
				Nearest.trans = tr ;
			}else{
				if(def == Nearest.define) return; 
				int arrowindex1 = Nearest.define.Arrow.Index ;
				int arrowindex2 = def.Arrow.Index ;
				if(arrowindex1 > arrowindex2){
					Nearest.define = def ;
					Nearest.trans = tr ;
				}else if(arrowindex1 == arrowindex2){
					int defineindex1 = Nearest.define.Index ;
					int defineindex2 = def.Index ;
					if(defineindex1 > defineindex2){
						Nearest.define = def ;
						Nearest.trans = tr ;
					}
				}
			}
		}
	}

	public void ChangeRoad(){
		// Marks a road change as pending, which makes leaving the map revert it, and swaps the
		// language's choice and return buttons for its cancel button.
		ischangeroad = true;
		roadfinished.setfinish_sign(false);
		switch(Setting.LanguageIndex){
		default: break;
		case 0: 
			CancelE.SetActive(true);
			ChoiceE.SetActive(false) ;
			Return[0].SetActive(false);
			break;
		case 1: 
			CancelC.SetActive(true);
			ChoiceC.SetActive(false) ;
			Return[1].SetActive(false);
			break;
		}
	}
	public void ResCancel(){
		// Reverts the route, then runs the same steps as confirming, so the buttons and the
		// pending flag are reset.
		ChoiceRoad.Cancel( );
		roadfinished.setfinish_sign(true);
		ResChoiceOk();
	}
	public virtual void ResChoiceOk(){
		// Rebuilds the player's road from the current choice and clears the pending flag.
		ChoiceRoad.GetPlayerRoad( );
		ischangeroad =false;  
		switch(Setting.LanguageIndex){
		default: break;
		case 0: 
			ChoiceE.SetActive(false) ;
			CancelE.SetActive(false);
			Return[0].SetActive(true);
			break;
		case 1: 
			ChoiceC.SetActive(false);
			CancelC.SetActive(false);
			Return[1].SetActive(true);
			break;
		}
		
	}
	
	public void FinishRoad(){
		// Shows the language's choice button once the road is marked finished.
		roadfinished.setfinish_sign(true);
		roadfinished.Setfinish_text();
		switch(Setting.LanguageIndex){
		default: break;
		case 0: 
			ChoiceE.SetActive(true) ;
			break;
		case 1: 
			ChoiceC.SetActive(true) ; 
			break;
		}
	}
}
