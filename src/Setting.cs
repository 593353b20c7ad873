/*
 * Holds the game's settings and help panels as one persistent instance. Awake keeps the first copy
 * alive across scene loads, loads saved level progress, volumes and language from PlayerPrefs, and
 * destroys later copies. Each setting lives twice: in static saved values, and in private working
 * values that the sliders and language button edit. Act copies saved values into working ones, and
 * ResSure copies them back and writes PlayerPrefs; closing without confirming restores the saved
 * sound. The static InitOpen records which panel is open and ishelpin records where help was
 * opened from, and ResBack and Update read both to decide where closing leads.
 */
using UnityEngine;
using UnityEngine.UI;

public class Setting : MonoBehaviour {
    
    /// <summary>
    /// Number of values lang cycles through in ResLang; at 1 or below the language button does
    /// nothing.
    /// </summary>
    public int Languagenum = 2;     //语言总数
    /// <summary>
    /// Awake clamps the unlocked level to LastLevel - 1, so the highest valid level number is one
    /// below this count.
    /// </summary>
    public static int LastLevel = 6;//最大关卡数

    public static int MaxLevel;     //玩家已经解锁的最大关卡数
    public GameObject Adjust;       //调节面板
    public GameObject Direction;    //游戏说明面板
    private Scene UpLine;           //配置场景
    private PlayerResponse player;  //玩家对象

    public Slider SEV;          //音乐滑动条
    public Text SEV_V;          //音乐数值
    public Slider SFX;          //音效滑动条
    public Text SFX_V;          //音效数值

    public Image[] uiImage;     //标题
    public Sprite[] CPic;       //中文对应的图片
    public Sprite[] EPic;       //英文对应的图片

    /// <summary>
    /// The static saved values survive scene loads and are the ones written to PlayerPrefs; the
    /// private fields beside them hold unconfirmed slider edits.
    /// </summary>
    public static int SEV_Value;//音乐数值（记录上一次修改的值）
    private int sev_value;      //滑动条实时记录音乐数值（数值是0--100）
    public static int SFX_Value;//音效数值(记录上一次修改的值)
    private int sfx_value;      //滑动条实时记录音效数值（数值是0--100）
    public static int LanguageIndex;    //语言（上一次记录）
    public static int lang;     //界面实时语言
    /// <summary>
    /// Set to 2 by Act, to 4 by ResDir and back to 0 by Hide or ResBack; Update and ResBack branch
    /// on it.
    /// </summary>
    public static int InitOpen; //界面打开状态（0待机，2配置界面打开，4游戏说明界面打开）

    public static int level = -1;       //读取点击后选择的关卡编号

    public GameObject Set;      //配置部分（包括Adjust、Direction、tool）
    private static Setting setting;//Setting的static对象
    private GameObject S;       //scene

    public GameObject[] DirLanganueButton;//游戏说明界面中的语言切换按钮（0中文1英文，注：有的地图是起始按钮，亮暗对应正确）
    [HideInInspector]
    public int ishelpin;//<游戏说明界面显示>0是游戏中显示,1新手教程关卡进入显示,2从开始界面进入显示
    public GameObject Right;    //游戏说明界面右翻页
    public GameObject Left;     //游戏说明界面左翻页
    public GameObject[] Back;   //返回（0中文按钮1英文按钮）
    public GameObject[] Worning;//返回（0中文按钮1英文按钮）
    public GameObject[] Enter;  //进入（0中文按钮1英文按钮）
    public Choice aj;           //选择关卡

    public GameObject[] C_HelpPic;//游戏说明中文图片
    public GameObject[] E_HelpPic;//游戏说明英文图片
    /// <summary>
    /// The left and right arrows treat it as the count of pages passed, so the visible picture is
    /// HelpIndex - 1 and 0 means the warning page; the bookmark methods instead set it to the
    /// visible picture's own index.
    /// </summary>
    private int HelpIndex;      //用来标记游戏图片翻页

    void Start () {

    }

    // Use this for initialization
    void Awake (){
        // Only the first instance registers itself, and later instances test against this static
        // reference.
        if (setting == null) {
            setting = this;
            // Keeps the Set panel group, not necessarily this component's own GameObject, across
            // scene loads.
            DontDestroyOnLoad(Set);
            
            MaxLevel = PlayerPrefs.GetInt("Level", 0);
            SEV_Value = PlayerPrefs.GetInt("SEV_Value", 100);
            SFX_Value = PlayerPrefs.GetInt("SFX_Value", 100);
            lang = LanguageIndex = PlayerPrefs.GetInt("LanguageIndex", 1);//语言初始化为1

            // Example: with LastLevel 6, a saved Level of 9 becomes 5.
            if ( MaxLevel >= LastLevel)
            {
                MaxLevel = LastLevel - 1;
            }
        }
        else
        {
            Destroy(this.gameObject);//当再次被实例化时删除自身,防止多次实例化
        }
	}

