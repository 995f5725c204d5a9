/*
 * Checks a first launch on an empty data folder: the play button is refused until loading
 * finishes, and afterwards all three save files exist. A character chosen in the menu and two
 * coins kept after leaving through pause must both be restored by the next launch.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void FirstLaunchCreatesTheFilesAndTheNextLaunchRestoresThem()
    {
        using Play game = new Play();
        // Straight after launch the play button is still disabled.
        Assert.Contains("refused: PlayButton is not enabled", game.Do("click PlayButton"));
        string menu = game.Do("wait 0.5", "click SettingsButton", "wait 0.6", "click SettingsCloseButton", "show");
        Assert.Contains("PlayButton [Play]\n", menu);
        Assert.Contains("TotalCoins: 0", menu);
        foreach (string file in new[] { "ski-racer-data", "ski-racer-audio-data", "ski-racer-ads-data" })
            Assert.True(File.Exists(Path.Combine(game.DataPath, file)), file);

        // Two Next clicks select the thin man model, which the relaunch below must keep as both
        // the saved avatar and the animator's name.
        game.Do("click CharacterButton", "click NextButton", "click NextButton", "click BackButton", "click PlayButton", "wait 0.6",
                "click TutorialCloseButton");
        game.Put("Coin");
        game.Put("Coin");
        game.Do("contact Coin", "contact Coin", "click PauseButton", "click PauseHomeButton");

        game.Launch();
        menu = game.Do("wait 1.1", "show");
        Assert.Contains("TotalCoins: 2", menu);
        Assert.Contains("PlayButton [Play]\n", menu);
        Assert.Equal(Avatars.THIN_MAN_3, GameDataManager.instance.gameData.currentAvatar);
        Assert.Equal("Thin Man", Object.FindObjectOfType<PlayerController>().animator.name);
    }
}
