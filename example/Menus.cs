/*
 * Registers the scenes outside play with the engine and builds each one from code when it loads.
 * Register adds Start, Loading, whatever Level.Register adds, then Pass, and the engine hands each
 * script a scene's index in this order through OnLevelWasLoaded, so Start is 0 and Loading is 1.
 * Start makes the camera, the Scene object with its StartScene and AudioSource, the logo, the menu
 * clickables and the Mader object, then calls Set. Set builds the settings root, wiring its
 * Setting component to the adjust, help and level-choice objects and to a Choice component that
 * points back at it. Pass builds the closing screen's two texts and a credits object.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>The scenes outside play: Start (with the kept settings root "Set"), Loading and Pass.</summary>
public static class Menus
{
    public static void Register()
    {
        Engine.AddScene("Start", Start);
        Engine.AddScene("Loading", () => Make.Obj("LoadingRun").AddComponent<Loading>());
        // Scenes that Level.Register adds through AddScene get indices after Loading's 1 and
        // before Pass.
        Level.Register();
        Engine.AddScene("Pass", Pass);
    }

    static void Start()
    {
        Make.Camera("MainCamera", 5, "MainCamera");
        GameObject scene = Make.Obj("Scene");
        StartScene s = scene.AddComponent<StartScene>();
        scene.AddComponent<AudioSource>();
        // An AudioClip's second argument is its length; AudioSource.isPlaying stays true for that
        // long after Play unless loop is set.
        s.BGMusic = new[] { new AudioClip("menu_music_0", 4), new AudioClip("menu_music_1", 5), new AudioClip("menu_music_2", 6) };
        // uiImage, EPic and CPic each get one entry here, as in Set, where all three have twelve.
        s.uiImage = new[] { Make.Image("Title", null, null, 0, 3.5f) };
        s.EPic = new[] { new Sprite("title_en") };
        s.CPic = new[] { new Sprite("title_cn") };
        GameObject logo = Make.Obj("Logo");
        s.Logo_G = logo;
        s.Logo_I = new[] { Make.Image("LogoStudio", logo, "logo_studio", 0, 1), Make.Image("LogoGame", logo, "logo_game", 0, -1) };
        GameObject init = Make.Obj("Init");
        s.Init = init;
        Make.Clickable("Start", init, 0, 1.5f);
        Make.Clickable("Opition", init, 0, 0.5f);
        Make.Clickable("Mader", init, 0, -0.5f);
        Make.Clickable("Exit", init, 0, -1.5f);
        s.Mader = Make.Obj("Mader", null, 0, 0, false);
        Make.Image("Makers", s.Mader, "makers");
        Make.Clickable("Return_Maker", s.Mader, 0, -3);
        // Set runs inside Start's build, so a new settings root is made each time the Start scene
        // loads.
        Set();
    }

    /// <summary>The root "Set": settings, help and level choice; its Setting keeps it across scenes.</summary>
    static void Set()
    {
        GameObject set = Make.Obj("Set");
        Setting s = set.AddComponent<Setting>();
        s.Set = set;
        GameObject adjust = Make.Obj("Adjust", set, 0, 0, false);
        s.Adjust = adjust;
        s.SEV = Make.UI("SEV", adjust, -1, 1).AddComponent<Slider>();
        s.SEV_V = Make.Text("SEV_V", adjust, "", 1, 1);
        s.SFX = Make.UI("SFX", adjust, -1, 0).AddComponent<Slider>();
        s.SFX_V = Make.Text("SFX_V", adjust, "", 1, 0);
        // The slider value v is dropped, because ResSEV and ResSFX take no argument.
        s.SEV.onValueChanged.AddListener(v => s.ResSEV());
        s.SFX.onValueChanged.AddListener(v => s.ResSFX());
        s.CPic = Make.Sprites("set_cn_", 12);
        s.EPic = Make.Sprites("set_en_", 12);
        s.uiImage = new Image[12];
        // Only slots 0 to 9 are filled here, placed at -4 + i, so from -4 to 5; slots 10 and 11
        // are filled once the Choice panel below exists.
        for (int i = 0; i < 10; i++) s.uiImage[i] = Make.Image("SetTitle" + i, adjust, null, -4 + i, 3);

        GameObject dir = Make.Obj("Direction", set, 0, 0, false);
        s.Direction = dir;
        s.E_HelpPic = Make.Objs("help_en_", dir, 5);
        s.C_HelpPic = Make.Objs("help_cn_", dir, 5);
        s.Right = Make.Obj("Right", dir, 4, 0, false);
        s.Left = Make.Obj("Left", dir, -4, 0, false);
        // In each pair the E-named object is at index 0 and the C-named one at index 1, and the
        // order is the same in all four arrays.
        s.Back = new[] { Make.Obj("BackE", dir, 0, -3, false), Make.Obj("BackC", dir, 0, -3, false) };
        s.Worning = new[] { Make.Obj("WorningE", dir, -2, -3, false), Make.Obj("WorningC", dir, -2, -3, false) };
        s.Enter = new[] { Make.Obj("EnterE", dir, 2, -3, false), Make.Obj("EnterC", dir, 2, -3, false) };
        s.DirLanganueButton = new[] { Make.Obj("LangE", dir, 3, 3, false), Make.Obj("LangC", dir, 3, 3, false) };

        GameObject panel = Make.Obj("Choice", set, 0, 0, false);
        Choice c = panel.AddComponent<Choice>();
        s.aj = c;
        // Setting and Choice hold references to each other.
        c.My_set = s;
        c.ForeGround = Make.Image("ForeGround", panel, null, 0, 1);
        c.CurLevel = Make.Image("CurLevel", panel, null, 0, 3);
        c.scene = Make.Sprites("level_picture_", 7);
        // Seven sprites each, matching the seven entries of ETalk and CTalk.
        c.Level = Make.Sprites("level_thumb_", 7);
        c.Speak = Make.Text("Speak", panel, "", 0, -1);
        c.ETalk = new[] { "Level 1\\nThe tutorial", "Level 2\\nDefend", "Level 3\\nAttack", "Level 4\\nFight", "Level 5\\nScramble", "Level 6\\nProps", "More levels\\nto come" };
        c.CTalk = new[] { "第一关\\n新手教程", "第二关\\n防守", "第三关\\n进攻", "第四关\\n战斗", "第五关\\n争夺", "第六关\\n道具", "更多关卡\\n敬请期待" };
        Make.Clickable("Next", panel, 4, 1);
        Make.Clickable("Back", panel, -4, 1);
        c.ShowDown = Make.Obj("ShowDown", panel);
        Make.Clickable("Yes", c.ShowDown, 0, -2.5f);
        Make.Clickable("Return", panel, 4, -3.5f);
        // These fill the two uiImage slots left empty above, now that ShowDown and panel exist.
        s.uiImage[10] = Make.Image("YesTitle", c.ShowDown, null, 0, -2.5f);
        s.uiImage[11] = Make.Image("ReturnTitle", panel, null, 4, -3.5f);
    }

    static void Pass()
    {
        Make.Camera("MainCamera", 5, "MainCamera");
        GameObject scene = Make.Obj("Scene");
        Meno m = scene.AddComponent<Meno>();
        // lang keeps the two texts' objects, with the English one first.
        m.lang = new[] { Make.Text("Congratulations", scene, "Congratulations! Every level is won.").gameObject,
                         Make.Text("Gongxi", scene, "恭喜通关！").gameObject };
        GameObject credits = Make.UI("Credits");
        credits.AddComponent<AllVector>();
        Make.Text("Names", credits, "The makers");
    }
}