    //获得Setting的静态对象
    public static Setting GetSetting()
    {
        return setting;
    }

    //Direction中说明方式的选择
    public void ResDir()
    {
        Direction.SetActive(true);//<游戏说明面板显示>真才显示游戏说明
        HelpIndex = 0;//先默认进入第一个游戏说明
        //新手教程里打开游戏说明则不显示Adjust关闭的按钮
        if (ishelpin == 0)
            Adjust.SetActive(false);
        //语言按钮和返回按钮
        switch (lang) {//返回按钮和英文按钮成对出现，中文同理
        // Each case first hides every picture in the array that lang selects, so no page from an
        // earlier visit remains visible.
        case 0://中文模式开启
                for (int a = 0; a < E_HelpPic.Length; a++)
                    E_HelpPic[a].SetActive(false);//所有英文图片模式先暂时关闭
                // Opened from the start screen, help starts on the warning page with arrows and an
                // enter button; in other modes it shows the language and return buttons and the
                // first picture straight away.
                if(ishelpin==2)
                {
                    Right.SetActive(true);//右翻页显示
                    Left.SetActive(true);//左翻页显示
                    Worning[0].SetActive(true);//返回（中文按钮）显示
                    Back[0].SetActive(false);//返回（中文按钮）隐藏
                    Enter[0].SetActive(true);//进入（中文按钮）显示
                    DirLanganueButton[0].SetActive(false);//游戏中的语言切换（中文），从开始界面进入，不妨碍按钮隐藏
                }
                else
                {
                    DirLanganueButton[0].SetActive(true);//语言切换（中文）显示
                    Back[0].SetActive(true);//返回（中文按钮）显示
                    E_HelpPic[0].SetActive(true);//第一英文图片显示
                }
                DirLanganueButton[1].SetActive(false);//语言切换（英文）隐藏
                Back[1].SetActive(false);//返回（英文按钮）隐藏
            break;
        case 1://英文模式开启
                for (int a = 0; a < C_HelpPic.Length; a++)
                    C_HelpPic[a].SetActive(false);//所有中文图片模式先暂时关闭
                if(ishelpin==2)
                {
                    Right.SetActive(true);//右翻页显示
                    Left.SetActive(true);//左翻页显示
                    DirLanganueButton[1].SetActive(false);//语言切换（英文）隐藏
                    Back[1].SetActive(false);//返回（英文按钮）隐藏
                    Worning[1].SetActive(true);//返回（英文按钮）显示
                    Enter[1].SetActive(true);//进入（英文按钮）显示
                }
                else
                {
                    DirLanganueButton[1].SetActive(true);//语言切换（英文）显示
                    Back[1].SetActive(true);//返回（英文按钮）显示
                    C_HelpPic[0].SetActive(true);//第一中文图片显示
                }
                DirLanganueButton[0].SetActive(false);//语言切换（中文）隐藏
                Back[0].SetActive(false);//返回（中文按钮）隐藏
            break;
        }
        // Marks help as open so Escape and ResBack close help instead of the adjust panel.
        InitOpen = 4;
    }

    //点击游戏说明中的左箭头
    public void ResLeft()
    {
        // At the first page the click is ignored and the index is clamped.
        if (HelpIndex < 1)//图片翻页到头不再响应
        {
            HelpIndex = 0;
            return;
        }
            // Example with five pictures and HelpIndex 3: it becomes 2, picture 2 is hidden and
            // picture 1 shown; from HelpIndex 1 it becomes 0 and the warning page returns.
            HelpIndex--;
        switch (lang)
        {
            case 0:
                E_HelpPic[HelpIndex].SetActive(false);//先把当前图片隐藏
                if (HelpIndex == 0)
                    Worning[0].SetActive(true);//返回（中文按钮）显示
                else
                    E_HelpPic[HelpIndex - 1].SetActive(true);//把前一张图片显示
                break;
            case 1:
                C_HelpPic[HelpIndex].SetActive(false);//先把当前图片隐藏
                if(HelpIndex==0)
                Worning[1].SetActive(true);//返回（英文按钮）显示
                else
                C_HelpPic[HelpIndex - 1].SetActive(true);//把前一张图片显示
                break;
            default: break;
        }

        // Stepping back from the end page (HelpIndex 5 to 4 with five pictures) brings the right
        // arrow back; C_HelpPic's length serves as the page count for both arrays.
        if (HelpIndex == C_HelpPic.Length-1)
        {
            Right.SetActive(true);//如果正要返回则右翻页显示
        }

    }

