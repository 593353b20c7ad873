/*
 * Runs the start menu scene. On the first load in a process it fades in a logo and holds it, then
 * hands input to the menu, which reacts to Escape and to mouse clicks raycast onto named
 * colliders. It reaches the persistent Setting through the object named Set, delegates the options
 * panel and level chooser to it, and gets control back through Reactivation.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartScene : Scene {

    public Image[] Logo_I;
    public GameObject Logo_G;
    private float Alph;
    /// <summary>
    /// Starting alpha step; each frame the step is multiplied by a, so the fade speeds up.
    /// </summary>
    public float AlphChange = 5e-7f;
    public float a = 1.07f;
    /// <summary>
    /// Seconds the fully shown logo stays; once the fade ends it becomes an absolute deadline.
    /// </summary>
    public float LogoTime = 3;
    /// <summary>
    /// Static, so the logo plays once per run and later loads of this scene skip it.
    /// </summary>
    private static bool InitGame = false;

    public GameObject Init;
    public GameObject Mader;
    
    //Set相关
    private GameObject Set;
    private Ray ray;
    private RaycastHit hitinfo;
    private GameObject obj;
    private float ScreenWidth;//屏幕宽
    private float ScreenHeight;//屏幕高
    private Choice aj;
    private Setting set;
    private bool LogoStay;
    
 	// Use this for initialization
	void Start () {
        Logo_G.SetActive(!InitGame);
        Set = GameObject.Find("Set");
        set = Set.GetComponent<Setting>();
        aj = set.aj;
        if (!InitGame)
        {
            InitGame = true;
            Set.SetActive(true);
            Alph = 0;
            for (int a = 0; a < Logo_I.Length; a++) {
                Logo_I[a].color = new Color(Logo_I[a].color.r, Logo_I[a].color.g, Logo_I[a].color.b, Alph);
            }
            // Run 7 marks the logo phase, during which Update ignores menu input.
            Run = 7;
        }
        Init.SetActive(true);
        set.Hide();
        Mader.SetActive(false);
        ChangeUIPic();
        BGSource = GetComponent<AudioSource>();
        // Looping is turned on only when there are no clips; otherwise a clip is picked with
        // Tool.GetRandom and played without looping.
        BGSource.loop = BGMusic.Length == 0;
        if (!BGSource.loop)
        {
            BGSource.clip = BGMusic[Tool.GetRandom(0, BGMusic.Length - 1)];
            BGSource.Play();
        }
        // Maps the 0 to 100 setting to volume, e.g. 40 gives 0.4.
        BGSource.volume = (float)Setting.SFX_Value / 100;//配置音效
        changeChoice();
    }

    private void changeChoice()
    {   //暂时用不到，因为图片做好了，放大了，刚好与initui一致
    }

    void FixedUpdate()
    {
        SetBGSourse();//循环播放背景音乐
    }

    bool GetObject(out GameObject obj, string str)
    {
        obj = null;
        int c = 0;
        while (obj == null)
        {
            obj = GameObject.Find(str);
            // Gives up after twelve failed lookups, because c is tested before it grows and the
            // test first passes when c is 11.
            if (c++ > 10)
                return false;
        }
        return true;
    }

    // Touch the Maker
    public void ResMader()
    {
        Init.SetActive(false);
        Mader.SetActive(true);
    }

    // Return form the Maker
    public void ResMaderBack()
    {
        Init.SetActive(true);
        Mader.SetActive(false); 
    }

    //Execute the choice
    public void ResStart()
    {
        Setting.GetSetting().aj.ChoiceLevel(Setting.MaxLevel, Init);
    }

    public override void ResSet()
    {
        set.Act();
        Init.SetActive(false);
    }

    public override void Reactivation()
    {
        Init.SetActive(true);
        ChangeUIPic();
    }

    public override void SetYXMusic(int val)
    {
    }

    // Collision on Cantroller
    private void ResCollision()
    {
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hitinfo))
        {
            obj = hitinfo.collider.gameObject;
            // Dispatch is by the hit object's name, so those objects must keep exactly these
            // names.
            if (obj.name == "Start")
            {
                ResStart();
                return;
            }
            else if (obj.name == "Opition")
            {
                ResSet();
                return;
            }
            else if (obj.name == "Mader")
            {
                ResMader();
                return;
            }
            else if (obj.name == "Exit")
            {
                ResQuit();
                return;
            }
            else if (obj.name == "Return_Maker")
            {
                ResMaderBack();
                return;
            }
        }
    }

    public void ResQuit()
    {
        Application.Quit();
    }
	// Update is called once per frame
	void Update () {
        if (Run == 7)
        {
            if (!LogoStay)
            {
                // With the default values the alpha after n frames is 5e-7 times (1.07^n - 1) /
                // 0.07, which reaches 1 after about 175 frames.
                Alph += AlphChange;
                AlphChange *= a;
                for (int i = 0; i < Logo_I.Length; i++)
                {
                    Logo_I[i].color = new Color(Logo_I[i].color.r, Logo_I[i].color.g, Logo_I[i].color.b, Alph);
                }
                if (Alph >= 1)
                {
                    LogoStay = true;
                    // Turns the hold time into a deadline; e.g. a fade done at 4 s with LogoTime 3
                    // hides the logo at 7 s.
                    LogoTime += Time.time;
                }
            }
            else
            {
                if (Time.time > LogoTime)
                {
                    Run = 0;
                    Logo_G.SetActive(false);
                }
                else
                {
                    // Returning skips the input checks until the logo hides.
                    return;
                }
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        { //Use the system backup
            // Escape quits only from the main menu and only after a key-up has re-armed isescup,
            // which the Setting panel clears when it uses Escape itself.
            if (Init.active && isescup)
                ResQuit();
            else if (Mader.active)
                ResMaderBack();
        }
        else if (Input.GetKeyUp(KeyCode.Escape))
            isescup = true;
        else if (Input.GetMouseButtonDown(0))
            ResCollision();
	}
}
