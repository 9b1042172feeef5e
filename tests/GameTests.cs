using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests : SceneTest
{
    /// <summary>
    /// Same y at which Host.Register places the player, so a landed player must match it exactly.
    /// </summary>
    const float Ground = -2.19f;

    /// <summary>
    /// Expected spawn point for each clone name; the stub's Instantiate names every clone after its
    /// prefab with "(Clone)" added.
    /// </summary>
    static readonly Dictionary<string, Vector3> Positions = new Dictionary<string, Vector3>
    {
        ["Snillfugl(Clone)"] = new Vector3(10.26f, 2.2f, 4.6f),
        ["Slemfugl(Clone)"] = new Vector3(10.26f, 2.2f, 4.6f),
        ["katt(Clone)"] = new Vector3(12.09f, -2.6f, 0.51f),
        ["Stein(Clone)"] = new Vector3(11.61f, -2.584f, 2.72f),
        ["arrow(Clone)"] = new Vector3(11.01f, -1.78f, 5f),
        ["KRYSS(Clone)"] = new Vector3(11.01f, -1.78f, -3.5f),
    };

    static SwipeDetector LoadGame()
    {
        Load("Spillet");
        return Find<SwipeDetector>();
    }

    static int Count(params string[] names)
    {
        // Counts clones of any of the given prefab names, e.g. Count("katt", "Stein") gives all
        // ground obstacles.
        return SceneManager.objects.Count(o => names.Any(name => o.name == name + "(Clone)"));
    }

    [Fact]
    public void RunStartsWithHealthFromUpgradSCD()
    {
        PlayerPrefs.SetInt("upgradSCD", 2);
        SwipeDetector player = LoadGame();

        Assert.Equal("health:5", player.health_text.text);
        Assert.Equal("0", player.score.text);
        Assert.False(Shown("Gameover"));
    }

    [Fact]
    public void ScoreGrowsEachSecondWithUpgradTTAndTimeScale()
    {
        PlayerPrefs.SetInt("upgradTT", 4);
        SwipeDetector player = LoadGame();

        float before = player.Poengsum;
        Host.Run(1);
        // At 60 frames a second, 1 s is 60 frames, so 0.024 a frame at upgradTT 4 adds 1.44
        // points; at timeScale 0.5 each frame adds half, 0.72 in all.
        Assert.Equal(60 * 0.024f, player.Poengsum - before, 3);
        Time.timeScale = 0.5f;
        before = player.Poengsum;
        Host.Run(1);
        Assert.Equal(60 * 0.012f, player.Poengsum - before, 3);
        Assert.Equal(((int)player.Poengsum).ToString(), player.score.text);
        before = player.Poengsum;
        // 120 frames of 1/120 s must add the same 0.72 as 60 frames of 1/60 s, so the score has to
        // follow scaled time, not the number of frames.
        for (int frame = 0; frame < 120; frame++)
        {
            Engine.Frame(1 / 120f);
        }
        Assert.Equal(60 * 0.012f, player.Poengsum - before, 3);
    }

    [Fact]
    public void JumpLandsOnTheGroundAndSwipeDownDrops()
    {
        SwipeDetector player = LoadGame();

        player.HoppeKnapp();
        Host.Run(0.1f);
        // 0.1 s after the jump the player is still rising or falling; one more second must be
        // enough to land exactly on Ground.
        Assert.True(!player.grounded && player.transform.localPosition.y > Ground);
        Host.Run(1);
        Assert.True(player.grounded);
        Assert.Equal(Ground, player.transform.localPosition.y);

        // A 300-pixel upward swipe must start a jump; a 300-pixel downward swipe must bring the
        // player back to the ground within 0.2 s.
        Host.Swipe(300);
        Host.Run(0.1f);
        Assert.False(player.grounded);
        Host.Swipe(-300);
        Host.Run(0.2f);
        Assert.True(player.grounded);
    }

    [Fact]
    public void SwipesUpToTheThresholdDoNothing()
    {
        SwipeDetector player = LoadGame();

        // 200 pixels either way must change nothing: no jump from the ground, and no early drop
        // during a jump.
        Host.Swipe(200);
        Host.Run(0.1f);
        Assert.True(player.grounded);

        player.HoppeKnapp();
        Host.Run(0.1f);
        Host.Swipe(-200);
        Host.Run(0.2f);
        Assert.False(player.grounded);
    }

    [Fact]
    public void StrikeSetsTheHitTrigger()
    {
        SwipeDetector player = LoadGame();

        player.Slåknapp();
        Host.Run(0.1f);
        Assert.Equal(new[] { Animator.StringToHash("Hit") }, player.GetComponent<Animator>().triggers);
    }

    [Fact]
    public void StrikeWaitsForItsCooldown()
    {
        SwipeDetector player = LoadGame();
        List<int> triggers = player.GetComponent<Animator>().triggers;

        player.Slåknapp();
        Host.Run(0.1f);
        // This second press falls inside the cooldown. It gives no trigger 0.6 s after the first
        // press, but it does give one by 0.8 s, without being pressed again.
        player.Slåknapp();
        Host.Run(0.5f);
        Assert.Single(triggers);
        Host.Run(0.2f);
        Assert.Equal(2, triggers.Count);
    }

    [Fact]
    public void HitFlashRisesToSixTenthsThenFades()
    {
        SwipeDetector player = LoadGame();

        // Sets the hit flag directly. The peak may overshoot 0.6 by a frame's step, up to 0.65,
        // and within one second the flag must be cleared and the flash fully clear again.
        player.mistetLiv = true;
        float highest = 0;
        for (int frame = 0; frame < 60; frame++)
        {
            Engine.Frame(1 / 60f);
            highest = System.Math.Max(highest, player.flashrod.color.a);
        }
        Assert.InRange(highest, 0.6f, 0.65f);
        Assert.False(player.mistetLiv);
        Assert.True(player.flashrod.color.a <= 0);
    }

    /// <summary>
    /// Score 50 at upgradC 2: three coins and a bonus one; it happens once.
    /// </summary>
    [Fact]
    public void GameOverTurnsScoreIntoCoinsOnce()
    {
        PlayerPrefs.SetInt("coins", 10);
        PlayerPrefs.SetInt("upgradC", 2);
        PlayerPrefs.SetFloat("Highscorekey", 20);
        SwipeDetector player = LoadGame();

        player.Poengsum = 50;
        player.health = 0;
        // Sixty frames run with health at 0. Coins must still be 10 + 4 = 14, so the payout may
        // not repeat each frame, and the highscore of 20 is raised to 50.
        Host.Run(1);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("Gameover"));
        Assert.Equal(new[] { "50", "50", "Total: 14", "Coins: +4" },
            new[] { player.scoreEnd.text, player.highscoreEnd.text, player.coinsEnd.text, player.coinruntxt.text });
        Assert.Equal(14, PlayerPrefs.GetInt("coins", -1));
        Assert.Equal(50, PlayerPrefs.GetFloat("Highscorekey", -1), 1);
    }

    [Fact]
    public void EveryFull15PointsPaysAndALowerScoreKeepsTheHighscore()
    {
        PlayerPrefs.SetFloat("Highscorekey", 100);
        SwipeDetector player = LoadGame();

        // Time stands still, so the score stays at exactly 30.
        Time.timeScale = 0;
        player.Poengsum = 30;
        player.health = 0;
        Host.Run(0.1f);
        // At upgradC 0 a score of 30 holds two full 15s, so 2 coins; the saved highscore of 100
        // beats 30 and stays.
        Assert.Equal("Coins: +2", player.coinruntxt.text);
        Assert.Equal("100", player.highscoreEnd.text);
        Assert.Equal(100, PlayerPrefs.GetFloat("Highscorekey", -1));
    }

    [Fact]
    public void AdCooldownCountsDownDuringPlay()
    {
        PlayerPrefs.SetFloat("Time", 100);
        LoadGame();

        Host.Run(10);
        // LoadGame's five scene frames plus the 600 frames of Run(10) come to about 10.08 s, so
        // about 89.92 is expected.
        Assert.InRange(PlayerPrefs.GetFloat("Time", -1), 89.8f, 90f);
    }

    [Fact]
    public void SpawnerRollsInTheAirEvery4_1AndOnTheGroundEvery2_7Seconds()
    {
        LoadGame();
        // Loading already spawns one air obstacle and one ground roll; arrows and KRYSS always
        // come in equal numbers.
        Assert.Equal(1, Count("Snillfugl", "Slemfugl"));
        Assert.Equal(1, Count("katt", "Stein"));
        int arrows = Count("arrow");
        Assert.Equal(arrows, Count("KRYSS"));

        // About 2.83 s have passed by now: past the 2.7 s ground interval but short of the 4.1 s
        // air interval.
        Host.Run(2.75f);
        Assert.Equal(1, Count("Snillfugl", "Slemfugl"));
        // An arrow skips the next ground roll.
        Assert.Equal(arrows == 1 ? 1 : 2, Count("katt", "Stein"));
        // About 4.23 s in, past 4.1 s, so a second air obstacle has come.
        Host.Run(1.4f);
        Assert.Equal(2, Count("Snillfugl", "Slemfugl"));
        foreach (GameObject clone in SceneManager.objects.Where(o => o.name.EndsWith("(Clone)")))
        {
            Assert.Equal(Positions[clone.name], clone.transform.localPosition);
            Assert.Equal("Bane", clone.transform.parent.gameObject.name);
        }
    }

    [Fact]
    public void ArrowsComeOneInThreeAndSkipTheNextGroundRollAndTheFriendlyBirdComesTwiceInThree()
    {
        LoadGame();
        // Waits up to 100 s for the first arrow; every arrow brings a KRYSS.
        for (int tries = 0; tries < 1000 && Count("KRYSS") == 0; tries++)
        {
            Host.Run(0.1f);
        }
        int ground = Count("katt", "Stein");
        Host.Run(2.8f);
        // 2.8 s later, the ground roll after the arrow has been skipped and no further arrow came;
        // the roll after that spawns a ground obstacle again.
        Assert.Equal((ground, 1), (Count("katt", "Stein"), Count("arrow")));
        Host.Run(2.8f);
        Assert.Equal(ground + 1, Count("katt", "Stein"));

        // Each long frame rolls once in the air and once on the ground.
        for (int roll = 0; roll < 300; roll++)
        {
            Engine.Frame(4.2f);
        }
        // Wide ranges, since 300 random rolls vary: about two in three birds are friendly, and the
        // arrow-to-ground-obstacle ratio must fall between 0.2 and 0.5.
        Assert.InRange(Count("Snillfugl") / (float)Count("Snillfugl", "Slemfugl"), 0.55f, 0.78f);
        Assert.InRange(Count("arrow") / (float)Count("katt", "Stein"), 0.2f, 0.5f);
    }
}