    //点击游戏说明中的右箭头
    public void ResRight() {
        // HelpIndex equal to the picture count means the last picture is already shown.
        if (HelpIndex >= C_HelpPic.Length)//图片翻页到头不再响应
        {
            HelpIndex = C_HelpPic.Length;
            return;
        }
            
        switch (lang)
        {
            case 0:
                if (HelpIndex == 0)
                    Worning[0].SetActive(false);//返回（中文按钮）隐藏
                else
                E_HelpPic[HelpIndex - 1].SetActive(false);//先把前一张图片隐藏
                E_HelpPic[HelpIndex].SetActive(true);//再把当前图片显示
                break;
            case 1:
                if (HelpIndex == 0)
                    Worning[1].SetActive(false);//返回（英文按钮）隐藏
                else
                C_HelpPic[HelpIndex - 1].SetActive(false);//先把前一张图片隐藏
                C_HelpPic[HelpIndex].SetActive(true);//再把当前图片显示
                break;
            default: break;
        }
        
        // Counted after showing, so from 0 the first click shows picture 0 and leaves HelpIndex at
        // 1.
        HelpIndex ++;
        // Reaching the last picture swaps the right arrow for the return button of the current
        // language.
        if(HelpIndex == C_HelpPic.Length)
        {
            Right.SetActive(false);//图片最后一张隐藏右翻页
            Back[lang].SetActive(true);//返回（中文或英文按钮）显示
        }
    }

    //配置SEV（在SEV滑动条中）
    public void ResSEV()
    {
        ShowValue(0);
    }

    //配置SFX（在SFX滑动条中）
    public void ResSFX()
    {
        ShowValue(1);
    }

    //执行滑动调节和实时改变声音数值
    private void ShowValue(int obj)
    {
        // Looks up the object named Scene once, repeating Find until it returns one, then caches
        // its Scene component; ResSure, ResBack, Act and Update use the same pattern.
        if(UpLine == null)
        {
            while (S == null)
            {
                S = GameObject.Find("Scene");
            }
            UpLine = S.GetComponent<Scene>();
        }

        switch (obj)
        {
            // The music slider only updates its label here; the value reaches the scene when
            // ResSure calls SetYXMusic.
            case 0: sev_value = (int)SEV.value; 
                SEV_V.text = sev_value + ""; 
                break;
            // The sound slider is applied to the scene at once as a preview; ResBack without
            // ResSure puts back the saved SFX_Value.
            case 1: sfx_value = (int)SFX.value;
                SFX_V.text = sfx_value + "";
                UpLine.SetBGMusic(sfx_value);//在场景特定音效寻找类中为所有音效物体配置一遍音效刷新数值
                break;
        }
    }

    //切换语言（在语言切换按钮中）
    public void ResLang()
    {
        if (Languagenum <= 1)//只有一种语言无需切换
            return;
        // With Languagenum 2, 0 goes to 1 and 1 wraps to 0. Only the working lang changes;
        // LanguageIndex is written in ResSure.
        if (lang == Languagenum - 1)//到达最后一个语言
            lang = 0;//从第一个语言继续
        else
            lang++;//转到下一个语言
        SetPic();
    }

    //切换语言的图片（在配置界面的标题中）
    private void SetPic()
    {
        // EPic and CPic are matched to uiImage by index, so each needs at least as many entries as
        // uiImage.
        for (int a = 0; a < uiImage.Length; a++)
        {
            switch (lang)
            {
                case 0:
                    uiImage[a].sprite = EPic[a];//图片切换为英文
                    break;
                case 1:
                    uiImage[a].sprite = CPic[a];//图片切换为中文
                    break;
            }
        }
    }

    //调节面板确定并应用（在面板确定按钮中）
    public void ResSure()
    {
        // Commits the working values to the statics and to PlayerPrefs; they hold meaningful
        // values only after Act or the sliders have set them.
        SEV_Value = sev_value;
        PlayerPrefs.SetInt("SEV_Value", SEV_Value);
        SFX_Value = sfx_value;
        PlayerPrefs.SetInt("SFX_Value", SFX_Value);
        LanguageIndex = lang;
        PlayerPrefs.SetInt("LanguageIndex", LanguageIndex);

        if (UpLine == null)
        {
            while (S == null)
            {
                S = GameObject.Find("Scene");
            }
            UpLine = S.GetComponent<Scene>();
        }

        UpLine.SetYXMusic(SEV_Value);//重新配置音效
        // After Act has set InitOpen to 2, this closes the adjust panel and reactivates the
        // scene's UI.
        ResBack();//删除调节界面，配置默认的本子图片
    }

