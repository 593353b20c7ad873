using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs J7–J14, J19–J22, J25 and J27 in the level scenes.</summary>
public class LevelTests
{
    /// <summary>Enters level N through the level choice (all levels unlocked unless told).</summary>
    public static Play Enter(int level, string prefs = "Level=5")
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, prefs);
        int from = int.Parse(prefs.Split('=')[1].Split('\n')[0]);
        string back = string.Concat(Enumerable.Repeat("\nclick Back", from - level));
        return new Play("frames 340\nclick Start" + back + "\nclick Yes\nframes 3", "--prefs", file, "--seed", "1");
    }

    /// <summary>Level N in play (Run 0), past the help and the route choice.</summary>
    public static Play InPlay(int level)
    {
        Play p = Enter(level);
        p.Do("press Scene GoTOGame\npress Scene ResStart");
        return p;
    }

    public static Unit[] Units(string tag) => Engine.Objects.Select(g => g.GetComponent<Unit>())
        .Where(u => u != null && u.gameObject.tag == tag && !u.isHQ).ToArray();
    static SceneControl Control => Play.Get<SceneControl>("Scene");
    static bool Enabled(string button) => Play.Get<Button>(button + "Button").enabled;

    [Fact]
    public void LevelStart_GoesFromHelpThroughRouteChoiceToPlay()
    {
        Play p = Enter(1);
        Assert.EndsWith("scene level1\nRun 12", p.Output);
        Assert.True(Play.Shown("HelpC"));
        p.Do("press Scene GoTOGame");
        Assert.Equal(8, Scene.Run);
        Assert.True(Play.Shown("RouteButton") && !Play.Shown("HelpC"));
        p.Do("press Scene ResStart");
        Assert.Equal(0, Scene.Run);
        Assert.False(Play.Shown("Option"));
        p.Do("press Scene ResHelpDir");
        Assert.True(Play.Shown("help_cn_0"));
        p.Do("press Set ResBack\npress Scene ResSetting");
        Assert.Equal(2, Scene.Run);
        Assert.True(Play.Shown("Adjust"));
    }

    [Fact]
    public void Tutorial_ShowsHelpThenTalksLineByLineThenPlays()
    {
        Play p = Enter(0);
        Assert.Equal(2, Scene.Run);
        Assert.True(Play.Shown("EnterC") && Play.Shown("Right"));
        p.Do("press Set ResBack");
        Assert.Equal(12, Scene.Run);
        Assert.Equal("欢迎，指挥官。", Play.Get<Text>("Talk").text);
        p.Do("press Scene ResTalk");
        Assert.Equal("按1派出步枪兵。", Play.Get<Text>("Talk").text);
        p.Do("press Scene ResTalk\npress Scene ResTalk");
        Assert.Equal(0, Scene.Run);
        Assert.False(Play.Shown("TalkButton"));
    }

    [Fact]
    public void RouteChoice_RebuildsThePlayersRoadOnOkAndRestoresItOnCancel()
    {
        Play p = InPlay(1);
        Transform d1 = Play.Find("D1").transform, u1 = Play.Find("U1").transform;
        Assert.Contains(u1, SceneControl.Playerroad);
        p.Do("key M");
        Assert.Equal(10, Scene.Run);
        Assert.True(Play.Shown("MapCamera") && Play.Shown("MapReturnC"));
        p.Do("click Down MapCamera");
        Assert.Equal(new Color(0, 1, 0), Play.Get<SpriteRenderer>("Down").color);
        Assert.Equal(new Color(1, 1, 0), Play.Get<SpriteRenderer>("Up").color);
        Assert.True(Play.Shown("Finished") && Play.Shown("ChoiceC") && Play.Shown("CancelC"));
        Assert.Contains(u1, SceneControl.Playerroad);
        p.Do("press Scene ResChoiceOk\nkey M");
        Assert.Equal(0, Scene.Run);
        Assert.Contains(d1, SceneControl.Playerroad);
        Assert.DoesNotContain(u1, SceneControl.Playerroad);

        p.Do("key M\nclick Up MapCamera\npress Scene ResCancel");
        Assert.Equal(new Color(0, 1, 0), Play.Get<SpriteRenderer>("Down").color);
        Assert.Contains(d1, SceneControl.Playerroad);
        p.Do("click Up MapCamera\nkey M");
        Assert.Equal(10, Scene.Run);
        Assert.True(Play.Shown("QuitAskC"));
        p.Do("press RoadFinished ResQuit");
        Assert.Equal(0, Scene.Run);
        Assert.Equal(new Color(0, 1, 0), Play.Get<SpriteRenderer>("Down").color);
        Assert.Contains(d1, SceneControl.Playerroad);
    }

    [Fact]
    public void Deploying_ChargesThePriceCoolsTheButtonAndWalksTheRoad()
    {
        Play p = InPlay(1);
        p.Do("frames 160");
        Assert.True(Enabled("Tank"));
        p.Do("key Alpha5");
        Assert.Equal("400", Play.Get<Text>("Money").text);
        Assert.False(Enabled("Tank"));
        Unit tank = Play.Get<Unit>("Tank(Clone)");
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
        Control.Curmoney = 0;
        p.Do("frames 200\nkey Alpha5");
        Assert.Equal(2, Engine.Objects.Count(g => g.name == "Tank(Clone)"));
        Assert.False(Enabled("Tank"));
    }

    [Fact]
    public void Towers_AreBuiltOnFreeBaseCellsOnly()
    {
        Play p = InPlay(1);
        p.Do("frames 110\nkey F1\nclick Base-6_1.5");
        Assert.True(Play.Shown("Gatling(Clone)"));
        Assert.Equal("500", Play.Get<Text>("Money").text);
        p.Do("frames 60");
        Assert.False(Play.Shown("Gatling(Clone)"));
        Assert.Equal(new Vector3(-6, 1.5f, 0), Play.Find("GatlingTurret(Clone)").transform.position);
        p.Do("key F2\nclick Base-6_1.5\nkey F2\nclick 640 100\nkey F2\nrclick\nclick Base-3_1.5");
        Assert.False(Play.Shown("Pillbox(Clone)"));
        Assert.Equal("500", Play.Get<Text>("Money").text);
        p.Do("key F2\nclick Base-3_1.5");
        Assert.True(Play.Shown("Pillbox(Clone)"));
    }
}
