/*
 * Checks the game-over panel and what follows it: continuing with saved coins, continuing by
 * watching adverts in recorded tiers, going home with its scene reload, and pausing. Crash places
 * a rock on the player and waits long enough for the panel to show. Each test then clicks buttons
 * by name and reads the printed screen and the managers' static instances. Saved values are
 * confirmed by loading them again from disk or by relaunching on the same data folder.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameOverTests
{

    /// <summary>The run ends on a rock; the game-over panel is up with its continue buttons.</summary>
    private static string Crash(Play game)
    {
        game.Put("Rock");
        // The 2.1-second wait lets the panel appear after the crash before the screen is printed.
        return game.Do("contact Rock", "wait 2.1", "show");
    }

    [Fact]
    public void ContinueSpendsTenSavedCoinsOrSaysThereAreNotEnough()
    {
        using Play game = new Play();
        game.StartRun();
        // Ten coins are collected one at a time, so the ten-coin continue leaves exactly zero.
        for (int i = 0; i < 10; i++)
        {
            game.Put("Coin");
            game.Do("contact Coin");
        }
        string screen = Crash(game);
        Assert.Contains("DeathCause: Avoid Rocks!", screen);
        Assert.Contains("SocialMessage: ", screen);
        Assert.Contains("ContinueCoinsButton", screen);

        screen = game.Do("click ContinueCoinsButton", "wait 0.6", "show");
        Assert.DoesNotContain("GameOverPanel", screen);
        Assert.Contains("CoinScore: 0", screen);
        Assert.Equal(PlayerStates.PLAYER_RUNNING, Play.Player.currentPlayerState);
        // Loading again from disk shows the spend was saved, not only shown on screen.
        GameDataManager.instance.LoadLocalMethod();
        Assert.Equal(0, GameDataManager.instance.gameData.totalCoins);

        Crash(game);
        // With zero coins the second continue is refused. The message is gone after 1.5 seconds,
        // the panel stays, and the player stays idle.
        Assert.Contains("NotEnoughCoins: Not enough coins", game.Do("click ContinueCoinsButton", "show"));
        screen = game.Do("wait 1.5", "show");
        Assert.DoesNotContain("NotEnoughCoins", screen);
        Assert.Contains("GameOverPanel", screen);
        Assert.Equal(PlayerStates.PLAYER_IDLE, Play.Player.currentPlayerState);
    }

    [Fact]
    public void AdvertsNeededToContinueFollowTheRecordedTiersAndTheRecordIsKept()
    {
        using Play game = new Play();
        game.StartRun();
        // The number of adverts needed for each continue, crash by crash: the first four need one,
        // the next two need two, and the seventh needs three.
        foreach (int needed in new[] { 1, 1, 1, 1, 2, 2, 3 })
        {
            Crash(game);
            // The first click is made offline, so no advert plays and the counter still reads
            // zero. A one-advert continue shows no counter at all.
            Assert.Contains(needed == 1 ? "[Continue For Free]" : $"[Continue For Free 0/{needed}]", game.Do("offline", "click ContinueFreeButton", "online", "show"));
            for (int watched = 1; watched < needed; watched++)
                Assert.Contains($"[Continue For Free {watched}/{needed}]", game.Do("click ContinueFreeButton", "show"));
            // The last click reaches the needed count, and after 0.6 seconds the panel is gone and
            // the player runs again.
            Assert.DoesNotContain("GameOverPanel", game.Do("click ContinueFreeButton", "wait 0.6", "show"));
            Assert.Equal(PlayerStates.PLAYER_RUNNING, Play.Player.currentPlayerState);
        }
        // After the seven crashes the recorded death count reads 11, and the relaunch below must
        // keep that value.
        Assert.Equal(11, GameManager.instance.adsData.deathTimes);

        game.Launch();
        game.Do("wait 0.1");
        Assert.Equal(11, GameManager.instance.adsData.deathTimes);

        // Three bytes that the game can't read back as a record replace the ads file, and the next
        // launch starts over with zero deaths.
        File.WriteAllBytes(Path.Combine(game.DataPath, "ski-racer-ads-data"), new byte[] { 1, 2, 3 });
        game.Launch();
        game.Do("wait 0.1");
        Assert.Equal(0, GameManager.instance.adsData.deathTimes);
    }

    /// <summary>
    /// Passes only when exactly one live object carries a component of type T.
    /// </summary>
    private static void One<T>() where T : Component => Assert.Single(Engine.Objects, o => o.GetComponent<T>() != null);

    [Fact]
    public void BackToTheMenuReloadsTheSceneWithOneLiveInstanceOfEachManager()
    {
        using Play game = new Play();
        game.StartRun();
        AdsManager ads = AdsManager.instance;
        GameManager before = GameManager.instance;
        game.Put("Coin");
        game.Do("contact Coin");
        Crash(game);
        // Going home from the panel plays a video advert and reloads the scene.
        Assert.Contains("[phone] advert shown: Unity Ads video", game.Do("click HomeButton"));

        One<AnalyticsManager>();
        One<AdsManager>();
        One<NetworkManager>();
        One<GPGSManager>();
        One<PurchaseManager>();
        One<ScoreManager>();
        One<MenuManager>();
        One<GameDataManager>();
        One<AudioManager>();
        One<GameManager>();
        One<SpawnManager>();
        // Across the reload the ads manager stays the same instance, while the game manager is a
        // new one and the game state is back to its first value.
        Assert.Same(ads, AdsManager.instance);
        Assert.NotSame(before, GameManager.instance);
        Assert.Equal(GameStates.FIRST_TIME_PLAYING, GameManager.currentGameState);
        string menu = game.Do("wait 1.1", "show");
        Assert.Contains("TotalCoins: 1", menu);
        Assert.Contains("time: running", menu);
        Assert.Equal(1, GameDataManager.instance.gameData.totalCoins);

        game.StartRun();
        // The pause stopped time, so leaving through the pause menu must set the time scale back
        // to 1 and leave the saved coins unchanged.
        game.Do("click PauseButton", "click PauseHomeButton", "wait 1.1");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(PlayerStates.PLAYER_IDLE, Play.Player.currentPlayerState);
        Assert.Equal(1, GameDataManager.instance.gameData.totalCoins);
    }

    [Fact]
    public void PauseStopsTimeAndResumeCountsDownInRealTime()
    {
        using Play game = new Play();
        game.StartRun();
        string screen = game.Do("click PauseButton", "show");
        Assert.Contains("PauseSocialMessage: ", screen);
        Assert.Contains("time: stopped", screen);
        float x = Play.Player.transform.position.x;

        // Resume shows an interstitial and then counts down 3, 2, 1 in half-second steps. The
        // player's x does not change during the countdown, so the run stays frozen until it ends.
        string printed = game.Do("click ResumeButton", "wait 0.1");
        Assert.Contains("[phone] advert shown: AdMob interstitial", printed);
        Assert.Contains("[analytics] Placement_4_Opened", printed);
        Assert.Contains("ResumeCountdown: 3", game.Do("show"));
        Assert.Contains("ResumeCountdown: 2", game.Do("wait 0.5", "show"));
        Assert.Contains("ResumeCountdown: 1", game.Do("wait 0.5", "show"));
        Assert.Equal(x, Play.Player.transform.position.x);
        screen = game.Do("wait 0.5", "show");
        Assert.Contains("time: running", screen);
        Assert.DoesNotContain("ResumeCountdown:", screen);
        Assert.False(GameManager.instance.isGamePaused);

        // Going to the background while sign-in awaits its result does not pause the game. With a
        // settled status it does, and resuming shows the interstitial again.
        GameDataManager.instance.gameData.currentGPGSStatus = GPGS_FaliedStatus.WAITING_FOR_ACTIVITY_RESULT;
        Assert.DoesNotContain("PausePanel", game.Do("background", "foreground", "show"));
        GameDataManager.instance.gameData.currentGPGSStatus = GPGS_FaliedStatus.SUCCESSFUL_EARLIER;
        Assert.Contains("PausePanel", game.Do("background", "foreground", "show"));
        Assert.Contains("[analytics] Placement_4_Opened", game.Do("click ResumeButton"));
    }
}