    //选择关卡（在配置和游戏说明中从开始界面进入关卡选择）
    public void ResLevel()
    {
        // If the object named Scene carries a SceneControl, the chooser starts at the scene's
        // current level; otherwise it starts at the highest unlocked level.
        SceneControl ac = GameObject.Find("Scene").GetComponent<SceneControl>();
        level = ac == null ? MaxLevel : Scene.CurLevel;
        aj.ChoiceLevel(level, Adjust);
    }

    //从开始界面进入游戏说明
    public void ResMenu()
    {
        Application.LoadLevel("Start"); //重刷game页面
    }

    //游戏说明界面中的小图片0显示
    public void ResBookmark1()
    {
        // Each bookmark hides the picture at HelpIndex, shows one fixed picture and stores that
        // picture's index in HelpIndex.
        switch (lang) {//把前一个图片隐藏后0图片显示
		case 0:
			E_HelpPic [HelpIndex].SetActive (false);
			E_HelpPic [0].SetActive (true);
			break;
		case 1:
			C_HelpPic [HelpIndex].SetActive (false);
			C_HelpPic [0].SetActive (true);
			break;
		default: break;
		}
        HelpIndex = 0;
    }

    //游戏说明界面中的小图片1显示
    public void ResBookmark2()
    {
        switch (lang)
        {//把前一个图片隐藏后1图片显示
            case 0:
                E_HelpPic[HelpIndex].SetActive(false);
                E_HelpPic[1].SetActive(true);
                break;
            case 1:
                C_HelpPic[HelpIndex].SetActive(false);
                C_HelpPic[1].SetActive(true);
                break;
            default: break;
        }
        HelpIndex = 1;
    }

    //游戏说明界面中的小图片2显示
    public void ResBookmark3()
    {
        switch (lang)
        {//把前一个图片隐藏后2图片显示
            case 0:
                E_HelpPic[HelpIndex].SetActive(false);
                E_HelpPic[2].SetActive(true);
                break;
            case 1:
                C_HelpPic[HelpIndex].SetActive(false);
                C_HelpPic[2].SetActive(true);
                break;
            default: break;
        }
        HelpIndex = 2;
    }

    //游戏说明界面中的小图片3显示
    public void ResBookmark4()
    {
        switch (lang)
        {//把前一个图片隐藏后3图片显示
            case 0:
                E_HelpPic[HelpIndex].SetActive(false);
                E_HelpPic[3].SetActive(true);
                break;
            case 1:
                C_HelpPic[HelpIndex].SetActive(false);
                C_HelpPic[3].SetActive(true);
                break;
            default: break;
        }
        HelpIndex = 3;
    }

    //游戏说明界面中的小图片4显示
    public void ResBookmark5()
    {
        switch (lang)
        {//把前一个图片隐藏后4图片显示
            case 0:
                E_HelpPic[HelpIndex].SetActive(false);
                E_HelpPic[4].SetActive(true);
                break;
            case 1:
                C_HelpPic[HelpIndex].SetActive(false);
                C_HelpPic[4].SetActive(true);
                break;
            default: break;
        }
        HelpIndex = 4;
    }

