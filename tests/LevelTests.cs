/*
 * Level-scene tests that reach each state by handing a text script of steps (frames, click, press,
 * key, hold, mouse, wheel, touch, slider, drag) to a Play, first through its constructor and then
 * through Do. They then read the scene's objects, texts, colours, prefs and the Scene.Run value.
 * Enter walks from the title through the level choice, with one Back step per level below the
 * highest unlocked one. InPlay adds the two presses that lead from the help into play. All but the
 * touch fact start from these helpers and share their prefs and seed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The jobs in the level scenes, from the level's start to its results, and the camera and touch.</summary>
public class LevelTests
{
    /// <summary>Enters level N through the level choice (all levels unlocked unless told).</summary>
    public static Play Enter(int level, string prefs = "Level=5")
    {
        // The level count is read back from the same prefs text: the value after the first '=', up
        // to the first line break, so the first entry must be the highest unlocked level.
        string file = Play.Prefs(prefs);
        int from = int.Parse(prefs.Split('=')[1].Split('\n')[0]);
        // One Back click per level between the highest unlocked level and the wanted one: Level=5
        // with level 1 gives four, Level=1 with level 1 gives none. A wanted level above the
        // unlocked one gives a negative count, which Enumerable.Repeat rejects with an exception.
        string back = string.Concat(Enumerable.Repeat("\nclick Back", from - level));
        return new Play("frames 340\nclick Start" + back + "\nclick Yes\nframes 3", "--prefs", file, "--seed", "1");
    }

    /// <summary>Level N in play (Run 0), past the help and the route choice.</summary>
    public static Play InPlay(int level)
    {
        Play p = Enter(level);
        // The first press leaves the help (Run 8 with the route buttons, as the first fact
        // checks); the second leaves the route choice.
        p.Do("press Scene GoTOGame\npress Scene ResStart");
        return p;
    }

    /// <summary>
    /// Skips HQ units and objects without a Unit, in Engine.Objects order; some facts index into
    /// this order or compare it with a fixed list of positions.
    /// </summary>
    public static Unit[] Units(string tag) => Engine.Objects.Select(g => g.GetComponent<Unit>())
        .Where(u => u != null && u.gameObject.tag == tag && !u.isHQ).ToArray();
    static SceneControl Control => Play.Get<SceneControl>("Scene");
    /// <summary>
    /// Tank gives TankButton; a disabled button is how the facts see a cooldown or full defence
    /// points.
    /// </summary>
    static bool Enabled(string button) => Play.Get<Button>(button + "Button").enabled;

    [Fact]
    public void LevelStart_GoesFromHelpThroughRouteChoiceToPlay()
    {
        Play p = Enter(1);
        // Right after entry the output ends with the level load and Run 12, with the help open.
        Assert.EndsWith("scene level1\nRun 12", p.Output);
        Assert.True(Play.Shown("HelpC"));
        p.Do("press Scene GoTOGame");
        Assert.Equal(8, Scene.Run);
        Assert.True(Play.Shown("RouteButton") && !Play.Shown("HelpC"));
        p.Do("press Scene ResStart");
        Assert.Equal(0, Scene.Run);
        Assert.False(Play.Shown("Option"));
        // ResBack on Set closes the help pages before ResSetting opens the settings at Run 2.
        p.Do("press Scene ResHelpDir");
        Assert.True(Play.Shown("help_cn_0"));
        p.Do("press Set ResBack\npress Scene ResSetting");
        Assert.Equal(2, Scene.Run);
        Assert.True(Play.Shown("Adjust"));
        // Escape closes the settings and play resumes at Run 0, with the money still 600 after the
        // 1000 frames.
        p.Do("frames 1000\nkey Escape");
        Assert.Equal(0, Scene.Run);
        Assert.Equal("600", Play.Get<Text>("Money").text);
    }

    [Fact]
    public void Tutorial_ShowsHelpThenTalksLineByLineThenPlays()
    {
        Play p = Enter(0);
        // Level 0 opens at Run 2 with its help panels and no talk text yet.
        Assert.Equal(2, Scene.Run);
        Assert.True(Play.Shown("EnterC") && Play.Shown("Right"));
        Assert.False(Play.Shown("Talk"));
        // Closing the help starts the talk at Run 12; each ResTalk shows the next line, and the
        // third ends the talk at Run 0 with the talk button and help hidden.
        p.Do("press Set ResBack");
        Assert.Equal(12, Scene.Run);
        Assert.Equal("欢迎，指挥官。", Play.Get<Text>("Talk").text);
        p.Do("press Scene ResTalk");
        Assert.Equal("按1派出步枪兵。", Play.Get<Text>("Talk").text);
        p.Do("press Scene ResTalk\npress Scene ResTalk");
        Assert.Equal(0, Scene.Run);
        Assert.False(Play.Shown("TalkButton") || Play.Shown("HelpC"));
        // On a fresh entry, Escape skips the help straight to the talk.
        p = Enter(0);
        p.Do("key Escape");
        Assert.Equal(12, Scene.Run);
        Assert.True(Play.Shown("Talk"));
    }

    [Fact]
    public void RouteChoice_RebuildsThePlayersRoadOnOkAndRestoresItOnCancel()
    {
        Play p = InPlay(1);
        Transform d1 = Play.Find("D1").transform, u1 = Play.Find("U1").transform;
        Assert.Contains(u1, SceneControl.Playerroad);
        // M opens the map at Run 10.
        p.Do("key M");
        Assert.Equal(10, Scene.Run);
        Assert.True(Play.Shown("MapCamera") && Play.Shown("MapReturnC"));
        // Choosing Down colours it green and Up yellow and shows the confirm and cancel panels,
        // but the road is rebuilt only on ResChoiceOk; until then it still holds U1.
        p.Do("click Down MapCamera");
        Assert.Equal(new Color(0, 1, 0), Play.Get<SpriteRenderer>("Down").color);
        Assert.Equal(new Color(1, 1, 0), Play.Get<SpriteRenderer>("Up").color);
        Assert.True(Play.Shown("Finished") && Play.Shown("ChoiceC") && Play.Shown("CancelC"));
        Assert.Contains(u1, SceneControl.Playerroad);
        p.Do("press Scene ResChoiceOk\nkey M");
        Assert.Equal(0, Scene.Run);
        Assert.Contains(d1, SceneControl.Playerroad);
        Assert.DoesNotContain(u1, SceneControl.Playerroad);

        // Cancelling a pending Up choice keeps Down green and the road unchanged.
        p.Do("key M\nclick Up MapCamera\npress Scene ResCancel");
        Assert.Equal(new Color(0, 1, 0), Play.Get<SpriteRenderer>("Down").color);
        Assert.Contains(d1, SceneControl.Playerroad);
        // Closing the map with a choice pending asks whether to quit; ResQuit drops the choice,
        // hides the confirm panel and keeps the Down road.
        p.Do("click Up MapCamera\nkey M");
        Assert.Equal(10, Scene.Run);
        Assert.True(Play.Shown("QuitAskC"));
        p.Do("press RoadFinished ResQuit");
        Assert.Equal(0, Scene.Run);
        Assert.False(Play.Shown("Finished"));
        Assert.Equal(new Color(0, 1, 0), Play.Get<SpriteRenderer>("Down").color);
        Assert.Contains(d1, SceneControl.Playerroad);
    }

    [Fact]
    public void Deploying_ChargesThePriceCoolsTheButtonAndWalksTheRoad()
    {
        Play p = InPlay(1);
        p.Do("frames 160");
        Assert.True(Enabled("Tank"));
        // The tank costs 200, so the money goes from 600 to 400, and the button is disabled while
        // it cools.
        p.Do("key Alpha5");
        Assert.Equal("400", Play.Get<Text>("Money").text);
        Assert.False(Enabled("Tank"));
        Unit tank = Play.Get<Unit>("Tank(Clone)");
        // Still cooling after 100 frames and ready by 160, while the tank walks from past x = -12
        // to x > 0, y > 4.
        p.Do("frames 100");
        Assert.False(Enabled("Tank"));
        Assert.True(tank.transform.position.x > -12);
        p.Do("frames 60");
        Assert.True(Enabled("Tank"));
        p.Do("frames 300");
        Assert.True(tank.transform.position.x > 0 && tank.transform.position.y > 4);
        int before = Control.Curmoney;
        p.Do("press Scene ResTank");
        Assert.Equal(before - 200, Control.Curmoney);
        // With no money the key spawns nothing: the two tanks are the keyed one and the pressed
        // one, and the button stays disabled.
        Control.Curmoney = 0;
        p.Do("frames 200\nkey Alpha5");
        Assert.Equal(2, Engine.Objects.Count(g => g.name == "Tank(Clone)"));
        Assert.False(Enabled("Tank"));
    }

    [Fact]
    public void Towers_AreBuiltOnFreeBaseCellsOnly()
    {
        Play p = InPlay(1);
        // F1 then a click on the free cell at (-6, 1.5) places a Gatling for 100; 60 frames later
        // it has given way to a turret at the cell's position.
        p.Do("frames 110\nkey F1\nclick Base-6_1.5");
        Assert.True(Play.Shown("Gatling(Clone)"));
        Assert.Equal("500", Play.Get<Text>("Money").text);
        p.Do("frames 60");
        Assert.False(Play.Shown("Gatling(Clone)"));
        Assert.Equal(new Vector3(-6, 1.5f, 0), Play.Find("GatlingTurret(Clone)").transform.position);
        // None of these builds: F2 on the taken cell, F2 on a point that is no base cell, and F2
        // cancelled by a right click before a free cell is clicked. The money stays 500.
        p.Do("key F2\nclick Base-6_1.5\nkey F2\nclick 640 100\nkey F2\nrclick\nclick Base-3_1.5");
        Assert.False(Play.Shown("Pillbox(Clone)"));
        Assert.Equal("500", Play.Get<Text>("Money").text);
        p.Do("key F2\nclick Base-3_1.5");
        Assert.True(Play.Shown("Pillbox(Clone)"));
    }

    [Fact]
    public void Skills_StrikeDamagesWhatIsThereThePlaneFliesAndPropsBuffOnce()
    {
        Play p = InPlay(1);
        p.Do("frames 110\nkey F1\nclick Base-6_1.5\nframes 200");
        Unit turret = Play.Get<Unit>("GatlingTurret(Clone)");
        // F4 strikes the turret's cell; 30 frames later the turret is below 300 HP or gone, and
        // the strike object is gone.
        p.Do("key F4\nclick Base-6_1.5\nframes 30");
        Assert.True(turret == null || turret.HP < 300);
        Assert.False(Play.Shown("Strike(Clone)"));

        // F5 takes two clicks; the plane appears at (-12, 0, 0), strafes after 80 frames and has
        // left 300 frames later.
        p.Do("frames 100\nkey F5\nclick 640 400\nclick 900 400");
        AirPlane plane = Play.Get<AirPlane>("PlayerPlane(Clone)");
        Assert.Equal(new Vector3(-12, 0, 0), plane.transform.position);
        p.Do("frames 80");
        Assert.True(Play.Shown("PlayerPlaneStrafe(Clone)"));
        p.Do("frames 300");
        Assert.False(Play.Shown("PlayerPlane(Clone)"));

        Control.Curmoney = 1000;
        p.Do("key Alpha5\nframes 200");
        Unit tank = Play.Get<Unit>("Tank(Clone)");
        // F6 on that point buffs the tank to a MoveSpeed of 3.
        p.Do("key F6\nclick 208 648\nframes 60");
        Assert.Equal(3f, tank.MoveSpeed);
    }

    [Fact]
    public void Combat_TargetsInRangeFiresShellsAndPaysHalfTheValueOnce()
    {
        Play p = InPlay(1);
        p.Do("frames 500");
        Unit enemy = Units("Enemy")[0];
        int money = Control.Curmoney, hp = enemy.HP;
        // As the expected values show, a hit of 5 leaves HP unchanged and one of 40 takes 30 off.
        p.Do("press " + enemy.name + " SetHP 5");
        Assert.Equal(hp, enemy.HP);
        p.Do("press " + enemy.name + " SetHP 40");
        Assert.Equal(hp - 30, enemy.HP);
        // A lethal hit given twice pays 25 only once, and two frames later the unit is gone with a
        // wreck in its place.
        enemy.SetHP(1000);
        enemy.SetHP(1000);
        Assert.Equal(money + 25, Control.Curmoney);
        p.Do("frames 2");
        Assert.True(enemy == null);
        Assert.True(Play.Shown("Wreck(Clone)"));

        p.Do("frames 350\nkey Alpha5");
        int afterTank = Control.Curmoney;
        GameObject boom = null;
        // Checks frame by frame, for at most 300 frames, for the first Boom object, so the test
        // needs no exact frame for the first shot.
        for (int i = 0; i < 300 && boom == null; i++)
        {
            p.Do("frames 1");
            boom = Play.Find("Boom(Clone)");
        }
        Assert.NotNull(boom);
        p.Do("frames 300");
        Assert.True(boom == null);
        // Kills have paid at least 50 since the tank was bought.
        Assert.True(Control.Curmoney - afterTank >= 50);
    }

    [Fact]
    public void Combat_AShellDestroysABuildingOutright()
    {
        Play p = InPlay(1);
        p.Do("frames 110\nkey F1\nclick Base-6_1.5");
        GameObject building = Play.Find("Gatling(Clone)");
        // Builds a shell from the ammo effect of the unit prefab at index 15 of Obj, half a unit
        // below the building at (-6, 1.5), and sets it on the building from the player's side. Two
        // frames later the building is gone and never becomes a turret.
        Ammo shell = Object.Instantiate(Control.Obj[15].GetComponent<Unit>()._AmmoEffect, new Vector3(-6, 1, 0), Quaternion.identity).GetComponent<Ammo>();
        shell.SetOrigin(null, "Player", building.transform, 1);
        p.Do("frames 2");
        Assert.True(building == null);
        Assert.False(Play.Shown("GatlingTurret(Clone)"));
    }

    [Fact]
    public void DefencePoints_TakeTheNearestSlotAndLockInfantryWhenFull()
    {
        Play p = InPlay(1);
        // Three rifles sent 60 frames apart take the slots at x = -0.5, 0 and 0.5 on y = 5.5. With
        // every slot taken, bit 8 of UIUseState[0] is set and the rifle button is disabled.
        p.Do("frames 60\nkey Alpha1\nframes 60\nkey Alpha1\nframes 60\nkey Alpha1\nframes 320");
        Unit[] rifles = Units("Player");
        Assert.Equal(new[] { -0.5f, 0, 0.5f }, rifles.Select(u => u.transform.position.x));
        Assert.All(rifles, u => Assert.Equal(5.5f, u.transform.position.y));
        Assert.Equal(8, SceneControl.UIUseState[0] & 8);
        Assert.False(Enabled("Rifle"));
        // Killing the middle rifle frees its slot: the button is enabled again and the next rifle
        // stands at (0, 5.5).
        rifles[1].SetHP(1000);
        p.Do("frames 10");
        Assert.True(Enabled("Rifle"));
        p.Do("key Alpha1\nframes 300");
        Assert.Contains(Units("Player"), u => u.transform.position == new Vector3(0, 5.5f, 0));
    }

    [Fact]
    public void DefencePoints_TheTargetFollowsTheRouteWhenItChanges()
    {
        Play p = InPlay(1);
        // Three rifles are placed on the Down road and the route is switched to Up and back to
        // Down; after one rifle dies, the replacement must head for DefenceDown.
        p.Do("key M\nclick Down MapCamera\npress Scene ResChoiceOk\nkey M\nframes 60\nkey Alpha1\nframes 60\nkey Alpha1\nframes 60\nkey Alpha1\nframes 300");
        p.Do("key M\nclick Up MapCamera\npress Scene ResChoiceOk\nkey M\nkey M\nclick Down MapCamera\npress Scene ResChoiceOk\nkey M");
        Units("Player")[0].SetHP(1000);
        p.Do("frames 5\nkey Alpha1");
        Assert.Equal("DefenceDown", Units("Player").Last().def_line.name);
    }

    [Fact]
    public void Defend_CountsDownSpawnsWavesAndIsWonWhenEveryWaveEnemyIsDead()
    {
        Play p = InPlay(1);
        p.Do("frames 60");
        // At 60 frames the countdown reads 2s in wave 1 of 2. By 220 frames it shows -- and one
        // enemy is out, and by 370 wave 2 has brought the count to 3.
        Assert.Equal("2s", Play.Get<Text>("Time").text);
        Assert.Equal("1/2", Play.Get<Text>("Wave").text);
        p.Do("frames 160");
        Assert.Equal("--", Play.Get<Text>("Time").text);
        Assert.Single(Units("Enemy"));
        p.Do("frames 150");
        Assert.Equal("2/2", Play.Get<Text>("Wave").text);
        Assert.Equal(3, Units("Enemy").Length);
        // After SetInterTime -10 1 1 there are 4 enemies at 250 frames, still 4 after 60 more, and
        // 5 after 40 more.
        p.Do("press Scene SetInterTime -10 1 1\nframes 250");
        Assert.Equal(4, Units("Enemy").Length);
        p.Do("frames 60");
        Assert.Equal(4, Units("Enemy").Length);
        p.Do("frames 40");
        Assert.Equal(5, Units("Enemy").Length);
        p.Do("frames 100");
        // Killing every wave enemy wins: Run 5 and the win image.
        foreach (Unit u in Units("Enemy")) u.SetHP(1000);
        Assert.Equal(5, Scene.Run);
        Assert.Equal("win_cn", Play.Get<Image>("Result").sprite.name);
    }

    [Fact]
    public void Defend_IsLostWhenThePlayersHQFalls()
    {
        Play p = InPlay(1);
        // A hit of 5000 on the player's HQ loses at Run 4, with no Next button.
        p.Do("press PlayerHQ SetHP 5000");
        Assert.Equal(4, Scene.Run);
        Assert.Equal("lose_cn", Play.Get<Image>("Result").sprite.name);
        Assert.False(Play.Shown("NextButton"));
    }

    [Fact]
    public void EnemySupport_AimsAtTheBestScoringRoadPointAndTheSuperTankDiesAfterItsTurrets()
    {
        Play p = InPlay(1);
        p.Do("frames 60\nkey Alpha1\nframes 300\npress Scene SupportAI1 1");
        // With one rifle on the road, SupportAI1 puts the coastal artillery at (0, 5, 0).
        Assert.Equal(new Vector3(0, 5, 0), Play.Find("CoastalArtillery(Clone)").transform.position);
        p.Do("frames 30\nkey Alpha1\nframes 300\nkey Alpha5\nframes 500");
        Assert.False(Play.Shown("EnemyPlane(Clone)"));
        p.Do("frames 120");
        AirPlane plane = Play.Get<AirPlane>("EnemyPlane(Clone)");
        p.Do("frames 50");
        // The plane must be at least 1 unit nearer (0, 5, 0) than (12, 0, 0) is.
        Assert.True(Vector3.Distance(plane.transform.position, new Vector3(0, 5, 0)) < Vector3.Distance(new Vector3(12, 0, 0), new Vector3(0, 5, 0)) - 1);
        Control.Curmoney = 1000;
        p.Do("key Alpha9\nframes 5");
        GameObject tank = Play.Find("SuperTank(Clone)");
        // Killing turret 0 leaves the super tank; killing turret 1 destroys it.
        p.Do("press SuperTurret0 SetHP 1000\nframes 5");
        Assert.True(tank != null);
        p.Do("press SuperTurret1 SetHP 1000\nframes 5");
        Assert.True(tank == null);
    }

    [Fact]
    public void Pause_FreezesPlayAndMovesTheTimersOnByThePause()
    {
        Play p = InPlay(1);
        p.Do("frames 160\nkey Alpha5\nframes 50");
        // Copied before the pause, so the shift of each timer can be measured after it.
        float[] due = (float[])Control.SupportRemainingTime.Clone();
        p.Do("key P");
        Assert.Equal(6, Scene.Run);
        Assert.True(Play.Shown("ContinueButton"));
        Assert.Equal("暂停", Play.Get<Text>("PauseTitle").text);
        Unit tank = Play.Get<Unit>("Tank(Clone)");
        Vector3 at = tank.transform.position;
        // Damage dealt in the pause is held back: through 750 frames the tank stays put with its
        // animator and sound off and its HP at 250. It drops to 180 once P resumes.
        tank.SetHPInPause(100);
        p.Do("frames 750");
        Assert.Equal(at, tank.transform.position);
        Assert.False(tank.animator.enabled || tank.GetComponent<AudioSource>().enabled);
        Assert.Equal(250, tank.HP);
        p.Do("key P");
        Assert.Equal(0, Scene.Run);
        // Each of the first three support timers has moved on by 15.02 s, compared to one decimal
        // place.
        for (int i = 0; i < 3; i++) Assert.Equal(15.02f, Control.SupportRemainingTime[i] - due[i], 1);
        Assert.Equal(180, tank.HP);
        p.Do("frames 200");
        Assert.NotEqual(at, tank.transform.position);
        Assert.Equal(400, Control.Curmoney);
    }

    [Fact]
    public void Results_UnlockTheNextLevelOnlyFromTheHighestAndLeadOn()
    {
        // Only level 1 is unlocked, so winning it raises Setting.MaxLevel and the saved Level to
        // 2, and Next loads level2.
        Play p = Enter(1, "Level=1");
        p.Do("press Scene GoTOGame\npress Scene ResStart\npress EnemyHQ SetHP 5000");
        Assert.Equal(5, Scene.Run);
        Assert.Equal("win_cn", Play.Get<Image>("Result").sprite.name);
        Assert.True(Play.Shown("NextButton") && Play.Shown("ReplayButton") && Play.Shown("MenuButton"));
        Assert.Equal(2, Setting.MaxLevel);
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
        Assert.EndsWith("scene level2\nRun 12", p.Do("press Scene ResNext\nframes 3"));

        // With the default Level=5, a level 1 win leaves the saved Level at 5.
        p = InPlay(1);
        p.Do("press EnemyHQ SetHP 5000");
        Assert.Equal(5, PlayerPrefs.GetInt("Level"));
        p = InPlay(1);
        p.Do("press PlayerHQ SetHP 5000");
        // After a loss, Replay reloads level1 and Menu loads Start; a level 5 win leads Next to
        // Pass.
        Assert.EndsWith("scene level1\nRun 12", p.Do("press Scene ResReplay\nframes 3"));
        p.Do("press Scene GoTOGame\npress Scene ResStart\npress PlayerHQ SetHP 5000");
        Assert.EndsWith("scene Start", p.Do("press Scene ResMenu\nframes 1"));
        p = InPlay(5);
        Assert.EndsWith("scene Pass", p.Do("press EnemyHQ SetHP 5000\npress Scene ResNext\nframes 1"));
    }

    [Fact]
    public void HQAlarm_FlashesThenRestsAndPausesWithTheGame()
    {
        Play p = InPlay(1);
        AudioSource siren = Play.Get<AudioSource>("Siren");
        // A hit shows the alarm and starts the siren. The alarm is off after 16 frames and on
        // again 17 later, and 60 frames after that both are off.
        p.Do("press PlayerHQ SetHP 50");
        Assert.True(Play.Shown("Alarm") && siren.enabled);
        p.Do("frames 16");
        Assert.False(Play.Shown("Alarm"));
        p.Do("frames 17");
        Assert.True(Play.Shown("Alarm"));
        p.Do("frames 60");
        Assert.False(Play.Shown("Alarm") || siren.enabled);
        // Of two hits 100 frames apart, the second does not show the alarm; another 100 frames on,
        // a hit shows it again.
        p.Do("press PlayerHQ SetHP 50\nframes 100\npress PlayerHQ SetHP 50");
        Assert.False(Play.Shown("Alarm"));
        // Pausing stops the siren and keeps the alarm shown; after P the siren plays and the flash
        // goes on with the same 16-frame step.
        p.Do("frames 100\npress PlayerHQ SetHP 50\nkey P");
        Assert.False(siren.enabled);
        p.Do("frames 100");
        Assert.True(Play.Shown("Alarm"));
        p.Do("key P");
        Assert.True(siren.enabled);
        p.Do("frames 16");
        Assert.False(Play.Shown("Alarm"));
    }

    [Fact]
    public void Volumes_MusicOnTheBackgroundEffectsOnUnitsMusicObjectsAndAlarm()
    {
        Play p = InPlay(1);
        // Slider values are percentages: SFX 30 sets the Scene source to 0.3 at once, and SEV 1
        // gives the tank 0.01 after ResSure.
        p.Do("frames 160\nkey Alpha5\nframes 300\npress Scene ResSetting\nslider SFX 30");
        Assert.Equal(0.3f, Play.Get<AudioSource>("Scene").volume, 3);
        p.Do("slider SEV 1\npress Set ResSure");
        Assert.Equal(0.01f, Play.Get<AudioSource>("Tank(Clone)").volume, 3);
        // SEV 40 reaches the ambience, unit and siren sources at 0.4, while the music keeps 0.3.
        p.Do("press Scene ResSetting\nslider SEV 40\npress Set ResSure");
        Assert.Equal(0, Scene.Run);
        Assert.Equal(0.3f, Play.Get<AudioSource>("Scene").volume, 3);
        foreach (string name in new[] { "Ambience", "Tank(Clone)", "EnemyRifle(Clone)", "Siren" })
            Assert.Equal(0.4f, Play.Get<AudioSource>(name).volume, 3);
    }

    [Fact]
    public void MapHelpers_RecycleFoldAndReplenish()
    {
        Play p = InPlay(1);
        // Each press toggles the fold text and panel; when folded, the button shows fold_down.
        p.Do("press Fold OnMyclick");
        Assert.False(Play.Shown("FoldTextC") || Play.Shown("FoldPanel"));
        Assert.Equal("fold_down", Play.Get<Image>("Fold").sprite.name);
        p.Do("press Fold OnMyclick");
        Assert.True(Play.Shown("FoldTextC") && Play.Shown("FoldPanel"));

        // Replenish DefenceUp brings an enemy with a tag above 20 near x = 12, which then moves
        // left.
        p.Do("press Scene Replenish DefenceUp\nframes 1");
        Unit super = Units("Enemy").First(u => u.tag > 20);
        Assert.InRange(super.transform.position.x, 11.8f, 12.2f);
        p.Do("frames 100");
        Assert.True(super.transform.position.x < 12);

        // F5 with points 10 pixels apart launches no plane; with points 260 pixels apart it does.
        p.Do("frames 300\nkey F5\nclick 640 700\nclick 640 710\nframes 160");
        Assert.False(Play.Shown("PlayerPlane(Clone)"));
        p.Do("frames 300\nkey F5\nclick 640 700\nclick 900 700\nframes 160");
        Assert.True(Play.Shown("PlayerPlane(Clone)"));
    }

    [Fact]
    public void Camera_PansAtTheEdgesAndByKeysWithinTheMapZoomsAndRelaysTheUI()
    {
        Play p = InPlay(1);
        Transform cam = Play.Find("MainCamera").transform;
        p.Do("hold D\nframes 5");
        // The x after the first five frames of holding D is read as the distance they covered, and
        // the next five frames must cover more.
        float keyed = cam.position.x;
        p.Do("frames 5");
        Assert.True(cam.position.x - keyed > keyed);
        p.Do("frames 30\nrelease D\nframes 1");
        // The camera stops where its right edge meets x = 20: half the view width is 5 × 1280 /
        // 720 ≈ 8.89, so x ≈ 11.11.
        Assert.Equal(20 - 5 * 1280 / 720f, cam.position.x, 2);
        // The mouse at the left screen edge pans left, also faster in the second five frames,
        // until the view's left edge meets x = -20.
        p.Do("mouse 0 360\nframes 5");
        float first = 20 - 5 * 1280 / 720f - cam.position.x, at = cam.position.x;
        p.Do("frames 5");
        Assert.True(at - cam.position.x > first);
        p.Do("frames 60\nmouse 640 360");
        Assert.Equal(-(20 - 5 * 1280 / 720f), cam.position.x, 2);
        p.Do("hold W\nframes 40\nrelease W\nframes 1");
        Assert.Equal(7, cam.position.y, 2);
        p.Do("wheel -0.1");
        Assert.Equal(6, Camera.main.orthographicSize);
        // Zooming out to size 6 moves y from 7 to 7 - 6/8 = 6.25; large wheel steps stop the size
        // at 3 and 11.
        Assert.Equal(7 - 6 / 8f, cam.position.y, 2);
        p.Do("wheel 5");
        Assert.Equal(3, Camera.main.orthographicSize);
        p.Do("wheel -5");
        Assert.Equal(11, Camera.main.orthographicSize);
        float panel = Play.Find("Panel").transform.localPosition.y;
        p.Do("screen 1920 1080\nframes 1");
        // Going from 1280 × 720 to 1920 × 1080 puts the panel 180 lower, half the 360-pixel rise
        // in height.
        Assert.Equal(panel - 180, Play.Find("Panel").transform.localPosition.y, 1);
    }

    [Fact]
    public void Touch_TapsBuildAndChooseDragsPanAndADoubleTapPauses()
    {
        string file = Play.Prefs("Level=1");
        // --iphone turns on touch input. This Play takes no seed and clicks Yes with no Back, so
        // it needs Level=1 prefs.
        var p = new Play("frames 340\nclick Start\nclick Yes\nframes 3\npress Scene GoTOGame\npress Scene ResStart\nframes 110", "--iphone", "--prefs", file);
        p.Do("press Scene ResGatling\nframes 10\ntouch 208 468\nlift");
        Assert.True(Play.Shown("Gatling(Clone)"));
        // A 50-pixel drag to the left pans the camera to x = 3.
        p.Do("frames 20\ntouch 640 500\ndrag -50 0\nlift");
        Assert.Equal(3, Play.Find("MainCamera").transform.position.x, 2);
        // A double tap at (130, 100) leaves play at Run 0; one at (640, 500) pauses at Run 6, and
        // another there with 3 frames between the taps resumes.
        p.Do("frames 20\ntouch 130 100\nlift\ntouch 130 100\nlift");
        Assert.Equal(0, Scene.Run);
        p.Do("frames 20\ntouch 640 500\nlift\ntouch 640 500\nlift");
        Assert.Equal(6, Scene.Run);
        p.Do("frames 20\ntouch 640 500\nlift\nframes 3\ntouch 640 500\nlift");
        Assert.Equal(0, Scene.Run);
        // On the map, a tap at (640, 250) chooses Down, which turns green.
        p.Do("frames 20\npress Scene ResMap\nframes 2\ntouch 640 250\nlift");
        Assert.Equal(new Color(0, 1, 0), Play.Get<SpriteRenderer>("Down").color);
    }
}
