/*
 * Turns mouse, keyboard and touch input into camera panning, zooming and the placement of units,
 * towers and skills in a scene run by SceneControl. Update sends each frame to AndTouch on iPhone
 * builds and to PCTouch everywhere else, while FixedUpdate refits the UI when the screen width
 * changes and pans at the screen edges. Unit buttons call control.MadeCorps at once; placement
 * buttons only set made, and Create_Item, MouseMove and DealTouch later consume it and reset it to
 * -1. The camera position lives in mapposX/mapposY and is clamped to maxWidth/maxHigh, which
 * AdjustCanvas and LimitView derive from the background bounds and the orthographic size. Init,
 * run on each level load, must come before any input handling because it fetches control and
 * stores the scaled UI rects.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class PlayerResponse : MonoBehaviour
{
    #region 变量声明
    /// <summary>
    /// UI scale factor set in Init: 1.5 on iPhone, 1.2 elsewhere; it is multiplied into the panel
    /// scales and into UIHigh.
    /// </summary>
    protected float scale;
    /// <summary>
    /// SceneControl on the same GameObject, fetched in Init; every build, pause and map-view action
    /// goes through it.
    /// </summary>
    protected SceneControl control;
    public Setting setting;

    /// <summary>
    /// Tracked camera centre; every move writes these first and then copies them into
    /// camera.transform, so the two must stay in step.
    /// </summary>
    [HideInInspector]
    public float mapposX, mapposY;
    public Image Up;
    public Image image;
    public Image map;
    public Camera camera;
    /// <summary>
    /// maxWidth/maxHigh are how far the camera centre may move from 0 (background extent minus half
    /// the view); UIWidth finally holds the side margin in pixels, not a width.
    /// </summary>
    private float maxWidth, maxHigh, UIHigh, UIWidth;
    public GameObject BG;
    /// <summary>
    /// Half extents of the background renderer bounds, measured once in Init.
    /// </summary>
    private float BGY, BGX;

    //撞墙
    private bool movescreen;
    /// <summary>
    /// Edge and key panning ramps from 0.5 and grows by 1.1 per call while below 5, so it can
    /// overshoot slightly, e.g. 4.9 becomes 5.39 and then stops growing.
    /// </summary>
    private float screenmovespeed, StartSpeed = 0.5f, EndSpend = 5, AddSpeed = 1.1f;

    //创建物品相关变量
    protected int made = -1;//死物品索引
    private GameObject Obj;//建造物体
    /// <summary>
    /// Vector3.zero doubles as "not set yet" for FirePoint, so the two-step placement counts as
    /// being on its first step while FirePoint is zero.
    /// </summary>
    private Vector3 Objpos, FirePoint = Vector3.zero;//建造物体位置
    /// <summary>
    /// Static, so every instance shares it and other classes can read it; OnLevelWasLoaded clears
    /// it.
    /// </summary>
    public static Vector3 FireDir = Vector3.zero;//攻击方向
    /// <summary>
    /// True for _clickbutton seconds after a placement button is pressed; AndTouch skips immediate
    /// placement while it is set, so the tap that pressed the button is not also taken as the
    /// target.
    /// </summary>
    private bool isfirstdown;
    /// <summary>
    /// Preview prefabs: Create_Item uses indices 0, 2, 3, 4 and 5, and DealTouch swaps in index 1,
    /// so at least six entries are needed.
    /// </summary>
    public GameObject[] Halo;

    //射线检测
    private Ray ray;
    private RaycastHit[] hitinfo;
    private GameObject obj;

    //摄像机相关变量缩放速度
    private float ScrollSpeed = -10f;
    /// <summary>
    /// Bounds for the orthographic size in LimitView.
    /// </summary>
    public float MaxView = 40f;
    public float MinView = 5f;

    //双击屏幕判定
    private Vector3 lastClick = Vector3.zero;
    /// <summary>
    /// 0 or 1; after a first tap DealTime marks when the double-tap window of ClickInterval closes.
    /// </summary>
    private int ClickNum;
    private float DealTime;
    private float ClickInterval = 0.2f;
    //移动端触控摄像机缩放
    private bool issuofang;
    private float Suofang_Dis;

    /// <summary>
    /// Last seen screen width; FixedUpdate compares against it to detect a resize.
    /// </summary>
    private float ScreenWidth = Screen.width;
    //屏幕分辨率变化调整相关变量
    private float width1 = 1.2f;
    private float high1 = 0.625f;
    /// <summary>
    /// Scaled localScale of image and Up as left by Init, so AdjustCanvas can restore them before
    /// each refit.
    /// </summary>
    private Vector3[] UIRect = new Vector3[2];

    //按钮下落一个周期
    private float downbutton;
    /// <summary>
    /// Length of the window in seconds after a placement button press.
    /// </summary>
    private float _clickbutton = 0.1f;

    //控制方向
    public enum DIRECTION { Left, Right, Up, Down }
    #endregion
    #region 按钮按下

    /// <summary>
    /// 按下设置
    /// </summary>
    public void ResSetting()
    {
        control.ResSet();
    }

    public void ResHelpDir()
    {
        // Run 2 is the state in which Escape calls setting.ResBack; ishelpin picks which of the
        // two entries ResDir opens.
        Scene.Run = 2;
        setting.ishelpin = 1;
        setting.ResDir();
    }

    public void Level0In() 
    {
        Scene.Run = 2;
        setting.ishelpin = 2;
        setting.ResDir();
    }

    /// <summary>
    /// 按下来复兵
    /// </summary>
    public void ResRifle()
    {
        // Unit handlers build at once through MadeCorps and never touch made or the pending
        // placement flow.
        control.MadeCorps(0);
    }

    /// <summary>
    /// 按下快速冲锋兵
    /// </summary>
    public void ResStutterer()
    {
        control.MadeCorps(1);
    }

    /// <summary>
    /// 按下火箭兵
    /// </summary>
    public void ResRocket()
    {
        control.MadeCorps(3);
    }
    /// <summary>
    /// 按下重型坦克
    /// </summary>
    public void ResPanzer()
    {
        control.MadeCorps(4);
    }

    /// <summary>
    /// 按下坦克
    /// </summary>
    public void ResTank()
    {
        control.MadeCorps(5);
    }

    /// <summary>
    /// 按下狙击兵
    /// </summary>
    public void ResSniper()
    {
        control.MadeCorps(6);
    }

    /// <summary>
    /// 按下炮台
    /// </summary>
    public void ResCaptain()
    {
        control.MadeCorps(7);
    }

    /// <summary>
    /// 按下炮台
    /// </summary>
    public void ResAnti_Explosion()
    {
        control.MadeCorps(8);
    }
    /// <summary>
    /// 按下超级坦克兵
    /// </summary>
    public void ResSuperTank()
    {
        control.MadeCorps(9);
    }

    /// <summary>
    /// 按下机枪炮台
    /// </summary>
    public void ResGatling()
    {
        // Indices 10 to 12 are later placed by the raycast branch of DealTouch onto a free "Base"
        // tile.
        made = 10;
        isfirstdown = true;
        downbutton = Time.time + _clickbutton;
    }

    /// <summary>
    /// 按下小炮兵
    /// </summary>
    public void ResPillbox()
    {
        made = 11;
        isfirstdown = true;
        downbutton = Time.time + _clickbutton;
    }

    /// <summary>
    /// 按下毒箭炮台
    /// </summary>
    public void ResPiat()
    {
        made = 12;
        isfirstdown = true;
        downbutton = Time.time + _clickbutton;
    }

    /// <summary>
    /// 按下建造支援模组
    /// </summary>
    public void ResSupport()
    {
        // A nonzero UIUseState slot blocks arming; slots 13 to 17 guard made values 13, 14, 30, 31
        // and 32 in that order.
        if (SceneControl.UIUseState[13] != 0) return;
        made = 13;
        isfirstdown = true;
        downbutton = Time.time + _clickbutton;
    }
    /// <summary>
    /// 吕布出动技能被按下
    /// </summary>
    public void ResPlane()
    {
        if (SceneControl.UIUseState[14] != 0) return;
        made = 14;
        isfirstdown = true;
        downbutton = Time.time + _clickbutton;
    }
    /// <summary>
    /// 速度道具技能
    /// </summary>
    public void ResPropsSpeed()
    {
        if (SceneControl.UIUseState[15] != 0) return;
        //速度加成
        made = 30;
        isfirstdown = true;
        downbutton = Time.time + _clickbutton;
    }
    /// <summary>
    /// 攻击力加成技能
    /// </summary>
    public void ResPropsAtt()
    {
        if (SceneControl.UIUseState[16] != 0) return;
        //攻击力加成
        made = 31;
        isfirstdown = true;
        downbutton = Time.time + _clickbutton;
    }
    /// <summary>
    /// 生命值加成技能
    /// </summary>
    public void ResPropsLife()
    {
        if (SceneControl.UIUseState[17] != 0) return;
        //生命值加成
        made = 32;
        isfirstdown = true;
        downbutton = Time.time + _clickbutton;
    }
    #endregion

    #region 
    /// <summary>
    /// 设置缩放与位置
    /// </summary>
    protected void Init()
    {
        control = GetComponent<SceneControl>();
        // The camera starts at x = y = 0 with its z kept, so mapposX/mapposY start at 0 too.
        camera.transform.position = new Vector3(0, 0, camera.transform.position.z);
        mapposX = camera.transform.position.x;
        mapposY = camera.transform.position.y;
        //设置UI缩放
        if (Application.platform == RuntimePlatform.IPhonePlayer) scale = 1.5f;
        else scale = 1.2f;
        // The compound assignment both rescales the rect and stores the scaled value in UIRect.
        UIRect[0] = (image.rectTransform.localScale *= scale);
        UIRect[1] = (Up.rectTransform.localScale *= scale);
        BGX = BG.GetComponent<Renderer>().bounds.extents.x;
        BGY = BG.GetComponent<Renderer>().bounds.extents.y;
        // Runs last because it reads BGX, BGY and UIRect set above.
        AdjustCanvas();
    }

    /// <summary>
    /// 场景重载
    /// </summary>
    /// <param name="level"></param>
    private void OnLevelWasLoaded(int level)
    {
        // Drops any half-finished two-step placement; FireDir is static and would otherwise carry
        // into the new level.
        FirePoint = Vector3.zero;
        FireDir = Vector3.zero;
        Init();
    }

    /// <summary>
    /// UI大小调整最大值
    /// </summary>
    public void AdjustCanvas()
    {
        // Restoring the stored scales first makes each refit start from the same baseline instead
        // of building on the last fit.
        image.rectTransform.localScale = UIRect[0];
        Up.rectTransform.localScale = UIRect[1];
        float height = Camera.main.orthographicSize;
        float width = Camera.main.orthographicSize * Camera.main.aspect;
        //在摄像机正交视角的情况下设置宽高边界
        maxHigh = BGY - height;
        maxWidth = BGX - width;
        //战场宽高
        UIHigh = image.rectTransform.rect.height * scale;
        UIWidth = image.rectTransform.rect.width * scale * width1;
        //画宽长于屏幕
        if (UIWidth > Screen.width)
        {
            //需缩放
            float fit = Screen.width / (image.rectTransform.rect.width * width1);
            Vector3 fitScale = new Vector3(fit, fit, 1);
            image.rectTransform.localScale = fitScale;
            Up.rectTransform.localScale = fitScale;
            // UIHigh is recomputed from the fitted scale, because the click tests in PCTouch and
            // AndTouch use it.
            UIHigh = image.rectTransform.rect.height * image.rectTransform.localScale.y;
        }
        //调整标题与血条
        Up.rectTransform.localPosition = new Vector3(0, Screen.height * 0.5f - Up.rectTransform.rect.height * Up.rectTransform.localScale.y * 0.75f, 0);
        // The panel centre sits UIHigh * 0.625 above the bottom edge.
        image.rectTransform.localPosition = new Vector3(0, UIHigh * high1 - Screen.height * 0.5f, 0);
        //调整战场左右边界
        UIWidth = (Screen.width - image.rectTransform.rect.width * image.rectTransform.localScale.x) * 0.5f;
    }
    #endregion

    #region 摄像机移动
    /// <summary>
    /// 摄像机移动，往左/往下为正方向
    /// </summary>
    /// <param name="dir"></param>
    protected void MoveCamera(DIRECTION dir)
    {
        // The first call of a pan starts at StartSpeed; later calls speed up until movescreen is
        // cleared elsewhere.
        if (!movescreen)
        {
            movescreen = true;
            screenmovespeed = StartSpeed;
        }
        else if (screenmovespeed < EndSpend)
        {
            screenmovespeed *= AddSpeed;
        }
        // Down and Left decrease the coordinate, Up and Right increase it, each clamped to the
        // current limits.
        switch (dir)
        {
            case DIRECTION.Down:
                mapposY = Mathf.Clamp(mapposY - screenmovespeed, -maxHigh, maxHigh);
                break;
            case DIRECTION.Up:
                mapposY = Mathf.Clamp(mapposY + screenmovespeed, -maxHigh, maxHigh);
                break;
            case DIRECTION.Right:
                mapposX = Mathf.Clamp(mapposX + screenmovespeed, -maxWidth, maxWidth);
                break;
            case DIRECTION.Left:
                mapposX = Mathf.Clamp(mapposX - screenmovespeed, -maxWidth, maxWidth);
                break;
        }
        camera.transform.position = new Vector3(mapposX, mapposY, camera.transform.position.z);
    }

    /// <summary>
    /// 移动端滑动滑动屏幕
    /// </summary>
    /// <param name="offx">屏幕上滑动的位置</param>
    /// <param name="offy">屏幕上滑动的位置</param>
    private void MoveCamera(float offx, float offy)
    {
        // Subtracting the drag delta moves the camera against the finger, so the map follows it;
        // AndTouch passes the delta times 0.06.
        mapposX = Mathf.Clamp(mapposX - offx, -maxWidth, maxWidth);
        mapposY = Mathf.Clamp(mapposY - offy, -maxHigh, maxHigh);
        camera.transform.position = new Vector3(mapposX, mapposY, camera.transform.position.z);
    }
    #endregion

    #region 按照键盘鼠标接收操作
    protected virtual void FixedUpdate()
    {
        // The resize check runs before the Run test, so the UI refits even while paused.
        if (ScreenWidth != Screen.width)
        {
            AdjustCanvas();
            ScreenWidth = Screen.width;
        }
        if (Scene.Run != 0) return;
        //设置屏幕
        Vector3 vp = Camera.main.ScreenToViewportPoint(Input.mousePosition);
        // Only one edge pans per step, and left and bottom are tested first. Clearing movescreen
        // when no edge is touched and no key is held resets the speed ramp.
        if (vp.x <= 0.005f) { MoveCamera(DIRECTION.Left); return; }
        if (vp.y <= 0.005f) { MoveCamera(DIRECTION.Down); return; }
        if (vp.x >= 0.995f) { MoveCamera(DIRECTION.Right); return; }
        if (vp.y >= 0.995f) { MoveCamera(DIRECTION.Up); return; }
        if (!Input.anyKey) movescreen = false;
    }

    /// <summary>
    /// 跟随拖拽
    /// </summary>
    private void MouseMove()
    {
        // Only moves the preview for 13, 14 and 30 to 32; once FirePoint is set the preview stays
        // put and turns to point from FirePoint to the cursor.
        if (Obj != null)
        {
            //箭头
            if (made == 13 || made == 14 || (made >= 30 && made <= 32))
            {
                Objpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Objpos.z = 0;
                if (FirePoint != Vector3.zero) Obj.transform.up = (Objpos - FirePoint).normalized;
                else Obj.transform.position = Objpos;
            }
        }
    }

    /// <summary>
    /// 操作处理(最后触发操作模块)
    /// </summary>
    /// <param name="input">触碰的位置</param>
    protected virtual void DealTouch(Vector3 input)
    {
        // A zero selectpos means nothing to build, so the MadeTower call at the end is skipped.
        Vector3 selectpos = Vector3.zero;
        //支援 
        if (made == 13 || (made >= 30 && made <= 32))
        {
            // For 13 and 30 to 32 the world point under the touch is the target, and the preview
            // is removed.
            selectpos = Camera.main.ScreenToWorldPoint(input);
            selectpos.z = 0;
            Destroy(Obj);
            Obj = null;
        }
        //防空炮
        else if (made == 14)
        {
            // Index 14 takes two calls: the first records FirePoint and swaps the preview for
            // Halo[1]; the second sets FireDir and builds. The early return keeps made at 14 in
            // between.
            if (FirePoint == Vector3.zero)
            {
                //设置飞机中心
                FirePoint = Camera.main.ScreenToWorldPoint(input);
                FirePoint.z = 0;
                Destroy(Obj);
                Obj = Instantiate(Halo[1], Objpos, Quaternion.identity);
            }
            else
            {
                //设置攻击方向
                FireDir = Camera.main.ScreenToWorldPoint(input);
                FireDir.z = 0;
                // If both points are equal, the direction falls back to one unit along the
                // preview's up vector.
                if (FireDir == FirePoint) FireDir = FirePoint + Obj.transform.up;
                Destroy(Obj);
                Obj = null;
                // MadeTower runs while FireDir still holds the direction; both are cleared right
                // after.
                control.MadeTower(made, FirePoint);
                //重置
                FirePoint = Vector3.zero;
                FireDir = Vector3.zero;
                made = -1;
                ClickNum = 0;
            }
            return;
        }
        else
        {
            // Used for 10 to 12 and for no pending item; the last "Base" hit wins, and every
            // "Player" hit's position is collected.
            ray = Camera.main.ScreenPointToRay(input);
            hitinfo = Physics.RaycastAll(ray);
            Vector3 Ppos = Vector3.zero; bool isp = false;
            List<Vector3> ProList = new List<Vector3>();
            for (int i = 0; i < hitinfo.Length; i++)
            {
                obj = hitinfo[i].collider.gameObject;
                if (obj.tag == "Base") { isp = true; Ppos = obj.transform.position; }
                else if (obj.tag == "Player") ProList.Add(obj.transform.position);
            }
            //是否选择了能建造的格子枪
            if (isp && made != -1)
            {
                //判定能不能建造图块
                foreach (Vector3 item in ProList)
                {
                    // A tile is occupied when a Player object sits at exactly the tile's position,
                    // e.g. a base at (3,2,0) and a player at (3,2,0) block the build.
                    if (Ppos == item) { isp = false; break; }
                }
                if (isp) selectpos = Ppos;
            }
        }
        //操作
        if (selectpos != Vector3.zero) control.MadeTower(made, selectpos);
        //重置
        made = -1; ClickNum = 0;
    }

    /// <summary>
    /// 根据键盘做相应的操作
    /// </summary>
    protected virtual void DealKey()
    {
        #region 单击按键下
        // One key from this chain per frame; keys 1 to 9 and the main-row or keypad digits map to
        // the same handler.
        if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1))
            ResRifle();
        else if (Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2))
            ResStutterer();
        else if (Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3))
            ResRocket();
        else if (Input.GetKeyDown(KeyCode.Alpha4) || Input.GetKeyDown(KeyCode.Keypad4))
            ResPanzer();
        else if (Input.GetKeyDown(KeyCode.Alpha5) || Input.GetKeyDown(KeyCode.Keypad5))
            ResTank();
        else if (Input.GetKeyDown(KeyCode.Alpha6) || Input.GetKeyDown(KeyCode.Keypad6))
            ResSniper();
        else if (Input.GetKeyDown(KeyCode.Alpha7) || Input.GetKeyDown(KeyCode.Keypad7))
            ResCaptain();
        else if (Input.GetKeyDown(KeyCode.Alpha8) || Input.GetKeyDown(KeyCode.Keypad8))
            ResAnti_Explosion();
        else if (Input.GetKeyDown(KeyCode.Alpha9) || Input.GetKeyDown(KeyCode.Keypad9))
            ResSuperTank();
        else if (Input.GetKeyDown(KeyCode.F1))
            ResGatling();
        else if (Input.GetKeyDown(KeyCode.F2))
            ResPillbox();
        else if (Input.GetKeyDown(KeyCode.F3))
            ResPiat();
        else if (Input.GetKeyDown(KeyCode.F4))
            ResSupport();
        else if (Input.GetKeyDown(KeyCode.F5))
            ResPlane();

        // A separate chain, so F6 to F8 can fire in the same frame as the keys above; panning is
        // only checked when none of F6 to F8 was pressed, and a released pan key clears movescreen
        // only when no pan key is still held.
        if (Input.GetKeyDown(KeyCode.F6))
            ResPropsSpeed();
        else if (Input.GetKeyDown(KeyCode.F7))
            ResPropsAtt();
        else if (Input.GetKeyDown(KeyCode.F8))
            ResPropsLife();
        #endregion
        #region 长按按键下
        else if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
            MoveCamera(DIRECTION.Up);
        else if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
            MoveCamera(DIRECTION.Down);
        else if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
            MoveCamera(DIRECTION.Left);
        else if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
            MoveCamera(DIRECTION.Right);
        else if (Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.RightArrow))
            movescreen = false;
        #endregion

    }

    /// <summary>
    /// 地图中选择当前地图方向
    /// </summary>
    private void TouchRoad()
    {
        // Raycasts from control.AllviewCamera0 and acts only on the first "RoadTag" hit in the
        // array returned.
        ray = control.AllviewCamera0.ScreenPointToRay(Input.mousePosition);
        hitinfo = Physics.RaycastAll(ray);
        for (int i = 0; i < hitinfo.Length; i++)
        {
            obj = hitinfo[i].collider.gameObject;
            if (obj.tag == "RoadTag")
            {
                obj.GetComponent<RoadArrow>().Choise();
                return;
            }
        }
    }

    protected void PCTouch()
    {
        // Escape acts by Run state: 0 opens settings, 2 goes back from setting, BePause resumes,
        // 10 leaves map view; it needs control.isescup, which is set true here on release.
        if (control.isescup && Input.GetKeyDown(KeyCode.Escape))
        {
            switch (Scene.Run)
            {
                case 0:
                    ResSetting();
                    break;
                case 2:
                    setting.ResBack();
                    break;
                case PauseType.BePause:
                    control.ResBack();
                    break;
                case 10:
                    control.QuitMapView();
                    break;
            }
        }
        else if (Input.GetKeyUp(KeyCode.Escape))
        {
            control.isescup = true;
        }
        // While Run is 10 a left click selects a road arrow.
        if (Scene.Run == 10 && Input.GetMouseButtonDown(0))
        {
            TouchRoad();
        }
        // Outside Run 0 only P (resume) and M (leave map view) work; zoom, clicks and DealKey are
        // skipped.
        if (Scene.Run != 0)
        {
            if (Scene.Run == PauseType.BePause && Input.GetKeyDown(KeyCode.P))
            {
                control.ResBack();
            }
            if (Scene.Run == 10 && Input.GetKeyDown(KeyCode.M))
            {
                control.QuitMapView();
            }
            return;
        }
        // Runs every frame in Run 0; LimitView ignores tiny changes.
        LimitView(Input.GetAxis("Mouse ScrollWheel") * ScrollSpeed);
        if (Input.GetKeyDown(KeyCode.P))
            control.Pause();
        else if (Input.GetKeyDown(KeyCode.M))
            control.IntoMapView();
        else if (Input.GetMouseButtonDown(0))
        {
            // A click counts as battlefield when it falls below UIHigh * 0.125, above UIHigh *
            // 1.125 or in a side margin; a click on the panel area cancels the pending item.
            if (Input.mousePosition.y < UIHigh * 0.125f || Input.mousePosition.y > UIHigh * 1.125f || Input.mousePosition.x <= UIWidth || Input.mousePosition.x > Screen.width - UIWidth)
                DealTouch(Input.mousePosition);
            else
                CancleMade();
        }
        //右键取消
        else if (Input.GetMouseButtonDown(1))
            CancleMade();
        // Runs whatever the mouse branch did, so keys and clicks can both act in one frame.
        DealKey();
    }
    #endregion
    /// <summary>
    /// 限定视角
    /// </summary>
    private void LimitView(float change)
    {
        // Dead zone: a scroll change within ±0.001 leaves the camera as it is.
        if (change > -0.001f && change < 0.001f) return;

        float tempsize = Camera.main.orthographicSize;//记录之前
        Camera.main.orthographicSize = Mathf.Clamp(Camera.main.orthographicSize + change, MinView, MaxView);
        float mheight = Camera.main.orthographicSize;
        float mwidth = Camera.main.orthographicSize * Camera.main.aspect;

        // World edges of the view at the new size, from the current centre.
        float up = mapposY + mheight;
        float down = mapposY - mheight;
        float left = mapposX - mwidth;
        float right = mapposX + mwidth;

        // If zooming pushed the view past the background, the camera is pulled toward the centre
        // and then clamped to limits derived from the previous zoom.
        if (up > BGY || down < -BGY || right > BGX || left < -BGX)
        {
            Vector3 campos = Camera.main.transform.position;
            // Example: camera x 10 with a half view width of 8 moves to x 6; y moves by an eighth
            // of the half view height.
            if (campos.x < 0) campos.x = campos.x + mwidth / 2;
            else if (campos.x > 0) campos.x = campos.x - mwidth / 2;
            if (campos.y < 0) campos.y = campos.y + mheight / 8;
            else if (campos.y > 0) campos.y = campos.y - mheight / 8;
            //超过
            if (Camera.main.orthographicSize >= MaxView)
                Camera.main.orthographicSize = MaxView;
            campos.x = Mathf.Clamp(campos.x, -maxWidth, maxWidth);
            campos.y = Mathf.Clamp(campos.y, -maxHigh, maxHigh);

            mapposX = campos.x; mapposY = campos.y;
            Camera.main.transform.position = campos;
            mheight = Camera.main.orthographicSize;
            mwidth = Camera.main.orthographicSize * Camera.main.aspect;
        }
        // Limits are refreshed for the new size, e.g. BGX 30 with a half view width of 15 gives
        // maxWidth 15.
        maxHigh = BGY - mheight;
        maxWidth = BGX - mwidth;
    }

    /// <summary>
    /// 取消创建物品
    /// </summary>
    private void CancleMade()
    {
        // Removes the preview and any stored first point of the two-step placement; made is reset
        // to -1 in every case.
        if (Halo != null)
        {
            Destroy(Obj);
            Obj = null;
            if (FirePoint != Vector3.zero)
            {
                FirePoint = Vector3.zero;
                FireDir = Vector3.zero;
            }
        }
        made = -1;
    }
    /// <summary>
    /// 双击等待
    /// </summary>
    /// <returns></returns>
    IEnumerator _MyWait()
    {
        // Waits ClickInterval, then handles the mouse position at that moment, not where the tap
        // began.
        yield return new WaitForSeconds(ClickInterval);
        DealTouch(Input.mousePosition);
    }
    /// <summary>
    /// 创建物品
    /// </summary>
    private void Create_Item()
    {
        // Spawns one preview for the pending item; the Obj null checks stop repeated taps from
        // stacking previews, and 10 to 12 get none.
        if (made == 13)//支援
        {
            if (Obj == null)
            {
                Objpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Objpos.z = 0;
                Obj = Instantiate(Halo[0], Objpos, Quaternion.identity);
            }
        }
        else if (made == 14)//防空炮
        {
            if (Obj == null)
            {
                Objpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Objpos.z = 0;
                // The first step of index 14 shows Halo[5]; DealTouch swaps it for Halo[1] once
                // FirePoint is chosen.
                Obj = Instantiate(Halo[5], Objpos, Quaternion.identity);
            }
        }
        else if (made == 30)//速度加成
        {
            if (Obj == null)
            {
                Objpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Objpos.z = 0;
                Obj = Instantiate(Halo[2], Objpos, Quaternion.identity);
            }
        }
        else if (made == 31)//攻击力加成
        {
            if (Obj == null)
            {
                Objpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Objpos.z = 0;
                Obj = Instantiate(Halo[3], Objpos, Quaternion.identity);
            }
        }
        else if (made == 32)//生命值道具
        {
            if (Obj == null)
            {
                Objpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Objpos.z = 0;
                Obj = Instantiate(Halo[4], Objpos, Quaternion.identity);
            }
        }
    }

    /// <summary>
    /// 手机触屏处理
    /// </summary>
    private void AndTouch()
    {
        // Same Escape handling as PCTouch.
        if (control.isescup && Input.GetKeyDown(KeyCode.Escape))
        {
            switch (Scene.Run)
            {
                case 0:
                    ResSetting();
                    break;
                case 2:
                    setting.ResBack();
                    break;
                case PauseType.BePause:
                    control.ResBack();
                    break;
                case 10:
                    control.QuitMapView();
                    break;
            }
        }
        else if (Input.GetKeyUp(KeyCode.Escape))
        {
            control.isescup = true;
        }
        //检测屏幕操作
        if (Input.touchCount == 0)//没有触碰
        {

            //自动取消双击延时操作
            if (made == -1 && ClickNum == 1 && Time.time > DealTime)
                ClickNum = 0;
            // With no touches, an open single-tap window expires once DealTime passes, but only if
            // nothing is pending.
            return;
        }

        // With two or more touches nothing below runs.
        if (Input.touchCount == 1)//单指触控
        {
            if (Input.touches[0].phase == TouchPhase.Began)//开始触碰
            {
                if (Scene.Run == 10)
                {
                    TouchRoad();
                    return;
                }
                // Taps are ignored unless the game is running or paused.
                if (Scene.Run != 0 && Scene.Run != PauseType.BePause) return;
                #region UI特定地方
                // Same battlefield test as PCTouch.
                if (Input.mousePosition.y < UIHigh * 0.125f || Input.mousePosition.y > UIHigh * 1.125f || Input.mousePosition.x <= UIWidth || Input.mousePosition.x > Screen.width - UIWidth)
                {
                    //双击操作
                    //是否指点击
                    if (ClickNum == 1)
                    {
                        //选择菜单中的操作
                        if (made != -1)
                        {
                            // Second tap with an item pending: the preview follows, and placement
                            // runs after ClickInterval.
                            MouseMove();
                            StartCoroutine(_MyWait());
                            return;
                        }
                        //暂停倍速
                        else if (Scene.Run == 0 && Time.time <= DealTime)
                        {                
                            // A double tap within the window pauses when running and resumes when
                            // paused.
                            ClickNum = 0;
                            control.Pause();
                        }
                        else if (Scene.Run == PauseType.BePause && Time.time <= DealTime)
                        {
                            ClickNum = 0;//清空操作
                            control.ResBack();
                        }
                    }
                    //单击判定，让用户明白选择的哪一项技能
                    else if (ClickNum == 0)
                    {
                        // First tap opens the double-tap window.
                        DealTime = Time.time + ClickInterval;
                        ClickNum = 1;
                        //等待双击完成
                        if (!isfirstdown && made != -1)
                        {
                            // Once the button window has passed, a single tap places at once: 13
                            // and 30 to 32 finish here, and 14 records FirePoint.
                            Create_Item();
                            MouseMove();
                            DealTouch(Input.mousePosition);
                        }
                    }
                    return;

                }
                else if (ClickNum == 1)
                {
                    // A tap on the panel area after a first tap closes the double-tap window.
                    ClickNum = 0;
                    return;
                }
                //在游戏中UI特定之外取消技能
                else if (made != -1)
                {
                    // A panel-area tap with an item pending and no open window cancels it.
                    CancleMade();
                    return;
                }
                #endregion
            }
            //检测单指移动
            else if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                //移动摄像机
                MoveCamera(Input.GetTouch(0).deltaPosition.x * 0.06f, Input.GetTouch(0).deltaPosition.y * 0.06f);
            }
            // Moves or other phases of a single touch stop here.
            return;
        }
    }
    // Update is called once per frame
    private void Update()
    {
        // Run -1 turns off all input handling, including the button window below.
        if (Scene.Run == -1) return;
        if (Application.platform == RuntimePlatform.IPhonePlayer) AndTouch();
        else PCTouch();
        #region 按钮下降
        // Clears isfirstdown once _clickbutton seconds have passed since the button press.
        if (isfirstdown && Time.time >= downbutton)
        {
            isfirstdown = false;
            downbutton = Time.time + _clickbutton;
        }
        #endregion
    }
}