    //从游戏说明或者配置的子面板中返回，删除调节面板，或者游戏说明并能用来进入到下一界面
    public void ResBack()
    {
        if (UpLine == null)
        {
            while (S == null)
            {
                S = GameObject.Find("Scene");
            }
            UpLine = S.GetComponent<Scene>();
        }
        if (InitOpen == 2)
        //配置界面打开的时候按esc
        {
            Adjust.SetActive(false);
            InitOpen = 0;//待机

            if (UpLine == null)
            {
                while (S == null)
                {
                    S = GameObject.Find("Scene");
                }
                UpLine = S.GetComponent<Scene>();
            }
            // Reapplying the saved value undoes any unconfirmed sound preview made with the
            // slider.
            UpLine.SetBGMusic(SFX_Value);//重新配置音效
            UpLine.Reactivation();//激活界面&配置界面打开状态（1状态关闭）
        }
        else if (InitOpen == 4)
        //游戏说明界面打开的时候按esc
        {
            Direction.SetActive(false);//游戏说明界面关闭
            switch (lang)
            {
                case 0://中文模式对应的最后一张游戏说明图片隐藏

                    // From the start screen the arrow rule applies, so the shown picture is
                    // HelpIndex - 1 and none is shown at 0; other modes hide the picture at
                    // HelpIndex.
                    if (ishelpin == 2)
                    {
                        if (HelpIndex != 0)
                            E_HelpPic[HelpIndex - 1].SetActive(false);
                    }
                    else
                        E_HelpPic[HelpIndex].SetActive(false);
                    break;
                case 1://英文模式对应的最后一张游戏说明图片隐藏
                    if (ishelpin == 2)
                    {
                        if (HelpIndex != 0)
                            C_HelpPic[HelpIndex - 1].SetActive(false);
                    }
                    else
                        C_HelpPic[HelpIndex].SetActive(false);
                    break;
                default: break;
            }
            if (ishelpin == 1)//新手教程关卡显示后<按ESC则没有返回>
            {
                InitOpen = 0;//待机
                Scene.Run = 0;//一次执行
            }
            else if (ishelpin == 0)//游戏中显示<按ESC则返回调节界面>
            {
                InitOpen = 2;//配置界面打开状态
                Adjust.SetActive(true);//调节界面打开
            }
            else//从开始界面进入显示<按ESC则移除游戏说明>
            {
                InitOpen = 0;//待机
                Right.SetActive(false);//游戏说明图片最后一张右翻页隐藏
                Left.SetActive(false);//游戏说明图片最后一张左翻页隐藏
                Enter[lang].SetActive(false);//游戏说明图片最后一张进入（语言对应）隐藏
                if (HelpIndex == 0)
                    Worning[lang].SetActive(false);//游戏说明图片第一张返回（语言对应）隐藏
                // Needs the cached Scene object to carry a SceneControl, which takes over the
                // start screen from here.
                SceneControl ac = S.GetComponent<SceneControl>();
                Scene.Run = 12;
                ac.ChangeUI();
            }
        }
    }

    //隐藏所有界面
    public void Hide()
    {
        // Resets every panel and the open state to idle; StartScene calls this on each load.
        Direction.SetActive(false);
        Adjust.SetActive(false);
        aj.gameObject.SetActive(false);
        InitOpen = 0;
    }

    //在配置界面的子菜单调节按钮中代表打开调节面板
    public void Act()
    {
        Direction.SetActive(false);//设置面板隐藏
        Adjust.SetActive(true);//调节面板显示
        // Help opened after this counts as opened in game, so closing it returns to the adjust
        // panel.
        ishelpin = 0;

        //将复制上一次记录数值的当前数值传送给当前数值
        sev_value = SEV_Value;
        SEV.value = SEV_Value;//滑动条也要同步
        sfx_value = SFX_Value;
        SFX.value = SFX_Value;
        // Also reverts an unconfirmed language choice and redraws the title sprites to match.
        lang = LanguageIndex;
        SetPic();

        InitOpen = 2;//配置界面打开状态

        if(player == null)
        {
            while (S == null)
            {
                S = GameObject.Find("Scene");
            }
            player = S.GetComponent<PlayerResponse>();
        }
        // The player component is optional; without it the panel stays put. Only x and y follow
        // the player.
        if (player != null)
        {
            this.transform.position = new Vector3(player.mapposX, player.mapposY, this.transform.position.z);//调节面板位置变成玩家位置
        }
    }

    //每帧遍历
    void Update() {
        //游戏中按Esc返回菜单界面或退出游戏
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Same closing steps as ResBack takes for InitOpen 2.
            if(InitOpen == 2)
            //配置界面打开的时候按esc
            {
                Adjust.SetActive(false);
                InitOpen = 0;//待机

                if (UpLine == null)
                {
                    while (S == null)
                    {
                        S = GameObject.Find("Scene");
                    }
                    UpLine = S.GetComponent<Scene>();
                }
                // Clears the scene's Escape latch so StartScene does not also take this press as a
                // quit; StartScene re-arms it only on key-up.
                UpLine.isescup = false;
                UpLine.SetBGMusic(SFX_Value);//重新配置音效
                UpLine.Reactivation();//激活界面&配置界面打开状态（1状态关闭）
            }
            // Help opened in a level (modes 1 and 2) is closed by PlayerResponse through ResBack.
            else if(InitOpen == 4 && ishelpin == 0)
            //游戏说明界面打开的时候按esc
            {
                Direction.SetActive(false);//游戏说明界面关闭
                Adjust.SetActive(true);//配置界面打开
                InitOpen = 2;//配置界面打开状态
            }
        }
    }
}
