/*
 * Runs the main menu: it loads saved progress from PlayerPrefs in Start, rewrites coins and the ad
 * cooldown to PlayerPrefs every frame, and redraws the coin, price, timer and upgrade-marker UI in
 * Update. Button handlers change the same fields and Update reflects them: menu panels, the page
 * index Side, four upgrade tracks bought with coins, and a rewarded ad that pays coins and starts
 * a 20-minute cooldown. The upgrade levels and the "coins" and "Time" keys are also read by
 * SwipeDetector during a run, which adds coins back to "coins".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
public class Mainmenu : MonoBehaviour
{
    public GameObject Howtoplay;
    public GameObject Shopload;
    /// <summary>
    /// Seven marker objects per upgrade track, one for each level that can be bought. Start hides
    /// them all, and Update shows markers 0..level-1 for the current level without hiding any
    /// again.
    /// </summary>
    public GameObject side1, side2, side3, upgradTT0, upgradTT1, upgradTT2, upgradTT3, upgradTT4, upgradTT5, upgradTT6, upgradTM0, upgradTM1, upgradTM2, upgradTM3, upgradTM4, upgradTM5, upgradTM6, upgradC0, upgradC1, upgradC2, upgradC3, upgradC4, upgradC5, upgradC6, upgradSCD0, upgradSCD1, upgradSCD2, upgradSCD3, upgradSCD4, upgradSCD5, upgradSCD6;

    public Text coinstxt, pris1txt, pris2txt,pris3txt,pris4txt;
    /// <summary>
    /// The upgrade levels run from 0 to 7, and 7 means fully bought. pris1..pris4 hold the next
    /// price of the TT, TM, C and SCD tracks as Update computes it. antallplays counts plays toward
    /// the next interstitial ad.
    /// </summary>
    public int Side, coins, upgradTT,upgradTM,upgradC,upgradSCD, pris1,pris2,pris3,pris4, antallplays;
    public Text timerText;
    /// <summary>
    /// Seconds left on the rewarded-ad cooldown. It is saved under "Time" every frame, and
    /// SwipeDetector loads and counts down the same key during a run.
    /// </summary>
    private float time;
    
    public void ShowRewardedAd()
    {
        // An ad is offered only once the cooldown has run out, that is when time is zero or below.
        if (Advertisement.IsReady("rewardedVideo") && time <= 0)
        {
            // Without the callback there would be no notice of how the ad ended, and no reward
            // would be paid.
            ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    public void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }


        // Only a finished ad pays out. A skipped or failed ad is logged, leaves coins unchanged
        // and does not start the cooldown.
        if (result == ShowResult.Finished)
        {
            
            // The reward grows with the sum of all four upgrade levels. With levels TT 2, TM 1, C
            // 0 and SCD 3 it is 15 * (6 + 1) = 105 coins, and with no upgrades it is 15.
            coins += 15 * (upgradC + upgradTT + upgradTM + upgradSCD + 1);
            // The cooldown starts only after a paid reward, so the next ad is blocked for 1200
            // seconds.
            StartCoundownTimer();
        }
    }
    public void Play()
    {
       
        // The scene switch takes effect after this frame, so the counter and ad code below still
        // run first.
        SceneManager.LoadScene("Spillet");
        antallplays++;
        PlayerPrefs.SetInt("antallplays", antallplays);
        // Every tenth play triggers an interstitial ad.
        if (antallplays >= 10)
        {
            // Subtracting 10 keeps any count above 10, and the new value is saved before the ad is
            // shown.
            antallplays -= 10;

            PlayerPrefs.SetInt("antallplays", antallplays);
            
            Advertisement.Show();

        }
        

    }
    public void Howtoplayknapp()
    {
        Howtoplay.SetActive(true);
        // Opening the guide always returns it to its first page.
        Side = 1;

    }
    public void Shopbutton()
    {

        Shopload.SetActive(true);

    }
    public void closeshop()
    {
        Shopload.SetActive(false);
    }
    public void Pilhøyre()
    {
        // Side has no bounds here. Update shows side1..side3 only for values 1 to 3, and any other
        // value hides all three pages.
        Side++;
    }
    public void Pilvenstre()
    {
        Side--;
    }
    public void KrysseUtHTP()
    {
        Howtoplay.SetActive(false);
    }
    private void StartCoundownTimer()
    {
        // The cooldown is armed only when a timer label is assigned, so with no label an ad pays
        // out and leaves time unchanged.
        if (timerText != null)
        {
            // 1200 seconds is the 20 minutes shown in the text.
            time = 1200;
            timerText.text = "Time Left: 20:00:000";
        }
    }
    /// <summary>
    /// Buys the next TT level for the price of the current one: 15, 30, 60, 120, 250, 1000 and 2500
    /// for levels 0 to 6. Nothing happens if coins are short. At level 7 no branch matches, so no
    /// purchase is made. The new level is saved at once, but coins are saved only by the next
    /// Update.
    /// </summary>
    public void upgraderTT()
    {
        if (upgradTT == 0)
        {
            if (coins >= 15)
            {
                coins -= 15;
                upgradTT++;
                PlayerPrefs.SetInt("upgradTT", upgradTT);

            }

        }
        else if (upgradTT == 1)
        {
            if (coins >= 30)
            {
                coins -= 30;
                upgradTT++;
                PlayerPrefs.SetInt("upgradTT", upgradTT);

            }

        }
        else if (upgradTT == 2)
        {
            if (coins >= 60)
            {
                coins -= 60;
                upgradTT++;
                PlayerPrefs.SetInt("upgradTT", upgradTT);

            }

        }
        else if (upgradTT == 3)
        {
            if (coins >= 120)
            {
                coins -= 120;
                upgradTT++;
                PlayerPrefs.SetInt("upgradTT", upgradTT);

            }

        }
        else if (upgradTT == 4)
        {
            if (coins >= 250)
            {
                coins -= 250;
                upgradTT++;
                PlayerPrefs.SetInt("upgradTT", upgradTT);

            }

        }
        else if (upgradTT == 5)
        {
            if (coins >= 1000)
            {
                coins -= 1000;
                upgradTT++;
                PlayerPrefs.SetInt("upgradTT", upgradTT);

            }

        }
        else if (upgradTT == 6)
        {
            // The last tier takes the level to 7, and Update shows that level with a price of 0.
            if (coins >= 2500)
            {
                coins -= 2500;
                upgradTT++;
                PlayerPrefs.SetInt("upgradTT", upgradTT);

            }

        }


    }
    /// <summary>
    /// Same price ladder and rules as upgraderTT, for the TM level under key "upgradTM". The prices
    /// must match pris2 in Update or the shown price will differ from the charged one.
    /// </summary>
    public void upgraderTM()
    {
        if (upgradTM == 0)
        {
            if (coins >= 15)
            {
                coins -= 15;
                upgradTM++;
                PlayerPrefs.SetInt("upgradTM", upgradTM);

            }

        }
        else if (upgradTM == 1)
        {
            if (coins >= 30)
            {
                coins -= 30;
                upgradTM++;
                PlayerPrefs.SetInt("upgradTM", upgradTM);

            }

        }
        else if (upgradTM == 2)
        {
            if (coins >= 60)
            {
                coins -= 60;
                upgradTM++;
                PlayerPrefs.SetInt("upgradTM", upgradTM);

            }

        }
        else if (upgradTM == 3)
        {
            if (coins >= 120)
            {
                coins -= 120;
                upgradTM++;
                PlayerPrefs.SetInt("upgradTM", upgradTM);

            }

        }
        else if (upgradTM == 4)
        {
            if (coins >= 250)
            {
                coins -= 250;
                upgradTM++;
                PlayerPrefs.SetInt("upgradTM", upgradTM);

            }

        }
        else if (upgradTM == 5)
        {
            if (coins >= 1000)
            {
                coins -= 1000;
                upgradTM++;
                PlayerPrefs.SetInt("upgradTM", upgradTM);

            }

        }
        else if (upgradTM == 6)
        {
            if (coins >= 2500)
            {
                coins -= 2500;
                upgradTM++;
                PlayerPrefs.SetInt("upgradTM", upgradTM);

            }

        }
    }
    /// <summary>
    /// Same price ladder as upgraderTT, for the C level under key "upgradC". SwipeDetector uses
    /// this level for bonus coins at the end of a run.
    /// </summary>
    public void upgraderC()
    {
        if (upgradC == 0)
        {
            if (coins >= 15)
            {
                coins -= 15;
                upgradC++;
                PlayerPrefs.SetInt("upgradC", upgradC);

            }

        }
        else if (upgradC == 1)
        {
            if (coins >= 30)
            {
                coins -= 30;
                upgradC++;
                PlayerPrefs.SetInt("upgradC", upgradC);

            }

        }
        else if (upgradC == 2)
        {
            if (coins >= 60)
            {
                coins -= 60;
                upgradC++;
                PlayerPrefs.SetInt("upgradC", upgradC);

            }

        }
        else if (upgradC == 3)
        {
            if (coins >= 120)
            {
                coins -= 120;
                upgradC++;
                PlayerPrefs.SetInt("upgradC", upgradC);

            }

        }
        else if (upgradC == 4)
        {
            if (coins >= 250)
            {
                coins -= 250;
                upgradC++;
                PlayerPrefs.SetInt("upgradC", upgradC);

            }

        }
        else if (upgradC == 5)
        {
            if (coins >= 1000)
            {
                coins -= 1000;
                upgradC++;
                PlayerPrefs.SetInt("upgradC", upgradC);

            }

        }
        else if (upgradC == 6)
        {
            if (coins >= 2500)
            {
                coins -= 2500;
                upgradC++;
                PlayerPrefs.SetInt("upgradC", upgradC);

            }

        }
    }
    /// <summary>
    /// Same price ladder as upgraderTT, for the SCD level under key "upgradSCD". SwipeDetector adds
    /// this level to the starting health of 3.
    /// </summary>
    public void upgraderSCD()
    {
        if(upgradSCD == 0)
        {
            if (coins >= 15)
            {
                coins -= 15;
                upgradSCD++;
                PlayerPrefs.SetInt("upgradSCD", upgradSCD);

            }

        }
        else if (upgradSCD == 1)
        {
            if (coins >= 30)
            {
                coins -= 30;
                upgradSCD++;
                PlayerPrefs.SetInt("upgradSCD", upgradSCD);

            }

        }
        else if (upgradSCD == 2)
        {
            if (coins >= 60)
            {
                coins -= 60;
                upgradSCD++;
                PlayerPrefs.SetInt("upgradSCD", upgradSCD);

            }

        }
        else if (upgradSCD == 3)
        {
            if (coins >= 120)
            {
                coins -= 120;
                upgradSCD++;
                PlayerPrefs.SetInt("upgradSCD", upgradSCD);

            }

        }
        else if (upgradSCD == 4)
        {
            if (coins >= 250)
            {
                coins -= 250;
                upgradSCD++;
                PlayerPrefs.SetInt("upgradSCD", upgradSCD);

            }

        }
        else if (upgradSCD == 5)
        {
            if (coins >= 1000)
            {
                coins -= 1000;
                upgradSCD++;
                PlayerPrefs.SetInt("upgradSCD", upgradSCD);

            }

        }
        else if (upgradSCD == 6)
        {
            if (coins >= 2500)
            {
                coins -= 2500;
                upgradSCD++;
                PlayerPrefs.SetInt("upgradSCD", upgradSCD);

            }

        }
    }

    void Start()
    {
        // Every saved value defaults to 0 on a first launch.
        antallplays = PlayerPrefs.GetInt("antallplays", 0);
        // SwipeDetector sets timeScale to 0 at game over, so returning to the menu must restore
        // it, or the deltaTime-driven cooldown would stand still.
        Time.timeScale = 1;
        // The cooldown carries over from the last run or session, including the time SwipeDetector
        // counted down in play.
        time = PlayerPrefs.GetFloat("Time", 0);
        upgradTT = PlayerPrefs.GetInt("upgradTT", 0);
        upgradTM = PlayerPrefs.GetInt("upgradTM", 0);
        upgradC = PlayerPrefs.GetInt("upgradC", 0);
        upgradSCD = PlayerPrefs.GetInt("upgradSCD", 0);
        coins = PlayerPrefs.GetInt("coins", 0);
        Side = 1;
        // All panels, pages and markers start hidden. Update then turns on the ones that match
        // Side and the loaded levels.
        Howtoplay.SetActive(false);
        Shopload.SetActive(false);
        side1.SetActive(false);
        side2.SetActive(false);
        side3.SetActive(false);
        upgradTT0.SetActive(false); upgradTT1.SetActive(false); upgradTT2.SetActive(false); upgradTT3.SetActive(false); upgradTT4.SetActive(false); upgradTT5.SetActive(false); upgradTT6.SetActive(false);
        upgradTM0.SetActive(false); upgradTM1.SetActive(false); upgradTM2.SetActive(false); upgradTM3.SetActive(false); upgradTM4.SetActive(false); upgradTM5.SetActive(false); upgradTM6.SetActive(false);
        upgradC0.SetActive(false); upgradC1.SetActive(false); upgradC2.SetActive(false); upgradC3.SetActive(false); upgradC4.SetActive(false); upgradC5.SetActive(false); upgradC6.SetActive(false);
        upgradSCD0.SetActive(false); upgradSCD1.SetActive(false); upgradSCD2.SetActive(false); upgradSCD3.SetActive(false); upgradSCD4.SetActive(false); upgradSCD5.SetActive(false); upgradSCD6.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Coins are saved every frame, which also stores changes from purchases and rewards.
        PlayerPrefs.SetInt("coins", coins);
        
        PlayerPrefs.SetFloat("Time", time);
        if (timerText != null)
        {
            // Counting stops once time drops just below zero, so it does not keep falling.
            if (time >= 0)
            {
                time -= Time.deltaTime;

                // With time 754.37 this gives minutes 12, seconds floor(34.37) = 34, and
                // hundredths floor(75437 % 100) = 37, shown as "12:34:37".
                string minutes = Mathf.Floor(time / 60).ToString("00");
                string seconds = Mathf.Floor(time % 60).ToString("00");
                string fraction = Mathf.Floor(time * 100 % 100).ToString("00");

                timerText.text = "Time Left: " + minutes + ":" + seconds + ":" + fraction;
            }
            else
            {
                // The offered amount uses the same formula as the payout in HandleShowResult.
                timerText.text = "Watch an ad for " + (15 * (upgradC + upgradTT + upgradTM + upgradSCD + 1)) + " coins";

            }
        }
        coinstxt.text = "Coins: " + coins.ToString();
        // The price texts are written before the pris values below are computed, so on each frame
        // they show the previous frame's prices.
        pris1txt.text = "Price: " + pris1.ToString();
        pris2txt.text = "Price: " + pris2.ToString();
        pris3txt.text = "Price: " + pris3.ToString();
        pris4txt.text = "Price: " + pris4.ToString();

        // The price table here repeats the ladder in upgraderTT. At level n, markers 0..n-1 are
        // switched on.
        if (upgradTT == 0)
        {
            pris1 = 15;
        }
        if (upgradTT == 1) { upgradTT0.SetActive(true);

            pris1 = 30;
        }
        if (upgradTT == 2) { upgradTT0.SetActive(true); upgradTT1.SetActive(true);

            pris1 = 60;
        }
        if (upgradTT == 3) { upgradTT0.SetActive(true); upgradTT1.SetActive(true); upgradTT2.SetActive(true);

            pris1 = 120;
        }
        if (upgradTT == 4) { upgradTT0.SetActive(true); upgradTT1.SetActive(true); upgradTT2.SetActive(true); upgradTT3.SetActive(true);

            pris1 = 250;
        }
        if (upgradTT == 5) { upgradTT0.SetActive(true); upgradTT1.SetActive(true); upgradTT2.SetActive(true); upgradTT3.SetActive(true); upgradTT4.SetActive(true);

            pris1 = 1000;
        }
        if (upgradTT == 6) { upgradTT0.SetActive(true); upgradTT1.SetActive(true); upgradTT2.SetActive(true); upgradTT3.SetActive(true); upgradTT4.SetActive(true); upgradTT5.SetActive(true);

            pris1 = 2500;
        }
        // Level 7 is the highest TT level. All seven markers are on and the price shows 0.
        if (upgradTT == 7) { upgradTT0.SetActive(true); upgradTT1.SetActive(true); upgradTT2.SetActive(true); upgradTT3.SetActive(true); upgradTT4.SetActive(true); upgradTT5.SetActive(true); upgradTT6.SetActive(true);
            pris1 = 0;
        }

        if (upgradTM == 0)
        {
            pris2 = 15;
        }
        if (upgradTM == 1) { upgradTM0.SetActive(true);
            pris2 = 30;
        }
        if (upgradTM == 2) { upgradTM0.SetActive(true); upgradTM1.SetActive(true);
            pris2 = 60;
        }
        if (upgradTM == 3) { upgradTM0.SetActive(true); upgradTM1.SetActive(true); upgradTM2.SetActive(true);
            pris2 = 120;
        }
        if (upgradTM == 4) { upgradTM0.SetActive(true); upgradTM1.SetActive(true); upgradTM2.SetActive(true); upgradTM3.SetActive(true);
            pris2 = 250;
        }
        if (upgradTM == 5) { upgradTM0.SetActive(true); upgradTM1.SetActive(true); upgradTM2.SetActive(true); upgradTM3.SetActive(true); upgradTM4.SetActive(true);
            pris2 = 1000;
        }
        if (upgradTM == 6) { upgradTM0.SetActive(true); upgradTM1.SetActive(true); upgradTM2.SetActive(true); upgradTM3.SetActive(true); upgradTM4.SetActive(true); upgradTM5.SetActive(true);
            pris2 = 2500;
        }
        if (upgradTM == 7) { upgradTM0.SetActive(true); upgradTM1.SetActive(true); upgradTM2.SetActive(true); upgradTM3.SetActive(true); upgradTM4.SetActive(true); upgradTM5.SetActive(true); upgradTM6.SetActive(true);
            pris2 = 0;
        }
        if (upgradC == 0)
        {
            pris3 = 15;
        }
        if (upgradC == 1) { upgradC0.SetActive(true);
            pris3 = 30;
        }
        if (upgradC == 2) { upgradC0.SetActive(true); upgradC1.SetActive(true);
            pris3 = 60;
        }
        if (upgradC == 3) { upgradC0.SetActive(true); upgradC1.SetActive(true); upgradC2.SetActive(true);
            pris3 = 120;
        }
        if (upgradC == 4) { upgradC0.SetActive(true); upgradC1.SetActive(true); upgradC2.SetActive(true); upgradC3.SetActive(true);
            pris3 = 250;
        }
        if (upgradC == 5) { upgradC0.SetActive(true); upgradC1.SetActive(true); upgradC2.SetActive(true); upgradC3.SetActive(true); upgradC4.SetActive(true);
            pris3 = 1000;
        }
        if (upgradC == 6) { upgradC0.SetActive(true); upgradC1.SetActive(true); upgradC2.SetActive(true); upgradC3.SetActive(true); upgradC4.SetActive(true); upgradC5.SetActive(true);
            pris3 = 2500;
        }
        if (upgradC == 7) { upgradC0.SetActive(true); upgradC1.SetActive(true); upgradC2.SetActive(true); upgradC3.SetActive(true); upgradC4.SetActive(true); upgradC5.SetActive(true);upgradC6.SetActive(true);
            pris3 = 0;
        }
        if (upgradSCD == 0)
        {
            pris4 = 15;
        }
        if (upgradSCD == 1) { upgradSCD0.SetActive(true);
            pris4 = 30;
        }
        if (upgradSCD == 2) { upgradSCD0.SetActive(true); upgradSCD1.SetActive(true);
            pris4 = 60;
        }
        if (upgradSCD == 3) { upgradSCD0.SetActive(true); upgradSCD1.SetActive(true); upgradSCD2.SetActive(true);
            pris4 = 120;
        }
        if (upgradSCD == 4) { upgradSCD0.SetActive(true); upgradSCD1.SetActive(true); upgradSCD2.SetActive(true); upgradSCD3.SetActive(true);
            pris4 = 250;
        }
        if (upgradSCD == 5) { upgradSCD0.SetActive(true); upgradSCD1.SetActive(true); upgradSCD2.SetActive(true); upgradSCD3.SetActive(true); upgradSCD4.SetActive(true);
            pris4 = 1000;
        }
        if (upgradSCD == 6) { upgradSCD0.SetActive(true); upgradSCD1.SetActive(true); upgradSCD2.SetActive(true); upgradSCD3.SetActive(true); upgradSCD4.SetActive(true); upgradSCD5.SetActive(true);
            pris4 = 2500;
        }
        if (upgradSCD == 7) { upgradSCD0.SetActive(true); upgradSCD1.SetActive(true); upgradSCD2.SetActive(true); upgradSCD3.SetActive(true); upgradSCD4.SetActive(true); upgradSCD5.SetActive(true);upgradSCD6.SetActive(true);
            pris4 = 0;
        }


        // Exactly one page is visible when Side is 1, 2 or 3.
        if (Side == 1) { side1.SetActive(true); } else { side1.SetActive(false); }
        if (Side == 2) {side2.SetActive(true); } else { side2.SetActive(false); }
        if (Side == 3) { side3.SetActive(true); } else { side3.SetActive(false); }

       

    }
}
