/*
 * Exercises the main menu through Play: settings panels, sound toggles, sign-in, the store,
 * offline behaviour, character choice and outbound links. Each test clicks objects by name and
 * reads the printed screen and phone log, and several relaunch on the same data folder to check a
 * choice was saved. Purchases are declined until a test sets UnityPurchasing.payments.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class MenuTests
{
    [Fact]
    public void SettingsTogglesSoundShowsTheTutorialPagesAndItsPanels()
    {
        using Play game = new Play();
        // Opening settings over the store hides the store and the main menu buttons.
        string screen = game.Do("wait 1.1", "click StoreButton", "click SettingsButton", "show");
        Assert.Contains("SettingsPanel", screen);
        Assert.DoesNotContain("StorePanel", screen);
        Assert.DoesNotContain("PlayButton", screen);

        // Both toggles start on, so one click turns each off.
        Assert.Contains("music: off", game.Do("click MusicToggle", "click SoundToggle", "show"));
        Assert.False(AudioManager.instance.audioData.isSFXOn);

        // Previous on page one stays on page one, and below, Next on page three stays on page
        // three.
        Assert.Contains("TutorialPage1", game.Do("click TutorialButton", "click TutorialPreviousButton", "show"));
        Assert.Contains("TutorialPage2", game.Do("click TutorialNextButton", "show"));
        screen = game.Do("click TutorialNextButton", "click TutorialNextButton", "show");
        Assert.Contains("TutorialPage3", screen);
        Assert.DoesNotContain("TutorialPage2", screen);
        Assert.Contains("TutorialPage2", game.Do("click TutorialPreviousButton", "show"));
        Assert.Contains("SettingsPanel", game.Do("click TutorialCloseButton", "show"));

        Assert.Contains("HelpText", game.Do("click HelpButton", "show"));
        Assert.Contains("CreditsText", game.Do("click HelpCloseButton", "click CreditsButton", "show"));
        Assert.Contains("[phone] opened https://www.games-studio.example", game.Do("click CreditsCloseButton", "click TermsButton"));
        Assert.Contains("[phone] opened https://games-privacy.example/", game.Do("click PrivacyButton"));
        screen = game.Do("click SettingsCloseButton", "show");
        Assert.Contains("PlayButton", screen);
        Assert.DoesNotContain("SettingsPanel", screen);

        // Closing the store plays a video advert.
        Assert.Contains("[phone] advert shown: Unity Ads video", game.Do("click StoreButton", "click StoreCloseButton"));
        Assert.DoesNotContain("StorePanel", game.Do("show"));
    }

    [Fact]
    public void MusicAndSoundChoicesSurviveARelaunch()
    {
        using Play game = new Play();
        game.Do("wait 1.1", "click SettingsButton", "click MusicToggle");
        game.Launch();
        string screen = game.Do("wait 1.1", "click SettingsButton", "show");
        // Only music was turned off before the relaunch, so sound stays on and music stays silent.
        Assert.Contains("MusicToggle (off)", screen);
        Assert.Contains("SoundToggle (on)", screen);
        Assert.Contains("music: off", screen);

        game.Do("click MusicToggle", "click SoundToggle");
        game.Launch();
        screen = game.Do("wait 1.1", "click SettingsButton", "show");
        Assert.Contains("MusicToggle (on)", screen);
        Assert.Contains("SoundToggle (off)", screen);
        Assert.Contains("music: playing", screen);
        Assert.False(AudioManager.instance.audioData.isSFXOn);
    }

    [Fact]
    public void ConnectSignsInAndOutAndTheLeaderboardOpens()
    {
        using Play game = new Play();
        // The 0.1-second wait lets sign-in finish before the name and status are read.
        string screen = game.Do("wait 1.1", "click SettingsButton", "click ConnectButton", "wait 0.1", "show");
        Assert.Contains("ConnectButton [Disconnect]", screen);
        Assert.Contains("UserName: " + System.Environment.UserName, screen);
        Assert.Equal(GPGS_FaliedStatus.SUCCESSFUL_EARLIER, GameDataManager.instance.gameData.currentGPGSStatus);
        Assert.Contains("[phone] leaderboard opened", game.Do("click LeaderboardButton"));

        screen = game.Do("click ConnectButton", "show");
        Assert.Contains("ConnectButton [Connect]", screen);
        Assert.Contains("UserId: XXXXXX", screen);
        Assert.False(GPGSManager.instance.IsAuthenticated());
    }

    [Fact]
    public void TheStoreShowsItsPacksAndSellsOnlyWhatIsPaid()
    {
        using Play game = new Play();
        string screen = game.Do("wait 1.1", "click StoreButton", "show");
        Assert.Contains("Pack1Price: $0.99", screen);
        Assert.Contains("Pack4Description: 62,500 coins", screen);

        // Payments are off at first, so the purchase is declined and no coins are added.
        Assert.Contains("PaymentDeclined", game.Do("click Pack1Button", "wait 0.1"));
        Assert.Equal(0, GameDataManager.instance.gameData.totalCoins);

        UnityPurchasing.payments = true;
        int total = 0;
        // Each pack adds its own amount, so after all four the total is 1000 + 5300 + 23000 +
        // 62500 = 91800, which the load from disk confirms.
        foreach ((int pack, int coins) in new[] { (1, 1000), (2, 5300), (3, 23000), (4, 62500) })
        {
            screen = game.Do($"click Pack{pack}Button", "wait 0.1", "show");
            total += coins;
            Assert.Contains("TotalCoins: " + total, screen);
        }
        GameDataManager.instance.LoadLocalMethod();
        Assert.Equal(91800, GameDataManager.instance.gameData.totalCoins);
    }

    [Fact]
    public void NothingThatNeedsTheConnectionHappensOffline()
    {
        using Play game = new Play();
        UnityPurchasing.payments = true;
        // Every action here would use the connection. Offline, none prints to the phone log,
        // sign-in stays off, and the purchase adds no coins.
        string printed = game.Do("wait 1.1", "offline", "click SettingsButton", "click PrivacyButton", "click ConnectButton", "wait 0.1",
                                 "click LeaderboardButton", "click SettingsButton", "click StoreButton", "click Pack1Button", "wait 0.1", "show",
                                 "click StoreCloseButton");
        Assert.DoesNotContain("[phone]", printed);
        Assert.Contains("TotalCoins: 0", printed);
        Assert.False(GPGSManager.instance.IsAuthenticated());
    }

    [Fact]
    public void ChoosingACharacterSwitchesTheModelAndTheNextLaunchKeepsIt()
    {
        using Play game = new Play();
        // After Previous, Next, Next the counter reads 3 of 6, and the preview camera is at x 1010
        // to within one decimal place.
        string screen = game.Do("wait 1.1", "click CharacterButton", "click PreviousButton", "click NextButton", "click NextButton", "wait 1", "show");
        Assert.Contains("Counter: 3/6", screen);
        Assert.Contains("CharacterName: Thin Man", screen);
        Assert.Equal(1010, Engine.Objects.First(o => o.name == "Preview Camera").transform.position.x, 1);
        PlayerController player = Play.Player;
        Assert.Same(player.thinMan3Animator, player.animator);
        Assert.True(player.thinMan3Animator.gameObject.activeSelf);
        Assert.False(player.boyAnimator.gameObject.activeSelf);

        // Picking another avatar toggle swaps the animator, hides the previous model and turns the
        // previous toggle off.
        game.Do("click BackButton", "click AvatarsButton", "click SlimGirlToggle");
        Assert.Same(player.slimGirlAnimator, player.animator);
        Assert.False(player.thinMan3Animator.gameObject.activeSelf);
        Assert.False(MenuManager.instance.thinMan3Toggle.isOn);

        game.Launch();
        Assert.Contains("Counter: 6/6", game.Do("wait 1.1", "click CharacterButton", "show"));
        Assert.Same(Play.Player.slimGirlAnimator, Play.Player.animator);
    }

    [Fact]
    public void RatingMoreGamesAndTheCrossPromotionOpenTheirLinks()
    {
        using Play game = new Play();
        string printed = game.Do("wait 1.1", "click RateButton", "click MoreGamesButton", "click CrossPromoButton", "click CrossPromoCloseButton", "show");
        Assert.Contains("[phone] opened https://play.google.com/store/apps/details?id=com.example.skiracer", printed);
        Assert.Contains("[phone] opened https://play.google.com/store/apps/developer?id=Example+Studio", printed);
        Assert.Contains("[analytics] Cricket_Download_Click", printed);
        Assert.Contains("[analytics] Cricket_Download_Closed", printed);
        // Only the output after the screen printout's start is searched, because the click log
        // itself names the rate button.
        string screen = printed.Substring(printed.IndexOf("screen:"));
        Assert.DoesNotContain("RateButton", screen);
        Assert.DoesNotContain("CrossPromo", screen);

        game.Launch();
        // The rate button is still hidden after the relaunch, so rating is saved.
        Assert.DoesNotContain("RateButton", game.Do("wait 1.1", "click SettingsButton", "click SettingsButton", "show"));
    }
}
