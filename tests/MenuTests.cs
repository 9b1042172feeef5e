using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    /// <summary>
    /// Expected price of the next level for levels 0 to 6; at level 7 the price text shows 0.
    /// </summary>
    static readonly int[] Ladder = { 15, 30, 60, 120, 250, 1000, 2500 };

    [Fact]
    public void StartLoadsTheSavedStateAndShowsIt()
    {
        var levels = new Dictionary<string, int> { ["upgradTT"] = 2, ["upgradTM"] = 0, ["upgradC"] = 1, ["upgradSCD"] = 6 };
        foreach (var level in levels)
        {
            PlayerPrefs.SetInt(level.Key, level.Value);
        }
        PlayerPrefs.SetInt("coins", 100);
        Load(Host.Menu);
        Mainmenu menu = Find<Mainmenu>();

        Assert.Equal("Coins: 100", menu.coinstxt.text);
        // Levels 2, 0, 1 and 6 give Ladder[2] = 60, Ladder[0] = 15, Ladder[1] = 30 and Ladder[6] =
        // 2500.
        Assert.Equal(new[] { "Price: 60", "Price: 15", "Price: 30", "Price: 2500" },
            new[] { menu.pris1txt.text, menu.pris2txt.text, menu.pris3txt.text, menu.pris4txt.text });
        Assert.Equal("Watch an ad for 150 coins", menu.timerText.text);
        foreach (var level in levels)
        {
            for (int marker = 0; marker < 7; marker++)
            {
                // Markers are named after the key plus an index 0 to 6; exactly those below the
                // level are shown, e.g. upgradTT 2 shows upgradTT0 and upgradTT1.
                Assert.Equal(marker < level.Value, Shown(level.Key + marker));
            }
        }
        Assert.False(Shown("Howtoplay") || Shown("Shopload"));
    }

    [Fact]
    public void ShopOpensAndCloses()
    {
        Load(Host.Menu);
        Mainmenu menu = Find<Mainmenu>();

        menu.Shopbutton();
        Host.Run(0.1f);
        Assert.True(Shown("Shopload"));
        menu.closeshop();
        Host.Run(0.1f);
        Assert.False(Shown("Shopload"));
    }

    /// <summary>
    /// Each upgrade, level by level: one coin short buys nothing, the price buys the level, saves it
    /// and shows the next price and marker; at level 7 nothing more is bought.
    /// </summary>
    [Fact]
    public void EachUpgradeClimbsThePriceLadderToSeven()
    {
        Load(Host.Menu);
        Mainmenu menu = Find<Mainmenu>();
        var upgrades = new (Action buy, Func<int> level, string key, Text price)[]
        {
            (menu.upgraderTT, () => menu.upgradTT, "upgradTT", menu.pris1txt),
            (menu.upgraderTM, () => menu.upgradTM, "upgradTM", menu.pris2txt),
            (menu.upgraderC, () => menu.upgradC, "upgradC", menu.pris3txt),
            (menu.upgraderSCD, () => menu.upgradSCD, "upgradSCD", menu.pris4txt),
        };
        foreach (var upgrade in upgrades)
        {
            for (int level = 0; level < 7; level++)
            {
                menu.coins = Ladder[level] - 1;
                upgrade.buy();
                Assert.Equal(level, upgrade.level());

                menu.coins = Ladder[level];
                upgrade.buy();
                // Three frames run before the price text and marker are read.
                Host.Run(0.05f);
                // The exact price must leave 0 coins, raise the level by one and save it under the
                // same key; after level 6 the price shown is 0.
                Assert.Equal((level + 1, 0, level + 1), (upgrade.level(), menu.coins, PlayerPrefs.GetInt(upgrade.key, -1)));
                Assert.Equal("Price: " + (level < 6 ? Ladder[level + 1] : 0), upgrade.price.text);
                Assert.True(Shown(upgrade.key + level));
            }
            menu.coins = 5000;
            upgrade.buy();
            // At level 7 even 5000 coins buy nothing and are all kept.
            Assert.Equal((7, 5000), (upgrade.level(), menu.coins));
        }
    }

    [Fact]
    public void GuideOpensOnPageOneAndTurnsPages()
    {
        Load(Host.Menu);
        Mainmenu menu = Find<Mainmenu>();

        // Turning the page before the guide is open must not matter; opening it still shows side1.
        menu.Pilhøyre();
        menu.Howtoplayknapp();
        Host.Run(0.1f);
        Assert.True(Shown("Howtoplay") && Shown("side1"));
        menu.Pilhøyre();
        menu.Pilhøyre();
        Host.Run(0.1f);
        Assert.True(Shown("side3") && !Shown("side1") && !Shown("side2"));
        menu.Pilvenstre();
        Host.Run(0.1f);
        Assert.True(Shown("side2") && !Shown("side3"));
        menu.KrysseUtHTP();
        Host.Run(0.1f);
        Assert.False(Shown("Howtoplay"));
    }

    [Fact]
    public void FinishedAdPaysAndStartsTheCooldown()
    {
        PlayerPrefs.SetInt("upgradTT", 1);
        PlayerPrefs.SetInt("upgradTM", 2);
        Load(Host.Menu);
        Mainmenu menu = Find<Mainmenu>();

        menu.ShowRewardedAd();
        Host.Run(1.5f);
        Assert.Equal(60, menu.coins);
        // Minutes, seconds and hundredths: about 1.6 s after the ad, 19:58 remains, and 1200 more
        // seconds end the cooldown.
        Assert.StartsWith("Time Left: 19:58:", menu.timerText.text);

        Host.Run(1200);
        Assert.Equal("Watch an ad for 60 coins", menu.timerText.text);
        menu.ShowRewardedAd();
        // Paid at once and without a frame, so coins go from 60 to 120.
        Assert.Equal(120, menu.coins);
    }

    [Fact]
    public void SkippedFailedOrCooldownAdsPayNothing()
    {
        Load(Host.Menu);
        Mainmenu menu = Find<Mainmenu>();

        menu.HandleShowResult(ShowResult.Skipped);
        menu.HandleShowResult(ShowResult.Failed);
        Host.Run(0.1f);
        Assert.Equal(0, menu.coins);
        Assert.Equal("Watch an ad for 15 coins", menu.timerText.text);

        menu.ShowRewardedAd();
        // The second call falls inside the cooldown started by the first, so only 15 coins are
        // paid.
        menu.ShowRewardedAd();
        Host.Run(0.1f);
        Assert.Equal(15, menu.coins);
    }

    [Fact]
    public void TimerFloorsSecondsAndHundredths()
    {
        // Five menu frames run before the text is read.
        PlayerPrefs.SetFloat("Time", 119.996f + 5 / 60f);
        Load(Host.Menu);

        // 119.996 s is 1 minute and 59.996 s; its hundredths, 99.6, are floored to 99.
        Assert.Equal("Time Left: 01:59:99", Find<Mainmenu>().timerText.text);
    }

    [Fact]
    public void PlayLoadsTheGameAndCountsThePlay()
    {
        Load(Host.Menu);
        Find<Mainmenu>().Play();
        Host.Run(0.1f);

        Assert.Equal("Spillet", SceneManager.current);
        Assert.NotNull(Find<SwipeDetector>());
        // The play count starts at 0 with empty PlayerPrefs, so one play saves 1.
        Assert.Equal(1, PlayerPrefs.GetInt("antallplays", -1));
    }

    [Fact]
    public void TenthPlayShowsAnAdAndWrapsTheCount()
    {
        PlayerPrefs.SetInt("antallplays", 9);
        Load(Host.Menu);
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Find<Mainmenu>().Play();
        }
        finally
        {
            Console.SetOut(console);
        }

        Assert.Contains("[ad stand-in]", output.ToString());
        // The ninth saved play plus this one makes ten, and the count goes back to 0.
        Assert.Equal(0, PlayerPrefs.GetInt("antallplays", -1));
    }

    [Fact]
    public void CoinsAndCooldownSurviveARestart()
    {
        Load(Host.Menu);
        Find<Mainmenu>().ShowRewardedAd();
        Host.Run(60);

        // PlayerPrefs stays in memory between the two loads, since nothing here calls DeleteAll or
        // reads the file. About 60.1 s of frames have passed since the ad, which leaves 18:59.
        Load(Host.Menu);
        Mainmenu menu = Find<Mainmenu>();
        Assert.Equal("Coins: 15", menu.coinstxt.text);
        Assert.StartsWith("Time Left: 18:59:", menu.timerText.text);
    }
}
