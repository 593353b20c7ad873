/*
 * Plays the Att, Fight, Scramble and AddProps levels opened by LevelTests.InPlay and checks their
 * win and loss rules through Scene.Run, where 5 ends a won level, 4 a lost one, and 0 means still
 * running. Units are found by tag and removed with SetHP(1000). The level's SceneControl, read
 * through Control, is changed directly to shorten clocks or counts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The Att, Fight, Scramble and AddProps levels.</summary>
public class ModeTests
{
    static SceneControl Control => Play.Get<SceneControl>("Scene");
    static Unit[] Units(string tag) => LevelTests.Units(tag);

    [Fact]
    public void Attack_DefendersFillThePointsVacanciesAreRefilledFromEndAndTheEnemyHQWins()
    {
        Play p = LevelTests.InPlay(2);
        p.Do("frames 330");
        Assert.Equal("2", Play.Get<Text>("EnemiesLeft").text);
        Unit seated = Units("Enemy").First(u => u.EndTrans_line_pos != null);
        Transform slot = seated.EndTrans_line_pos;
        // Killing a unit that holds a line position queues one replenish entry. Sixty frames
        // later, the newest enemy takes that slot as its defence position, entering near x 12, and
        // the queue empties.
        seated.SetHP(1000);
        Assert.Single(Control._Replenish);
        p.Do("frames 60");
        Unit refill = Units("Enemy").Last();
        Assert.Equal(slot, refill.defTrans_line_pos);
        Assert.InRange(refill.transform.position.x, 11.5f, 12.5f);
        Assert.Empty(Control._Replenish);
        p.Do("press EnemyHQ SetHP 5000");
        Assert.Equal(5, Scene.Run);
    }

    [Fact]
    public void Attack_IsLostWithNoMoneyForTheCheapestUnitAndNoUnitLeft()
    {
        Play p = LevelTests.InPlay(2);
        // With two units placed and money at 40, losing one keeps the level running and losing the
        // last ends it at 4.
        p.Do("frames 60\nkey Alpha1\nkey Alpha3");
        Unit[] mine = Units("Player");
        Assert.Equal(2, mine.Length);
        mine[0].SetHP(1000);
        Control.Curmoney = 40;
        Assert.Equal(0, Scene.Run);
        mine[1].SetHP(1000);
        Assert.Equal(4, Scene.Run);

        // With the starting money untouched, losing the only unit does not lose the level.
        p = LevelTests.InPlay(2);
        p.Do("frames 60\nkey Alpha1");
        Units("Player")[0].SetHP(1000);
        Assert.Equal(0, Scene.Run);
    }

    [Fact]
    public void Fight_SpawnsOneByOneCountsDownTheTimeAndIsLostAtTimeOut()
    {
        Play p = LevelTests.InPlay(3);
        // The clock starts at 90s and shows 87s 110 frames in, with 3 enemies out and 7 still to
        // come.
        Assert.Equal("90s", Play.Get<Text>("Time").text);
        p.Do("frames 110");
        Assert.Equal("87s", Play.Get<Text>("Time").text);
        Assert.Equal("7", Play.Get<Text>("EnemiesLeft").text);
        Assert.Equal(3, Units("Enemy").Length);
        float due = Control.SupportRemainingTime[0];
        // Across a 98-frame pause, the first support timer is expected to shift by 2.
        p.Do("key P\nframes 98\nkey P");
        Assert.Equal(2, Control.SupportRemainingTime[0] - due, 1);
        // A clock set to 1 second runs out within 51 frames and loses, though the player HQ still
        // stands.
        Control.GameTime = 1;
        p.Do("frames 51");
        Assert.Equal(4, Scene.Run);
        Assert.True(Play.Find("PlayerHQ").GetComponent<Unit>().HP > 0);
        p = LevelTests.InPlay(3);
        p.Do("press EnemyHQ SetHP 5000");
        Assert.Equal(5, Scene.Run);
    }

    [Fact]
    public void Scramble_TwelveUnitsTakeAStrongholdItsMarkerBuffsAndTheTimeOutCounts()
    {
        Play p = LevelTests.InPlay(4);
        p.Do("frames 160");
        // Four rounds of four unit types, then 700 frames, let the player take the east
        // stronghold.
        for (int i = 0; i < 4; i++) p.Do("key Alpha4\nkey Alpha5\nkey Alpha7\nkey Alpha8\nframes 150");
        p.Do("frames 700");
        GameObject flag = Play.Find("HoldEastPlayerFlag1(Clone)");
        // A held stronghold places a flag at a fixed point, counts in PlayerHave, hides its
        // countdown and raises the Panzer's attack to 90.
        Assert.Equal(new Vector3(13.2f, 2, 0), flag.transform.position);
        Assert.Equal("1", Play.Get<Text>("PlayerHave").text);
        Assert.False(Play.Shown("HoldEastCount"));
        Assert.Equal(90, Play.Get<Unit>("Panzer(Clone)").Att);
        // A killed flag is replaced within 12 frames, and both ownership and buff remain.
        flag.GetComponent<Unit>().SetHP(1000);
        p.Do("frames 12");
        Assert.True(flag == null);
        Assert.Equal("1", Play.Get<Text>("PlayerHave").text);
        Assert.True(Play.Shown("HoldEastPlayerFlag1(Clone)"));
        Assert.Equal(90, Play.Get<Unit>("Panzer(Clone)").Att);
        while (Scene.Run == 0) p.Do("frames 50");
        Assert.Equal(5, Scene.Run);
        Assert.True(Play.Get<Unit>("EnemyHQ").HP > 0);
    }

    [Fact]
    public void Scramble_ATieLeavesTheStrongholdToWhoeverStaysAndLosesAtTimeOut()
    {
        Play p = LevelTests.InPlay(4);
        // No waves and a paused game leave only the 24 units made here at the west stronghold.
        Control.Solidernum = 0;
        p.Do("key P");
        StrongHold west = Play.Get<StrongHold>("HoldWest");
        Unit[] enemies = new Unit[12];
        for (int i = 0; i < 12; i++) Object.Instantiate(Control.Obj[0], west.transform.position, Quaternion.identity);
        for (int i = 0; i < 12; i++) enemies[i] = Object.Instantiate(Control.Obj[15], west.transform.position, Quaternion.identity).GetComponent<Unit>();
        p.Do("frames 2");
        // Twelve against twelve keeps camp 1, but once the flag falls the tie turns the stronghold
        // neutral, camp 0, with its countdown shown.
        Assert.Equal(1, west.GetStrongHoldBelongToCamp());
        Play.Get<Unit>("HoldWestPlayerFlag2(Clone)").SetHP(1000);
        p.Do("frames 12");
        Assert.Equal(0, west.GetStrongHoldBelongToCamp());
        Assert.Equal("0", Play.Get<Text>("PlayerHave").text);
        Assert.True(Play.Shown("HoldWestCount"));
        // One enemy death breaks the tie and returns the stronghold at once, with no frames run.
        enemies[0].SetHP(1000);
        Assert.Equal(1, west.GetStrongHoldBelongToCamp());
        Assert.Equal("1", Play.Get<Text>("PlayerHave").text);
        // Repeats both ways: an extra enemy keeps it neutral after the flag falls, then an extra
        // player unit and one enemy death regain it, with a single flag object.
        Object.Instantiate(Control.Obj[15], west.transform.position, Quaternion.identity);
        p.Do("frames 2");
        Play.Get<Unit>("HoldWestPlayerFlag2(Clone)").SetHP(1000);
        p.Do("frames 12");
        Assert.Equal("0", Play.Get<Text>("PlayerHave").text);
        Object.Instantiate(Control.Obj[0], west.transform.position, Quaternion.identity);
        p.Do("frames 2");
        enemies[1].SetHP(1000);
        Assert.Equal("1", Play.Get<Text>("PlayerHave").text);
        Assert.Single(Engine.Objects, g => g.name == "HoldWestPlayerFlag2(Clone)");

        p = LevelTests.InPlay(4);
        // A near-zero clock with no stronghold held loses on the next frame.
        Control.GameTime = 0.01f;
        p.Do("frames 1");
        Assert.Equal(4, Scene.Run);
    }

    [Fact]
    public void AddProps_ThePlayersWaveSpawnsByItselfUntilItsCountIsSpent()
    {
        Play p = LevelTests.InPlay(5);
        // With no key pressed, the player's wave places a Rifle then a Stutterer, lowering
        // PlayerLeft to 14 then 13.
        p.Do("frames 5");
        Assert.True(Play.Shown("Rifle(Clone)"));
        Assert.Equal("14", Play.Get<Text>("PlayerLeft").text);
        p.Do("frames 50");
        Assert.True(Play.Shown("Stutterer(Clone)"));
        Assert.Equal("13", Play.Get<Text>("PlayerLeft").text);

        p = LevelTests.InPlay(5);
        ((AddProps)Control).PlayerSolidernum = 1;
        p.Do("frames 500");
        Assert.Equal("0", Play.Get<Text>("PlayerLeft").text);
        Assert.Equal(1, Engine.Objects.Count(g => g.name == "Rifle(Clone)" || g.name == "Stutterer(Clone)"));
    }
}
