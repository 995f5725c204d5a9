/*
 * Drives the game through Play commands and checks the advert and analytics lines it prints. The
 * first test reloads the scene by pausing and going home, and back-dates the saved ads record
 * between reloads. An interstitial should then appear only once that record is older than a
 * minute, and a thirteen-hour-old record should show none. The second test clears the analytics
 * ready flag by hand and checks that an event is dropped until a retried setup sets the flag
 * again.
 */
using System;
using System.Threading;
using Xunit;

public class AdsAndAnalyticsTests
{
    /// <summary>A run, paused, then back to the menu: the scene loads again.</summary>
    private static string Reload(Play game)
    {
        game.StartRun();
        return game.Do("click PauseButton", "click PauseHomeButton");
    }

    /// <summary>
    /// Back-dates both timestamps of the ads record by age, so the next reload judges the record to
    /// be that old.
    /// </summary>
    private static void AgeAdsRecord(TimeSpan age) =>
        GameManager.instance.adsData = new GameManager.AdsData(DateTime.UtcNow - age, DateTime.UtcNow - age, 1, 0, 5);

    [Fact]
    public void AReloadShowsTheInterstitialOnlyWhenTheAdsRecordIsOverAMinuteOld()
    {
        using Play game = new Play();
        string printed = game.Do("wait 0.1");
        foreach (int placement in new[] { 1, 2, 3, 4, 5 }) Assert.Contains($"[analytics] Placement_{placement}_Loaded", printed);

        // The record was written moments ago at launch, so this reload prints the menu event but
        // shows no interstitial.
        printed = Reload(game);
        Assert.Contains("[analytics] Main_Menu_Screen", printed);
        Assert.DoesNotContain("AdMob interstitial", printed);

        // Five minutes is past the one-minute threshold, so the reload must show the interstitial
        // and report placement 1 opening and then closing.
        AgeAdsRecord(TimeSpan.FromMinutes(5));
        printed = Reload(game);
        Assert.Contains("[phone] advert shown: AdMob interstitial", printed);
        Assert.Contains("[analytics] Placement_1_Opened", printed);
        Assert.Contains("[analytics] Placement_1_Closed", printed);
        AgeAdsRecord(TimeSpan.FromMinutes(5));
        Assert.Contains("[analytics] Placement_1_Opened", Reload(game));
        Assert.Contains("AdsManager Not Loaded", game.Launch());

        // At thirteen hours no interstitial appears, and afterwards the record's death count reads
        // zero.
        AgeAdsRecord(TimeSpan.FromHours(13));
        Assert.DoesNotContain("AdMob interstitial", Reload(game));
        Assert.Equal(0, GameManager.instance.adsData.deathTimes);
    }

    [Fact]
    public void EventsBeforeAnalyticsIsReadyAreDroppedAndSetupIsTriedAgain()
    {
        using Play game = new Play();
        game.Do("wait 1.1");
        // With the flag cleared, the next analytics event finds setup missing: the event is not
        // printed, and setup is started again.
        AnalyticsManager.isInitialized = false;
        string printed = game.Do("click SettingsButton");
        Assert.Contains("Firebase is not initialized. Trying to initialize again.", printed);
        Assert.DoesNotContain("[analytics] Setting_Button", printed);

        // Setup finishes away from the test thread, so the test polls for up to five seconds
        // before expecting the second click's event to go through.
        Assert.True(SpinWait.SpinUntil(() => AnalyticsManager.isInitialized, 5000));
        Assert.Contains("[analytics] Setting_Button", game.Do("click SettingsButton"));
    }
}
