/*
 * Drives the game through GameHarness to check the store, external links, ads, decorative motion
 * and library calls, mostly by tapping named buttons and reading the shared Log and Printed text.
 * Each test calls StartGame before its checks and starts it again to check the amazon: true
 * variant. Time passes only through Player.Run, Player.Frame and RunUntil, so timed effects are
 * checked by running a set number of seconds and then reading state. Every test ends by asserting
 * that Player.Errors is empty.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static GameHarness;

/// <summary>Jobs 9, 14, 15, 17, 18: store, links, ads, decorative behaviours, library calls.</summary>
public class ServicesTests
{
    /// <summary>
    /// Counts lines of Log, not Printed, that contain text, so a count can be taken before and
    /// after a series of calls and compared.
    /// </summary>
    static int Lines(string text) => Log.Split('\n').Count(l => l.Contains(text));

    /// <summary>Taps a button whose answer, the "coming soon" text, shows for one second only.</summary>
    static bool ShowsComingSoon(string button)
    {
        // The click is asserted to return null before the timing checks begin.
        Assert.Null(ScreenText.Click(button, 0));
        // Half a second in, the one-second text must be on screen; after 1.5 s in total it must be
        // gone from Printed.
        Player.Run(0.5f);
        bool shown = Printed.Contains("ComingText: Function Coming Soon!");
        Player.Run(1);
        return shown && !Printed.Contains("ComingText");
    }

    [Fact]
    public void Job09_Buying20HintsGoesThroughTheStore()
    {
        StartGame();
        Tap("StoreBtn");
        Assert.True(UITSConfirmPanel.Instance.buyHintIapPanel.activeInHierarchy);
        // The store refuses this first purchase, so Yes logs "not paid" and both the in-memory and
        // the saved hint counts stay at 0.
        Tap("YesBtn");
        Assert.Contains("not paid", Log);
        Assert.Equal(0, Settings.HINT_COUNT);
        Assert.Equal(0, SavedInt("HintCount"));

        try
        {
            StoreStandIn.StorePays = true;
            Tap("StoreBtn");
            Tap("YesBtn");
        }
        finally
        {
            // Resetting StorePays in finally keeps a failed assertion from leaving later purchases
            // paid.
            StoreStandIn.StorePays = false;
        }
        // After the paid purchase, the saved HintCount and Settings.HINT_COUNT must both be 20.
        Assert.Equal(20, SavedInt("HintCount"));
        Assert.Equal(20, Settings.HINT_COUNT);
        Assert.Contains("TipText: " + LocalizationService.Instance.GetTextByKey("BuyOverTip"), Printed);
        Tap("CloseBtn");
        Assert.False(TSUIController.Instance.tipPanel.activeSelf);
        Assert.Empty(Player.Errors);

        // With amazon: true, the store button only shows the coming-soon text and never opens the
        // confirm panel.
        StartGame(amazon: true);
        Assert.True(ShowsComingSoon("StoreBtn"));
        Assert.False(TSUIController.Instance.confirmPanel.activeSelf);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void Job14_RateMoreGamesLeaderboardShareFollowAndTheAmazonVariants()
    {
        const string prefs = "{ints:{lights_total_score:42}}";
        StartGame(prefs);
        Tap("RateBtn");
        Assert.Contains("OpenURL: market://details?id=PACKAGE_NAME_PLACEHOLDER", Log);
        Tap("MoreBtn");
        Assert.Contains("OpenURL: https://play.google.com/store/apps/dev?id=", Log);
        Tap("LeaderboardBtn");
        Assert.Contains("leaderboard UI requested", Log);
        Tap("ShareBtn");
        // Single requires exactly one Share line in Log, and that line is kept for the score check
        // at the end of the test.
        string share = Log.Split('\n').Single(l => l.StartsWith("Share: "));
        Assert.Contains("https://play.google.com/store/apps/details?id=PACKAGE_NAME_PLACEHOLDER", share);
        TSUIController.Instance.ShowConfirm(7);
        Player.Run(1);
        Tap("YesBtn");
        Assert.Contains("OpenURL: fb://page/", Log);
        Assert.Empty(Player.Errors);

        StartGame(prefs, amazon: true);
        Tap("RateBtn");
        Assert.Contains("OpenURL: amzn://apps/android?p=PACKAGE_NAME_PLACEHOLDER", Log);
        Assert.True(ShowsComingSoon("MoreBtn"));
        Assert.True(ShowsComingSoon("LeaderboardBtn"));
        Assert.DoesNotContain("leaderboard UI", Log);
        Assert.DoesNotContain("OpenURL: https", Log);
        Assert.Empty(Player.Errors);
        // share still holds the line captured in the first run, where the saved lights_total_score
        // was 42.
        Assert.Contains("My best score is 42.", share);
    }

    [Fact]
    public void Job15_AdsShowUntilNoAdsIsBought()
    {
        StartGame();
        ADSController.Instance.ShowBannerAds();
        ADSController.Instance.ShowInterstitialAD();
        Assert.Contains("banner ad shown", Log);
        Assert.Contains("interstitial ad shown", Log);

        ADSController.Instance.SetNoAds();
        Assert.Equal(1, SavedInt("NoAdsInAppBought"));
        Assert.Contains("banner ad removed", Log);
        // The number of ad lines is recorded after SetNoAds so that the later calls can be shown
        // to add none.
        int shown = Lines(" shown");
        ADSController.Instance.ShowBannerAds();
        ADSController.Instance.ShowInterstitialAD();
        ADSController.Instance.ShowVideoAds(3);
        Player.Run(1);
        Assert.Equal(shown, Lines(" shown"));
        // Running a second after ShowVideoAds(3) gives any reward time to land, and the hint count
        // must still be 0.
        Assert.Equal(0, Settings.HINT_COUNT);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void Job17_DecorativeBehavioursMove()
    {
        StartGame();
        Transform halo = Named("Halo"), bulb = Named("Bulb"), play = TSMain.Instance.playBtn.transform;
        float haloZ = halo.localEulerAngles.z, bulbY = bulb.localPosition.y;
        Player.Run(1);
        Assert.NotEqual(haloZ, halo.localEulerAngles.z);                                     // Rotating
        Assert.NotEqual(bulbY, bulb.localPosition.y);                                        // FloatUpDown
        Assert.NotEqual(1f, TSMain.Instance.leds.GetComponentsInChildren<Animator>()[0].speed); // TSRandAniSpeed

        // TSMainPanel: the play button shrinks when the main panel goes away (seen when it comes back,
        // before the menu's own entry scales it up again at 0.7 s).
        TSMain.Instance.GotoMenuMode();
        Player.Run(0.5f);
        TSMain.Instance.GotoMenu();
        Player.Run(0.5f);
        Assert.True(play.localScale.x < 0.5f);
        Player.Run(1);

        OpenLevelSelect(0);
        Assert.Null(ScreenText.Click("LevelBtn", 0));
        RunUntil(() => TSUIController.Instance.helpPanel.activeSelf);
        // One extra frame lets the hand start its motion, so its first read is at HandEnd and half
        // a second later it is at HandStart.
        Player.Frame();
        Transform hand = Named("Hand");
        float handY = hand.localPosition.y;
        Player.Run(0.5f);
        Assert.Equal(Named("HandEnd").localPosition.y, handY);                               // MoveIn
        Assert.Equal(Named("HandStart").localPosition.y, hand.localPosition.y);
        Tap("CloseBtn");
        Tap("BackBtn");
        Tap("YesBtn");
        Player.Run(1);
        OpenLevelSelect(0);
        Assert.Null(ScreenText.Click("LevelBtn", 0));
        RunUntil(() => TSUIController.Instance.helpPanel.activeSelf);
        Player.Run(0.5f);
        // Only the end position is checked here, showing that the hand moves in again when help is
        // opened a second time.
        Assert.Equal(Named("HandStart").localPosition.y, hand.localPosition.y);              // MoveIn, shown again

        Tap("CloseBtn");
        Transform timer = TSGame.Instance.timerText.transform;
        UnityEngine.UI.Image sand = Named("SandUp").GetComponent<UnityEngine.UI.Image>();
        float fill = sand.fillAmount;
        Player.Run(0.5f);
        Assert.NotEqual(fill, sand.fillAmount);                                              // TestFillAmount
        Assert.Equal(Vector3.one, timer.localScale);
        // The timer text must keep a scale of one until it reads below 10; only then is the
        // ScaleInOut effect expected to change it.
        RunUntil(() => int.Parse(TSGame.Instance.timerText.text) < 10, 100);
        Player.Run(0.5f);
        Assert.NotEqual(Vector3.one, timer.localScale);                                      // ScaleInOut
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void Job18_LibraryCalls()
    {
        string zone = Environment.GetEnvironmentVariable("TZ");
        Environment.SetEnvironmentVariable("TZ", "Asia/Shanghai"); // JavaScript time doesn't depend on it
        // ClearCachedData makes TimeZoneInfo read TZ again, both for the check and after the old
        // value is restored.
        TimeZoneInfo.ClearCachedData();
        try
        {
            // GetTimeLikeJS must agree with UTC Unix milliseconds within 2000 ms either way.
            Assert.InRange(Settings.GetTimeLikeJS() - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), -2000, 2000);
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", zone);
            TimeZoneInfo.ClearCachedData();
        }

        StartGame("{strings:{lights_last_level:'[2,1,1,1]'}}");
        OpenLevelSelect(0);
        Transform grid = TSLevelSelect.Instance.grid.transform;
        // With the saved lights_last_level of '[2,1,1,1]', the second grid button is clickable and
        // the third is not.
        Assert.True(grid.GetChild(1).GetComponent<TSLevelButton>().IfClickable());
        Assert.False(grid.GetChild(2).GetComponent<TSLevelButton>().IfClickable());
        IAPController.Instance.RestorePurchases();
        Assert.Contains("restore transactions refused", Log);
        Assert.Empty(Player.Errors);
    }
}
