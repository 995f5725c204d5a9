/*
 * Checks the core run: moving from the menu into the first tutorial, jumping and landing,
 * collecting coins with and without the magnet, and power-ups racing the fall in body temperature.
 * Tests advance game time with waits and read the printed screen and the player controller found
 * in the scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests
{

    [Fact]
    public void PlayStartsTheRunBehindTheFirstTutorialAndLaysTilesAhead()
    {
        using Play game = new Play();
        // Play is clicked, and 0.4 seconds later the game UI is up while the player is still idle.
        game.Do("wait 1.1", "click PlayButton", "wait 0.4");
        string screen = game.Do("show");
        Assert.DoesNotContain("MainMenu", screen);
        Assert.Contains("GameUI", screen);
        Assert.Equal(PlayerStates.PLAYER_IDLE, Play.Player.currentPlayerState);

        // The first tutorial stops time once the run begins, so the player stays at x 0.
        screen = game.Do("wait 0.2", "wait 1", "show");
        Assert.Equal(PlayerStates.PLAYER_RUNNING, Play.Player.currentPlayerState);
        Assert.Contains("TutorialPage1", screen);
        Assert.Contains("time: stopped", screen);
        Assert.Equal(0, Play.Player.transform.position.x, 1);

        game.Do("click TutorialCloseButton", "wait 3");
        Assert.Equal(1, Time.timeScale);
        // Three seconds at time scale 1 carry the player past x 25.
        Assert.True(Play.Player.transform.position.x > 25);
        string[] tiles = Engine.Objects.Where(o => o.tag == "Ground" && o.name != "Start Ground").Select(o => o.name).ToArray();
        Assert.True(tiles.Length >= 3);
        // Every ground tile laid ahead must be a platform listed in the Tiles resource or one of
        // the two ice edges.
        Assert.All(tiles, name => Assert.Contains(name, Resources.Load<Tiles>("Tiles").allPlatforms.Keys.Select(k => k.ToString()).Append("Ice Start").Append("Ice End")));

        game.Launch();
        game.StartRun();
        Assert.Equal(1, Time.timeScale);
        // A second run shows no tutorial, since it was closed once before.
        Assert.DoesNotContain("Tutorial", game.Do("show"));
    }

    [Fact]
    public void ATouchJumpsHoldingSpinsAndOnlyAnUprightLandingRunsOn()
    {
        using Play game = new Play();
        game.StartRun();
        game.Do("tap");
        Assert.Equal(PlayerStates.PLAYER_JUMPING_ON_AIR, Play.Player.currentPlayerState);
        Assert.True(Play.Player.transform.position.y > 0);
        game.Do("contact Ground");
        Assert.Equal(PlayerStates.PLAYER_RUNNING, Play.Player.currentPlayerState);

        game.Do("press", "wait 0.5");
        // Holding for half a second spins the sprites to between 100 and 200 degrees, so the
        // landing that follows is not upright and ends the run.
        Assert.InRange(Play.Player.playerSprites.transform.rotation.eulerAngles.z, 100, 200);
        game.Do("release", "wait 0.2");
        Assert.True(Play.Player.animator.GetBool("jump"));
        game.Do("contact Ground", "wait 1");
        Assert.Equal(PlayerStates.PLAYER_IDLE, Play.Player.currentPlayerState);
        Assert.Contains("DeathCause: Bad Landing!", game.Do("show"));
    }

    [Fact]
    public void CoinsCountFlyInWithTheMagnetAndJoinTheTotalOnce()
    {
        using Play game = new Play();
        game.StartRun();
        game.Put("Coin");
        Assert.Contains("CoinScore: 1", game.Do("contact Coin", "show"));

        game.Put("Magnet");
        game.Do("contact Magnet");
        GameObject far = game.Put("Coin", 8);
        float gap = far.transform.position.x - Play.Player.transform.position.x;
        // The coin eight units ahead enters the magnet range, and within 0.3 seconds it has closed
        // more than half the gap.
        game.Do("contact Coin MagnetRange", "wait 0.3");
        Assert.True(far.transform.position.x - Play.Player.transform.position.x < gap / 2);
        game.Do("contact Coin");

        game.Put("Rock");
        game.Do("contact Rock", "wait 2.5");
        Assert.Equal(2, GameDataManager.instance.gameData.totalCoins);
        game.Do("click HomeButton", "wait 1.1");
        // The two coins join the total at game over, and going home must not add them again.
        Assert.Equal(2, GameDataManager.instance.gameData.totalCoins);
        Assert.Contains("TotalCoins: 2", game.Do("show"));
    }

    [Fact]
    public void PowerUpsDrainTheirBarsWarmItemsRefillAndTheColdEndsTheRun()
    {
        using Play game = new Play();
        game.StartRun();
        game.Put("Magnet");
        game.Put("Shield", 2);
        game.Do("contact Magnet", "contact Shield", "wait 5");
        // Five seconds after pickup, the magnet bar reads 5.
        Assert.Contains("MagnetBar 5", game.Do("show"));
        GameObject rock = game.Put("Rock");
        game.Do("contact Rock", "wait 2.1");
        Assert.Equal(PlayerStates.PLAYER_RUNNING, Play.Player.currentPlayerState);
        // The shield takes the rock hit and the rock is destroyed; a destroyed Unity object
        // compares as false.
        Assert.False(rock);
        game.Do("wait 3.1");
        Assert.False(Play.Player.magnetRange.activeSelf);
        Assert.False(Play.Player.hasShield);
        Assert.DoesNotContain("ShieldBar", game.Do("show"));

        // Items arrive two seconds apart, and each one fills warmth back to 100.
        foreach (string item in new[] { "WarmClothes", "SkiHat", "Lemon", "Apple", "Meat" })
        {
            game.Do("wait 2");
            game.Put(item);
            Assert.Contains("WarmthBar 100", game.Do("contact " + item, "show"));
        }
        Assert.Contains("PowerUpMessage: Proteined !!", game.Do("show"));

        game.Put("SpeedBoost");
        game.Do("contact SpeedBoost");
        // A speed boost sets running speed to 25.
        Assert.Equal(25, Play.Player.runningSpeed);

        // With no warm item for 21 seconds, the body temperature runs out and the run ends.
        game.Do("wait 21");
        Assert.Contains("DeathCause: Low Body Temperature!", game.Do("show"));
    }
}
