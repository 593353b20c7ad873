/*
 * Drives the front end through the Play harness, which replays text commands such as frames,
 * click, key, slider and press, then checks which named objects exist, what they show and what was
 * printed. Each test builds a fresh Play. The --prefs option points the game at a file made by
 * Play.Prefs, so levels, volumes and language can be stored before start and read back after.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The start screen, menu, settings, help, level choice, loading and Pass.</summary>
public class MenuTests
{
    /// <summary>
    /// Enough frames to get past the start screen. The first test shows the logo is gone and Run is
    /// 0 after 340 frames.
    /// </summary>
    const string PastLogo = "frames 340";

    [Fact]
    public void StartScreen_FadesTheLogoInHoldsItThenShowsTheMenuWithMusic()
    {
        var p = new Play("frames 100");
        // Start begins with Run at 7, and 100 frames in, the logo is only partly faded in.
        Assert.Contains("scene Start\nRun 7", p.Output);
        float alpha = Play.Get<Image>("LogoGame").color.a;
        Assert.True(alpha > 0 && alpha < 1);
        p.Do("frames 200");
        Assert.True(Play.Get<Image>("LogoGame").color.a >= 1);
        // Full opacity at 300 frames does not end the start screen yet, because Run stays 7 until
        // the hold ends.
        Assert.Equal(7, Scene.Run);
        p.Do("frames 40");
        Assert.False(Play.Shown("Logo"));
        Assert.EndsWith("Run 0", p.Output);
        AudioSource music = Play.Get<AudioSource>("Scene");
        Assert.True(music.isPlaying);
        p.Do("frames 400");
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void MainMenu_OpensChoiceSettingsAndMakersAndQuits()
    {
        var p = new Play(PastLogo + "\nclick Start");
        Assert.True(Play.Shown("Choice"));
        Assert.False(Play.Shown("Init"));
        p.Do("click Return\nclick Opition");
        Assert.True(Play.Shown("Adjust"));
        // Escape inside a panel only closes that panel, while Escape on the bare menu prints quit.
        p.Do("key Escape");
        Assert.True(Play.Shown("Init"));
        Assert.DoesNotContain("quit", p.Output);
        p.Do("click Mader");
        Assert.True(Play.Shown("Return_Maker"));
        p.Do("key Escape");
        Assert.False(Play.Shown("Return_Maker"));
        p.Do("click Mader\nclick Return_Maker");
        Assert.True(Play.Shown("Init"));
        Assert.EndsWith("quit", p.Do("key Escape"));
        Assert.EndsWith("quit", new Play(PastLogo + "\nclick Exit").Output);
    }

    [Fact]
    public void Settings_FollowTheSlidersPreviewTheMusicAndSaveOnlyOnSure()
    {
        string file = Play.Prefs("");
        // A slider value of 30.7 shows as 30. The scene music follows SFX, so 30 gives volume 0.3,
        // and ResLang switches the titles to English while the panel is open.
        var p = new Play(PastLogo + "\nclick Opition\nslider SEV 40\nslider SFX 30.7\npress Set ResLang", "--prefs", file);
        Assert.Equal("40", Play.Get<Text>("SEV_V").text);
        Assert.Equal("30", Play.Get<Text>("SFX_V").text);
        Assert.Equal(0.3f, Play.Get<AudioSource>("Scene").volume, 3);
        Assert.Equal("set_en_0", Play.Get<Image>("SetTitle0").sprite.name);
        // ResBack drops unsaved changes: the volume returns to 1 and the file stays empty.
        p.Do("press Set ResBack");
        Assert.False(Play.Shown("Adjust"));
        Assert.True(Play.Shown("Init"));
        Assert.Equal(1f, Play.Get<AudioSource>("Scene").volume, 3);
        Assert.Equal("", File.ReadAllText(file));

        p.Do("click Opition");
        Assert.Equal("100", Play.Get<Text>("SEV_V").text);
        p.Do("slider SEV 40\nslider SFX 30\npress Set ResLang\npress Set ResSure");
        // Only ResSure writes the file, one key=value per line, and applies the language to the
        // main title.
        Assert.Equal(new[] { "SEV_Value=40", "SFX_Value=30", "LanguageIndex=0" }, File.ReadAllLines(file));
        Assert.Equal(0, Setting.LanguageIndex);
        Assert.Equal("title_en", Play.Get<Image>("Title").sprite.name);
        Assert.Equal(0.3f, Play.Get<AudioSource>("Scene").volume, 3);
    }

    [Fact]
    public void HelpPages_TurnPageByPageAndReturnToTheSettings()
    {
        // ResDir swaps the settings panel for the help pages, opening on help_cn_0.
        var p = new Play(PastLogo + "\nclick Opition\npress Set ResDir");
        Assert.False(Play.Shown("Adjust"));
        Assert.True(Play.Shown("help_cn_0") && Play.Shown("BackC") && Play.Shown("LangC"));
        p.Do("press Set ResRight\npress Set ResRight");
        Assert.True(Play.Shown("help_cn_1"));
        Assert.False(Play.Shown("help_cn_0"));
        p.Do("press Set ResLeft");
        Assert.True(Play.Shown("help_cn_0"));
        Assert.False(Play.Shown("help_cn_1"));
        p.Do("press Set ResBookmark4");
        Assert.True(Play.Shown("help_cn_3"));
        p.Do("press Set ResBack");
        Assert.False(Play.Shown("Direction"));
        Assert.True(Play.Shown("Adjust"));
        // Escape in the help pages returns to the settings, and a second Escape returns to the
        // menu.
        p.Do("press Set ResDir\nkey Escape");
        Assert.True(Play.Shown("Adjust"));
        p.Do("key Escape");
        Assert.False(Play.Shown("Adjust"));
        Assert.True(Play.Shown("Init"));
    }

    [Fact]
    public void HelpPages_OpenFromTheSettingsAfterTheTutorial()
    {
        // Enters level 0 from default progress, talks through it, pauses with P and leaves by
        // ResMenu. The settings are then opened from a menu reached out of a level.
        var p = new Play(PastLogo + "\nclick Start\nclick Yes\nframes 3\npress Set ResBack\npress Scene ResTalk\npress Scene ResTalk\npress Scene ResTalk\nkey P\npress Scene ResMenu\nframes 3");
        p.Do("click Opition\npress Set ResDir");
        Assert.True(Play.Shown("help_cn_0"));
        p.Do("press Set ResBack");
        Assert.True(Play.Shown("Adjust"));
        Assert.DoesNotContain("Exception", p.Output);
    }

    [Fact]
    public void LevelChoice_StepsWithinTheUnlockedLevelsAndLoadsTheChosenOne()
    {
        // With Level=2, the choice opens on the highest unlocked level.
        var p = new Play(PastLogo + "\nclick Start", "--prefs", Play.Prefs("Level=2\nLanguageIndex=0"));
        Assert.Equal("level_picture_2", Play.Get<Image>("ForeGround").sprite.name);
        // Next at the highest unlocked level stays there, and three Backs from 2 stop at 0.
        p.Do("click Next");
        Assert.Equal("level_thumb_2", Play.Get<Image>("CurLevel").sprite.name);
        p.Do("click Back\nclick Back\nclick Back");
        Assert.Equal("level_picture_0", Play.Get<Image>("ForeGround").sprite.name);
        // Index 1 is captioned Level 2, so captions count from one.
        p.Do("click Next");
        Assert.Equal("Level 2\nDefend", Play.Get<Text>("Speak").text);
        Assert.Equal("set_en_10", Play.Get<Image>("YesTitle").sprite.name);
        p.Do("click Return");
        Assert.True(Play.Shown("Init"));
        // Reopening starts at 2 again, so one Back gives 1, and Yes loads level1 through Loading
        // with Run -1.
        p.Do("click Start\nclick Back");
        string loaded = p.Do("click Yes\nframes 3");
        Assert.StartsWith("scene Loading\nRun -1\nscene level1", loaded);
        Assert.Equal(1, Scene.CurLevel);
    }

    [Fact]
    public void LevelChoice_ClampsSavedProgressAndHidesYesPastTheLastLevel()
    {
        // A saved Level of 9 is cut to MaxLevel 5.
        var p = new Play(PastLogo + "\nclick Start", "--prefs", Play.Prefs("Level=9"));
        Assert.Equal(5, Setting.MaxLevel);
        Assert.True(Play.Shown("Yes"));
        // Raising MaxLevel to 6 by hand shows picture 6 with Yes hidden.
        Setting.MaxLevel = 6;
        p.Do("click Return\nclick Start");
        Assert.Equal("level_picture_6", Play.Get<Image>("ForeGround").sprite.name);
        Assert.False(Play.Shown("Yes"));
    }

    [Fact]
    public void Loading_ClearsTheStaticLevelStateBeforeTheLevel()
    {
        var p = new Play(PastLogo + "\nclick Start");
        // Values planted in the SceneControl statics must be cleared once Loading hands over to
        // level0: UIUseState back to 18 zeros, usebut empty and Nearest cleared.
        SceneControl.UIUseState[4] = 5;
        SceneControl.usebut.Add(new SceneControl.UseBut());
        SceneControl.Nearest.trans = Play.Find("Next").transform;
        Assert.StartsWith("scene Loading\nRun -1\nscene level0", p.Do("click Yes\nframes 1"));
        Assert.Equal(new int[18], SceneControl.UIUseState);
        Assert.Empty(SceneControl.usebut);
        Assert.Null(SceneControl.Nearest.trans);
        Assert.False(Play.Shown("Choice"));
    }

    [Fact]
    public void Preferences_DefaultOnFirstStartAndAreReadBackOnTheNext()
    {
        string file = Play.Prefs("");
        // With an empty file, the game starts at level 0, with both volumes at 100 and language 1.
        new Play("", "--prefs", file);
        Assert.Equal(new[] { 0, 100, 100, 1 }, new[] { Setting.MaxLevel, Setting.SEV_Value, Setting.SFX_Value, Setting.LanguageIndex });
        new Play(PastLogo + "\nclick Opition\nslider SEV 20\nslider SFX 10\npress Set ResSure", "--prefs", file);
        // A third start reads back what the second saved, and SFX 10 sets the music to 0.1.
        new Play("frames 1", "--prefs", file);
        Assert.Equal(new[] { 20, 10 }, new[] { Setting.SEV_Value, Setting.SFX_Value });
        Assert.Equal(0.1f, Play.Get<AudioSource>("Scene").volume, 3);
    }

    [Fact]
    public void Pass_CongratulatesScrollsTheCreditsAndGoesBackToStart()
    {
        var p = new Play(PastLogo);
        // Pass, loaded directly, shows Gongxi rather than Congratulations, and its credits rise
        // above y 100.
        Application.LoadLevel("Pass");
        p.Do("frames 2");
        Assert.True(Play.Shown("Gongxi"));
        Assert.False(Play.Shown("Congratulations"));
        p.Do("frames 100");
        Assert.True(Play.Find("Credits").transform.localPosition.y > 100);
        // Pass returns to Start on its own after 400 more frames, or at once on resback.
        Assert.EndsWith("scene Start", p.Do("frames 400"));
        Application.LoadLevel("Pass");
        Assert.EndsWith("scene Start", p.Do("frames 2\npress Scene resback\nframes 1"));
    }
}
