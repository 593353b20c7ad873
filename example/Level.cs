/*
 * Builds the six level scenes on demand. Register adds one scene per level, and each build makes
 * the cameras, the controller for that level's mode, the road map, the play UI, the unit and item
 * prefabs, and finally the mode's waves and rules. The helpers share the static controller sc and
 * the prefab fields wreck, shell and tankShell. Build must therefore assign sc before any helper
 * runs, and Prefabs fills those fields before the units that read them. Map comes before UI, which
 * looks up the Map object, and Mode runs last because it finds the Canvas and both HQs by name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level scenes: one small map shared by all levels (a road forking in two between the HQs),
/// the play UI, the prefabs, and one mode a level: level0 and level1 Def (level0 the tutorial),
/// level2 Att, level3 Fight, level4 Scramble, level5 AddProps.
/// </summary>
public static class Level
{
    public static void Register()
    {
        for (int i = 0; i < 6; i++)
        {
            // Copies the loop variable so each scene's lambda builds its own level; capturing i
            // directly would give every lambda the final value 6.
            int level = i;
            Engine.AddScene("level" + level, () => Build(level));
        }
    }

    /// <summary>
    /// The controller of the level being built. Every helper below writes into it, and Arrow,
    /// DefencePoint, Wave, StrongHold and the map triggers hand it to the components they create.
    /// </summary>
    static SceneControl sc;
    /// <summary>
    /// One clip object shared by the AudioSource of every unit built through Body.
    /// </summary>
    static AudioClip shot = new AudioClip("shot", 0.3f);

    static void Build(int level)
    {
        Camera main = Make.Camera("MainCamera", 5, "MainCamera");
        Camera map = Make.Camera("MapCamera", 12, "Untagged", false);
        GameObject scene = Make.Obj("Scene");
        // Levels 0 and 1 use Def, 2 Att, 3 Fight, 4 Scramble and 5 AddProps; the final cast gives
        // the conditional chain a common SceneControl type.
        sc = level <= 1 ? scene.AddComponent<Def>()
            : level == 2 ? scene.AddComponent<Att>()
            : level == 3 ? scene.AddComponent<Fight>()
            : level == 4 ? scene.AddComponent<Scramble>()
            : (SceneControl)scene.AddComponent<AddProps>();
        PlayerResponse player = scene.AddComponent<PlayerResponse>();
        ChoiceRoad choice = scene.AddComponent<ChoiceRoad>();
        scene.AddComponent<AudioSource>();
        sc.AllviewCamera = map.gameObject;
        sc.AllviewCamera0 = map;
        sc.C_ChoiceRoad = choice;
        sc.BGMusic = new[] { new AudioClip("battle_music_0", 20), new AudioClip("battle_music_1", 25) };
        sc.uiImage = new[] { Make.Image("LevelTitle", null, null, 0, 4.5f) };
        sc.EPic = new[] { new Sprite("level" + level + "_title_en") };
        sc.CPic = new[] { new Sprite("level" + level + "_title_cn") };
        GameObject music = Make.Obj("Ambience");
        music.AddComponent<AudioSource>();
        sc.MusicObj = new[] { music };

        Map(choice);
        UI(player, level);
        Prefabs(player);
        player.camera = main;
        player.MaxView = 11;
        player.MinView = 3;
        Mode(scene, level);
    }

    /// <summary>
    /// A road point: a trigger of radius 0.5 whose SupportAI has two child points, Aim 4 units to
    /// the right and Target on the point itself.
    /// </summary>
    static GameObject Waypoint(string name, float x, float y)
    {
        GameObject g = Make.Trigger(name, null, x, y, 0.5f);
        SupportAI s = g.AddComponent<SupportAI>();
        s.Weight = 1;
        s.Child = new[] { Make.Obj(name + "Aim", g, 4, 0).transform, Make.Obj(name + "Target", g).transform };
        return g;
    }

    /// <summary>
    /// A road branch: a RoadTag collider of radius 1, a sprite with green, grey and yellow as its
    /// three colours, and the waypoints it passes in the given order. Its defence list starts
    /// empty, so arrows without a defence point still carry an array.
    /// </summary>
    static RoadArrow Arrow(string name, float x, float y, int type, params GameObject[] road)
    {
        GameObject g = Make.Obj(name, null, x, y);
        g.tag = "RoadTag";
        g.AddComponent<SphereCollider>().radius = 1;
        RoadArrow a = g.AddComponent<RoadArrow>();
        a.RoadType = type;
        a.Arraw = g.AddComponent<SpriteRenderer>();
        a.ChoiceColor = new Color(0, 1, 0);
        a.UnchoiceColor = new Color(0.5f, 0.5f, 0.5f);
        a.CouldchoiceColor = new Color(1, 1, 0);
        a.Road = System.Array.ConvertAll(road, w => w.transform);
        a._Define = new Define[0];
        a.SC = sc;
        return a;
    }

    /// <summary>
    /// Three slots sit 0.5 apart at x -0.5, 0 and 0.5 and height slotY, matching Contain = 3. The
    /// arrow's defence list is replaced rather than extended, so a second point on the same arrow
    /// would take the first one's place.
    /// </summary>
    static Define DefencePoint(string name, RoadArrow arrow, int index, float x, float y, float slotY)
    {
        GameObject g = Make.Trigger(name, null, x, y, 1);
        Define d = g.AddComponent<Define>();
        d.Arrow = arrow;
        d.Index = index;
        d.SC = sc;
        d.Contain = 3;
        for (int i = 0; i < 3; i++) d.DefineTrans.Add(Make.Obj(name + "Slot" + i, g, (i - 1) * 0.5f, slotY).transform);
        arrow._Define = new[] { d };
        return d;
    }

    /// <summary>
    /// The road forms a diamond: Begin forks to Up and Down, both join End, and the Father arrays
    /// hold the reverse links. InitWay starts the route on the upper branch, and each branch gets
    /// one defence point at its middle waypoint, (0, 5) or (0, -5).
    /// </summary>
    static void Map(ChoiceRoad choice)
    {
        GameObject bg = Make.Obj("Map");
        bg.AddComponent<SpriteRenderer>().bounds = new Bounds(new Vector3(40, 24, 0));
        // Begin's road type combines 1 with two StopType flags by bitwise OR; Up and Down use 0
        // and End uses 2.
        RoadArrow begin = Arrow("Begin", -12, 0, 1 | RoadTypeEnum.StopType.Whole | RoadTypeEnum.StopType.Selfish,
            Waypoint("B0", -14, 0), Waypoint("B1", -10, 0));
        RoadArrow up = Arrow("Up", 0, 3, 0, Waypoint("U0", -6, 4), Waypoint("U1", 0, 5), Waypoint("U2", 6, 4));
        RoadArrow down = Arrow("Down", 0, -3, 0, Waypoint("D0", -6, -4), Waypoint("D1", 0, -5), Waypoint("D2", 6, -4));
        RoadArrow end = Arrow("End", 12, 0, 2, Waypoint("E0", 10, 0), Waypoint("E1", 14, 0));
        begin.Children = new[] { up, down };
        begin.Father = new RoadArrow[0];
        up.Children = down.Children = new[] { end };
        up.Father = down.Father = new[] { begin };
        end.Children = new RoadArrow[0];
        end.Father = new[] { up, down };
        choice.Begin = begin;
        choice.End = end;
        choice.InitWay = new List<RoadArrow> { begin, up };
        sc.Road = new[] { begin, up, down, end };
        DefencePoint("DefenceUp", up, 1, 0, 5, 0.5f);
        DefencePoint("DefenceDown", down, 1, 0, -5, -0.5f);
        // Three build spots named from their coordinates, each tagged Base with a collider of
        // radius 0.5.
        foreach (var cell in new[] { (-6f, 1.5f), (-3f, 1.5f), (-6f, -1.5f) })
        {
            GameObject b = Make.Obj("Base" + cell.Item1 + "_" + cell.Item2, null, cell.Item1, cell.Item2);
            b.tag = "Base";
            b.AddComponent<SphereCollider>().radius = 0.5f;
        }
        // Only the player HQ gets BeAttacked, with a hidden alarm image and a looping siren source
        // that starts disabled.
        sc.BAtt = HQ("PlayerHQ", true).AddComponent<BeAttacked>();
        sc.BAtt.Alarm = Make.Image("Alarm", null, "alarm", 0, 4, false).gameObject;
        sc.BAtt.myaudio = Make.Obj("Siren").AddComponent<AudioSource>();
        sc.BAtt.myaudio.clip = new AudioClip("siren", 1);
        sc.BAtt.myaudio.loop = true;
        sc.BAtt.myaudio.enabled = false;
        sc.BAtt.myaudio.Play();
        HQ("EnemyHQ", false);
        Make.Trigger("WarningLine", null, 8, 0, 4.5f).AddComponent<WarningLine>().SC = sc;
        Make.Trigger("RecycleEdge", null, 0, 26, 13).AddComponent<Recycle>();
    }

    /// <summary>
    /// The wreck prefab is made first and flagged as an HQ wreck. The HQ stands at x -15.5 for the
    /// player or 15.5 for the enemy, with 1000 or 1500 HP and no armour.
    /// </summary>
    static GameObject HQ(string name, bool player)
    {
        GameObject wreck = Wreck(name + "Wreck");
        wreck.GetComponent<DestroyUnit>().isHQ = true;
        GameObject g = Body(name, player, player ? -15.5f : 15.5f, 0);
        Unit u = g.GetComponent<Unit>();
        u.isHQ = true;
        u.uType = UnitType.Unit_Type.HQ;
        u.HP = player ? 1000 : 1500;
        u.Armored = 0;
        u.destroyPre = wreck;
        return g;
    }

    /// <summary>A unit's object: body collider, a trigger the size of its range, sound, animation, turret.</summary>
    static GameObject Body(string name, bool player, float x = 0, float y = 0, float range = 0.8f)
    {
        GameObject g = Make.Obj(name, null, x, y);
        g.tag = player ? "Player" : "Enemy";
        Unit u = g.AddComponent<Unit>();
        // Camp is 1 for the player and -1 for the enemy, and each side targets the other side's
        // tag.
        u.Camp = player ? 1 : -1;
        u.TargetTag = player ? "Enemy" : "Player";
        u.Range = range;
        g.AddComponent<SphereCollider>().radius = 0.3f;
        SphereCollider t = g.AddComponent<SphereCollider>();
        t.isTrigger = true;
        t.radius = range;
        g.AddComponent<Rigidbody>();
        u.Sound = g.AddComponent<AudioSource>();
        u.Sound.clip = shot;
        u.animator = g.AddComponent<Animator>();
        // Entry 3 of the animator's event table names the two methods; Tank copies the same entry
        // onto its turret animator.
        u.animator.events[3] = new[] { "CreateAmmo", "StopAtt" };
        GameObject rotate = Make.Obj("RotatePart", g);
        u.RotatePart = rotate.transform;
        // The fire point is a child of RotatePart, 0.5 below it, so it turns with that part.
        u.FirePoint = Make.Obj("FirePoint", rotate, 0, -0.5f).transform;
        return g;
    }

    /// <summary>
    /// isTurret is set exactly when a debris prefab is passed, which happens only for the three
    /// tower turrets.
    /// </summary>
    static GameObject Wreck(string name, GameObject debris = null)
    {
        GameObject g = Make.Obj(name);
        g.AddComponent<Animator>();
        DestroyUnit d = g.AddComponent<DestroyUnit>();
        d.lastTime = 25;
        d.isTurret = debris != null;
        d.debris = debris;
        return Engine.Prefab(g);
    }

    /// <summary>
    /// A projectile prefab with a 0.2 trigger and speed 12. Passing an explosion prefab sets
    /// isBoom, with blast distance 1.5; in Prefabs only TankShell gets one.
    /// </summary>
    static GameObject Shell(string name, GameObject boom = null)
    {
        GameObject g = Make.Trigger(name, null, 0, 0, 0.2f);
        Ammo a = g.AddComponent<Ammo>();
        a.MoveSpeed = 12;
        a.isBoom = boom != null;
        a.fireEffect = boom;
        a.BoomDIS = 1.5f;
        return Engine.Prefab(g);
    }

    /// <summary>
    /// Shared prefabs made at the start of Prefabs and read by Soldier, Tank, Tower, SuperTank and
    /// Marker; each build overwrites them.
    /// </summary>
    static GameObject wreck, shell, tankShell;

    /// <summary>
    /// Every unit made here has AttTime 1, the shared wreck and the plain shell. Speed 0 with moves
    /// false, as the tower turrets use, gives a unit that cannot move.
    /// </summary>
    static GameObject Soldier(string name, int tag, bool player, int hp, int armour, int att, float range, float speed, int money,
        UnitType.Unit_Type type = UnitType.Unit_Type.Soldier, bool moves = true)
    {
        GameObject g = Body(name, player, 0, 0, range);
        Unit u = g.GetComponent<Unit>();
        u.tag = tag;
        u.HP = hp;
        u.Armored = armour;
        u.Att = att;
        u.AttTime = 1;
        u.MoveSpeed = speed;
        u.isCanMoveUnit = moves;
        u.Money = money;
        u.uType = type;
        u.destroyPre = wreck;
        u._AmmoEffect = shell;
        return Engine.Prefab(g);
    }

    /// <summary>
    /// A player Soldier with armour 30, attack 60, range 3, speed 2 and cost 150. Its firing moves
    /// to a Turret child: the unit takes the turret's animator and loses its own ammo prefab, while
    /// TankAni holds TankShell and the unit's fire point.
    /// </summary>
    static GameObject Tank(string name, int tag, int hp)
    {
        GameObject g = Soldier(name, tag, true, hp, 30, 60, 3, 2, 150);
        Unit u = g.GetComponent<Unit>();
        GameObject turret = Make.Obj("Turret", g);
        TankAni t = turret.AddComponent<TankAni>();
        t.animator = turret.AddComponent<Animator>();
        t.animator.events[3] = new[] { "CreateAmmo", "StopAtt" };
        t._AmmoEffect = tankShell;
        t._AmmoPos = u.FirePoint;
        t.unit = u;
        u.animator = t.animator;
        u._AmmoEffect = null;
        return g;
    }

    /// <summary>
    /// A buildable object rather than a Unit: UnitBuild holds the turret unit prefab in unitPre,
    /// with build time 50 and cost 50.
    /// </summary>
    static GameObject Tower(string name, int tag, GameObject turret)
    {
        GameObject g = Make.Obj(name);
        g.tag = "Player";
        g.AddComponent<SphereCollider>().radius = 0.4f;
        g.AddComponent<Animator>();
        g.AddComponent<AudioSource>();
        UnitBuild b = g.AddComponent<UnitBuild>();
        b.tag = tag;
        b.unitPre = turret;
        b.buildTime = 50;
        b.destroyPre = wreck;
        b.Money = 50;
        return Engine.Prefab(g);
    }

    /// <summary>
    /// The trigger radius and DIS share the value dis; player records the side.
    /// </summary>
    static GameObject Item(string name, PropsType.ItemType type, int val, int time, float dis, bool player)
    {
        GameObject g = Make.Trigger(name, null, 0, 0, dis);
        g.AddComponent<Animator>();
        g.AddComponent<AudioSource>();
        ItemIntensify i = g.AddComponent<ItemIntensify>();
        i.thisType = type;
        i.Val = val;
        i.CETime = time;
        i.DIS = dis;
        i.player = player;
        return Engine.Prefab(g);
    }

    /// <summary>
    /// Its strafe is an Item prefab of type Strafe with value 15, time 60 and radius 1.5, for the
    /// plane's own side. The Hull child carries the Recycle tag and a 0.5 collider.
    /// </summary>
    static GameObject Plane(string name, bool player)
    {
        GameObject g = Make.Obj(name);
        g.tag = "Plane";
        g.AddComponent<AudioSource>();
        AirPlane p = g.AddComponent<AirPlane>();
        p.FlySpeed = 8;
        p.musicClip = new[] { new AudioClip("engine", 2), new AudioClip("strafe", 1) };
        p.AttEffectPre = Item(name + "Strafe", PropsType.ItemType.Strafe, 15, 60, 1.5f, player);
        p.AttEffectPos = Make.Obj("Gun", g).transform;
        GameObject hull = Make.Obj("Hull", g);
        hull.tag = "Recycle";
        hull.AddComponent<SphereCollider>().radius = 0.5f;
        return Engine.Prefab(g);
    }

    /// <summary>
    /// Fills the 33-slot sc.Obj table. Slots 0–9 are player units, 10–12 towers, 13 and 14 the
    /// player strike and plane, 15–24 enemies, 28 and 29 the enemy strike and plane, and 30–32
    /// props. Slots 25–27 stay null, and UI marks exactly those three as not Useful.
    /// </summary>
    static void Prefabs(PlayerResponse player)
    {
        GameObject boom = Make.Trigger("Boom", null, 0, 0, 1.5f);
        boom.tag = "Boom";
        boom.AddComponent<AudioSource>();
        boom.AddComponent<Boom>();
        boom.AddComponent<Animator>();
        boom.AddComponent<DestroyUnit>().lastTime = 25;
        Engine.Prefab(boom);
        wreck = Wreck("Wreck");
        shell = Shell("Shell");
        tankShell = Shell("TankShell", boom);
        var obj = new GameObject[33];
        obj[0] = Soldier("Rifle", 0, true, 100, 10, 40, 2.5f, 3, 50);
        obj[1] = Soldier("Stutterer", 1, true, 80, 5, 30, 2.5f, 4, 60);
        obj[2] = Soldier("Grenadier", 2, true, 100, 10, 45, 2.5f, 3, 70);
        obj[3] = Soldier("Rocket", 3, true, 90, 10, 60, 3, 3, 80);
        obj[4] = Soldier("Panzer", 4, true, 300, 40, 70, 3, 2, 150);
        obj[5] = Tank("Tank", 5, 250);
        obj[6] = Soldier("Sniper", 6, true, 70, 5, 80, 4, 3, 90);
        obj[7] = Soldier("Captain", 7, true, 150, 20, 50, 3, 3, 120);
        obj[8] = Soldier("AntiExplosion", 8, true, 200, 35, 40, 2.5f, 2.5f, 140);
        obj[9] = SuperTank();
        obj[10] = Tower("Gatling", 10, Soldier("GatlingTurret", 10, true, 300, 20, 30, 3, 0, 100, UnitType.Unit_Type.Build, false));
        obj[11] = Tower("Pillbox", 11, Soldier("PillboxTurret", 11, true, 350, 25, 50, 3, 0, 120, UnitType.Unit_Type.Build, false));
        obj[12] = Tower("Piat", 12, Soldier("PiatTurret", 12, true, 300, 20, 60, 3.5f, 0, 150, UnitType.Unit_Type.Build, false));
        // Each tower's turret unit swaps the shared wreck for its own, TurretWreck10 to
        // TurretWreck12, each with a debris prefab.
        foreach (int t in new[] { 10, 11, 12 })
            obj[t].GetComponent<UnitBuild>().unitPre.GetComponent<Unit>().destroyPre = Wreck("TurretWreck" + t, Engine.Prefab(Make.Obj("Debris")));
        obj[13] = Item("Strike", PropsType.ItemType.FireSupport, 20, 25, 2, true);
        obj[14] = Plane("PlayerPlane", true);
        string[] enemies = { "EnemyRifle", "EnemyRunner", "EnemyRocket", "EnemyHeavy", "EnemyTank", "EnemySniper",
                             "SuperRifle", "SuperRocket", "SuperHeavy", "SuperCommander" };
        // Enemy stats step by slot. Slots 15–18 get 100 HP, armour 10, attack 40, cost 50 and type
        // Player. Slots 19–20 get 250 HP, armour 30, attack 40 and cost 120. Slots 21–24 get 300
        // HP, armour 30, attack 60 and cost 120, and slots 19–24 use type Soldier. For example,
        // slot 20, EnemySniper, gets 250 HP and attack 40.
        for (int i = 15; i < 25; i++)
            obj[i] = Soldier(enemies[i - 15], i, false, i < 19 ? 100 : i < 21 ? 250 : 300, i < 19 ? 10 : 30, i < 21 ? 40 : 60, 2.5f, 3,
                             i < 19 ? 50 : 120, i < 19 ? UnitType.Unit_Type.Player : UnitType.Unit_Type.Soldier);
        obj[28] = Item("CoastalArtillery", PropsType.ItemType.FireSupport, 20, 25, 2, false);
        obj[29] = Plane("EnemyPlane", false);
        obj[30] = Item("PropSpeed", PropsType.ItemType.SpeedAdd, 10, 50, 2, true);
        obj[31] = Item("PropAtt", PropsType.ItemType.AttAdd, 20, 50, 2, true);
        obj[32] = Item("PropLife", PropsType.ItemType.HpAdd, 50, 50, 2, true);
        sc.Obj = obj;
        // Six halo prefabs, each a bare SpriteRenderer object.
        player.Halo = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            GameObject h = Make.Obj("Halo" + i);
            h.AddComponent<SpriteRenderer>();
            player.Halo[i] = Engine.Prefab(h);
        }
    }

    /// <summary>
    /// A body object carrying both SuperTankHero and a moving Unit, plus two child turret Units at
    /// local y 0.4 and -0.4, each pointing back to the body through SuperTank. Body and turrets
    /// share tag 9, the slot SuperTank fills in sc.Obj.
    /// </summary>
    static GameObject SuperTank()
    {
        GameObject g = Make.Obj("SuperTank");
        g.tag = "SuperTank";
        g.AddComponent<AudioSource>();
        SuperTankHero hero = g.AddComponent<SuperTankHero>();
        hero.Camp = 1;
        hero.Money = 400;
        hero.TurretNum = 2;
        hero.destroyPre = wreck;
        Unit body = g.AddComponent<Unit>();
        body.tag = 9;
        body.isSPTank = true;
        body.isCanMoveUnit = true;
        body.MoveSpeed = 1.5f;
        body.Camp = 1;
        body.TargetTag = "Enemy";
        body.Sound = g.GetComponent<AudioSource>();
        body.animator = g.AddComponent<Animator>();
        g.AddComponent<SphereCollider>().radius = 0.5f;
        g.AddComponent<Rigidbody>();
        for (int i = 0; i < 2; i++)
        {
            GameObject t = Body("SuperTurret" + i, true, 0, i == 0 ? 0.4f : -0.4f, 3);
            t.transform.SetParent(g.transform);
            t.transform.localPosition = new Vector3(0, i == 0 ? 0.4f : -0.4f, 0);
            Unit u = t.GetComponent<Unit>();
            u.tag = 9;
            u.HP = 250;
            u.Armored = 30;
            u.Att = 60;
            u.AttTime = 1;
            u.isSuperTankTurret = true;
            u.SuperTank = g.transform;
            u.destroyPre = wreck;
            u._AmmoEffect = shell;
        }
        return Engine.Prefab(g);
    }

    /// <summary>
    /// Returns the English image at index 0 and the Chinese one at index 1, both hidden; EPic/CPic,
    /// Result_t and Pause_s keep the same English-then-Chinese order.
    /// </summary>
    static GameObject[] Pair(string name, GameObject parent, float x, float y)
    {
        return new[] { Make.Image(name + "E", parent, name + "_en", x, y, false).gameObject, Make.Image(name + "C", parent, name + "_cn", x, y, false).gameObject };
    }

    /// <summary>
    /// Button names in panel order. Index i lines up with sc.but, sc.text, both sprite arrays,
    /// i_Money and CoolTime, all of length 18.
    /// </summary>
    static readonly string[] Buttons = { "Rifle", "Stutterer", "Grenadier", "Rocket", "Panzer", "Tank", "Sniper", "Captain", "AntiExplosion",
        "SuperTankButton", "Gatling", "Pillbox", "Piat", "Support", "Plane", "PropSpeed", "PropAtt", "PropLife" };

    /// <summary>
    /// Builds the canvas, the bars and the 18-button panel, then the option boxes, the help pairs,
    /// the road-finished prompt and the fold toggle. Many of these start hidden.
    /// </summary>
    static void UI(PlayerResponse player, int level)
    {
        GameObject canvas = Make.UI("Canvas");
        player.Up = Make.Image("Up", canvas, "top_bar");
        player.Up.rectTransform.rect = new Rect(800, 60);
        player.image = Make.Image("Panel", canvas, "button_panel");
        player.image.rectTransform.rect = new Rect(800, 160);
        player.map = Make.Image("MiniMap", canvas, "minimap");
        player.BG = GameObject.Find("Map");
        sc.but = new Button[18];
        sc.text = new Text[18];
        sc.butusable = new Sprite[18];
        sc.butunusable = new Sprite[18];
        for (int i = 0; i < 18; i++)
        {
            // Buttons are spaced 45 apart from x -400, so button 0 sits at -400 and button 17 at
            // 365.
            Image img = Make.Image(Buttons[i] + "Button", player.image.gameObject, null, -400 + 45 * i, 0);
            sc.but[i] = img.gameObject.AddComponent<Button>();
            sc.text[i] = Make.Text(Buttons[i] + "Price", img.gameObject);
            sc.butusable[i] = new Sprite(Buttons[i] + "_on");
            sc.butunusable[i] = new Sprite(Buttons[i] + "_off");
        }
        sc.i_Money = new[] { 50, 60, 70, 80, 150, 200, 90, 120, 140, 400, 100, 120, 150, 200, 250, 60, 60, 60 };
        sc.CoolTime = new[] { 1f, 1, 1, 1, 2, 3, 1.5f, 2, 2, 5, 2, 2, 2, 6, 8, 4, 4, 4 };
        sc.Useful = new bool[33];
        // True for every slot except 25, 26 and 27, the null slots of sc.Obj.
        for (int i = 0; i < 33; i++) sc.Useful[i] = i < 25 || i > 27;
        sc.t_Money = Make.Text("Money", canvas);
        sc.I_ShowTime = Make.UI("TimeBox", canvas, 0, 0, false);
        sc.ShowTime = Make.Text("Time", sc.I_ShowTime);
        sc.SoliderLastNumText = Make.Text("EnemiesLeft", canvas);
        sc.Option = Make.UI("Option", canvas, 0, 0, false);
        string[] buttons = { "NextButton", "ReplayButton", "ContinueButton", "MenuButton", "ResultBox", "RouteButton" };
        // UIbutton keeps the order of buttons, so index 2 is ContinueButton, which holds the pause
        // texts, and index 4 is ResultBox, which holds the result image.
        sc.UIbutton = System.Array.ConvertAll(buttons, b => Make.UI(b, sc.Option, 0, 0, false));
        sc.Result = Make.Image("Result", sc.UIbutton[4]);
        sc.Result_t = new[] { new Sprite("lose_en"), new Sprite("lose_cn"), new Sprite("win_en"), new Sprite("win_cn") };
        sc.Pause_t = new[] { Make.Text("PauseTitle", sc.UIbutton[2]), Make.Text("PauseHint", sc.UIbutton[2]) };
        // English and Chinese alternate: the title pair first, then the hint pair.
        sc.Pause_s = new[] { "Paused", "暂停", "Press P to go on", "按P继续" };
        sc.HelpGO = Pair("Help", canvas, 0, 0);
        sc.Return = Pair("MapReturn", canvas, 6, 4);
        sc.CancelE = Make.UI("CancelE", canvas);
        sc.CancelC = Make.UI("CancelC", canvas);
        sc.ChoiceE = Make.UI("ChoiceE", canvas);
        sc.ChoiceC = Make.UI("ChoiceC", canvas);
        RoadFinished rf = Make.UI("RoadFinished", canvas).AddComponent<RoadFinished>();
        rf.finish_sign = new[] { Make.Image("Finished", canvas, "finished", 0, 0, false).gameObject, Make.Image("Unfinished", canvas, "unfinished", 0, 0, false).gameObject };
        rf.finish_text = Pair("FinishedText", canvas, 0, 1);
        rf.nonfinish_quit = Pair("QuitAsk", canvas, 0, 2);
        rf.panel = Make.UI("QuitPanel", canvas, 0, 0, false);
        rf.sc = sc;
        sc.roadfinished = rf;
        Image fold = Make.Image("Fold", canvas, "fold_up", 8, 4);
        UpdownDir u = fold.gameObject.AddComponent<UpdownDir>();
        u.UpDown = new[] { new Sprite("fold_up"), new Sprite("fold_down") };
        u.my_text = Pair("FoldText", canvas, 8, 3.5f);
        u.GB = Make.UI("FoldPanel", canvas, 8, 3);
    }

    /// <summary>
    /// Sets SoldierNum to count and BirthInterTime to between, then adds one SoldierList per int
    /// array in argument order. Each list gets the controller and its own BirthInterTime of 1.
    /// </summary>
    static SoldierWave Wave(GameObject scene, string name, int count, float between, params int[][] lists)
    {
        SoldierWave w = Make.Obj(name, scene).AddComponent<SoldierWave>();
        w.SoldierNum = count;
        w.BirthInterTime = between;
        for (int i = 0; i < lists.Length; i++)
        {
            SoldierList l = Make.Obj(name + "List" + i, scene).AddComponent<SoldierList>();
            l.Soldier = lists[i];
            l.control = sc;
            l.BirthInterTime = 1;
            w.SL.Add(l);
        }
        return w;
    }

    /// <summary>
    /// The shared money and support settings come first, then the mode branch. Def is handled on
    /// its own and level 2 takes Att; levels 3, 4 and 5 all reach the last branch, whose cast
    /// throws unless the controller is a Fight. Scramble and AddProps then add their extras on top.
    /// </summary>
    static void Mode(GameObject scene, int level)
    {
        sc.Curmoney = 600;
        sc.AddMoney = 20;
        sc.AddMoneyTime = 10;
        // The three supports point at sc.Obj slots 28, 29 and 21 (coastal artillery, enemy plane
        // and SuperRifle), each with its own min and max time at the same index.
        sc.SupportIndex = new[] { 28, 29, 21 };
        sc.SupportMinTime = new[] { 40, 50, 30 };
        sc.SupportMaxTime = new[] { 60, 70, 45 };
        if (sc is Def def)
        {
            def.PreTime = 4;
            def.Waveinterval = 6;
            def.MinInterTime = 2;
            def.I_Wave = Make.UI("WaveBox", GameObject.Find("Canvas"), 0, 0, false);
            def.Wave = Make.Text("Wave", def.I_Wave);
            def.SW.Add(Wave(scene, "Wave1", 3, 2, new[] { 15, 16, 15 }));
            // Level 1 gets a second wave, while level 0 gets the tutorial hints instead.
            if (level == 1) def.SW.Add(Wave(scene, "Wave2", 3, 2, new[] { 17, -1, 18 }));
            if (level == 0) Tutorial(scene);
        }
        else if (sc is Att att)
        {
            sc.Solidernum = 8;
            att.SW = Wave(scene, "Defenders", 6, 2, new[] { 15, 16, 17, 18, 15, 16 });
            att.SW.Circulation = true;
        }
        else
        {
            Fight fight = (Fight)sc;
            sc.Solidernum = 10;
            sc.GameTime = 90;
            fight.SW = Wave(scene, "Attackers", 10, 2, new[] { 15, 16, -1, 17, 18 });
            fight.SW.Circulation = true;
        }
        if (sc is Scramble scramble)
        {
            // Capture decides these levels: the HQs hold out longer.
            GameObject.Find("PlayerHQ").GetComponent<Unit>().HP = GameObject.Find("EnemyHQ").GetComponent<Unit>().HP = 100000;
            // Enough for a user to send twelve units to a stronghold within the game time.
            if (level == 4) sc.Curmoney = 2500;
            scramble.PlayerHaveNumText = Make.Text("PlayerHave", GameObject.Find("Canvas"), "0");
            scramble.EnemyHaveNumText = Make.Text("EnemyHave", GameObject.Find("Canvas"), "0");
            StrongHold("HoldEast", 13.2f, PropsType.ItemType.AttAdd);
            StrongHold("HoldWest", -13.2f, PropsType.ItemType.HpAdd);
        }
        if (sc is AddProps props)
        {
            props.PlayerSolidernum = 15;
            props.PlayerSolidernumText = Make.Text("PlayerLeft", GameObject.Find("Canvas"));
            props.SWPlayer = Wave(scene, "PlayerWave", 5, 3, new[] { 0, 1, 3, 0, 6 });
            props.SWPlayer.Circulation = true;
        }
    }

    /// <summary>
    /// A capture point: a trigger of radius 1.2 on the middle line, a counter with player and enemy
    /// texts, flag points 2 above and 2 below, and four marker prefabs per side. Val 20 goes with
    /// the given item type.
    /// </summary>
    static void StrongHold(string name, float x, PropsType.ItemType type)
    {
        GameObject g = Make.Trigger(name, null, x, 0, 1.2f);
        StrongHold h = g.AddComponent<StrongHold>();
        h.CS = sc;
        h.thisType = type;
        h.Val = 20;
        h.Count = Make.UI(name + "Count", g);
        h.PlayerNumText = Make.Text(name + "Players", h.Count, "0");
        h.EnemyNumText = Make.Text(name + "Enemies", h.Count, "0");
        h.PointPostionForPlayer = Make.Obj(name + "PlayerPoint", g, 0, 2).transform;
        h.PointPostionForEnemy = Make.Obj(name + "EnemyPoint", g, 0, -2).transform;
        h.PointPreForPlayer = new GameObject[4];
        h.PointPreForEnemy = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            h.PointPreForPlayer[i] = Marker(name + "PlayerFlag" + i, true);
            h.PointPreForEnemy[i] = Marker(name + "EnemyFlag" + i, false);
        }
    }

    /// <summary>
    /// A unit flagged isPointForStrongHold with 200 HP and armour 10, keeping Body's default range
    /// of 0.8.
    /// </summary>
    static GameObject Marker(string name, bool player)
    {
        GameObject g = Body(name, player);
        Unit u = g.GetComponent<Unit>();
        u.isPointForStrongHold = true;
        u.HP = 200;
        u.Armored = 10;
        u.destroyPre = wreck;
        return Engine.Prefab(g);
    }

    /// <summary>
    /// The English and Chinese talk lines are matched by index, three each.
    /// </summary>
    static void Tutorial(GameObject scene)
    {
        HintUI hint = scene.AddComponent<HintUI>();
        hint.ETalk = new[] { "Welcome, commander.", "Press 1 to send a rifleman.", "Hold the road until every wave is beaten." };
        hint.CTalk = new[] { "欢迎，指挥官。", "按1派出步枪兵。", "守住道路，击退每一波敌人。" };
        hint.Button = Make.UI("TalkButton", GameObject.Find("Canvas"), 0, 0, false);
        hint.text = Make.Text("Talk", hint.Button);
        // The tutorial's help (Run 12) is its talk panel, which HintUI hides on the last line.
        sc.HelpGO = new[] { hint.Button, hint.Button };
    }
}
