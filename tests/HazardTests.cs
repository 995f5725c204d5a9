/*
 * Runs the player into each hazard and checks the death message, or checks that a power-up carries
 * the player through. Meet relaunches, starts a run, collects an optional power-up first, then
 * places the hazard and keeps it in a field so later asserts can read its rigidbody or child.
 * Later steps cover falling ice, triggers that change speed or the trail, wires touched mid-jump,
 * a tap as a rock is met, and where a continue puts the player after a pit.
 */
using UnityEngine;
using Xunit;

public class HazardTests
{
    /// <summary>
    /// The object the latest Meet call placed; each call overwrites it.
    /// </summary>
    private GameObject hazard;

    /// <summary>A new run meets the hazard, after the power-up when one is given; returns the screen a second later.</summary>
    private string Meet(Play game, string hazard, string powerUp = null, string tag = null)
    {
        game.Launch();
        game.StartRun();
        if (powerUp != null)
        {
            game.Put(powerUp);
            game.Do("contact " + powerUp);
        }
        this.hazard = game.Put(hazard);
        // tag lets the contact name differ from the prefab name, and it defaults to the prefab
        // name.
        return game.Do("contact " + (tag ?? hazard), "wait 1", "show");
    }

    [Fact]
    public void EachHazardEndsTheRunWithItsMessageOrLetsThePlayerThrough()
    {
        using Play game = new Play();
        Assert.Contains("DeathCause: Avoid Rocks!", Meet(game, "Rock"));
        Assert.Contains("DeathCause: Avoid Fires!", Meet(game, "Fire"));
        Assert.DoesNotContain("DeathCause", Meet(game, "Fire", "Shield"));
        Assert.Contains("DeathCause: Get Speed Boost To Avoid Ice Spikes!", Meet(game, "IceSpikeDeath"));
        Assert.Contains("DeathCause: Stay On The Ground To Avoid Spikes!", Meet(game, "IceSpikeDeath", "SpeedBoost"));
        Assert.DoesNotContain("DeathCause", Meet(game, "IceSpikeDeath", "Shield"));
        Assert.Contains("DeathCause: Get Speed Boost To Outrun Fragile Ice!", Meet(game, "BrokenPlatformSpike"));

        // Touching falling ice sets its gravity scale to 10. With a speed boost the unit stays at
        // 0 until the player leaves it.
        Meet(game, "IceSpike", tag: "IceSpike");
        Assert.Equal(10, hazard.GetComponent<Rigidbody2D>().gravityScale);
        Meet(game, "IceUnit");
        Assert.Equal(10, hazard.GetComponent<Rigidbody2D>().gravityScale);
        Meet(game, "IceUnit", "SpeedBoost");
        Assert.Equal(0, hazard.GetComponent<Rigidbody2D>().gravityScale);
        game.Do("leave IceUnit");
        Assert.Equal(10, hazard.GetComponent<Rigidbody2D>().gravityScale);
        game.Put("CaveDisabler");
        game.Do("contact CaveDisabler");
        // The cave trigger sets running speed to 10.
        Assert.Equal(10, Play.Player.runningSpeed);

        game.Launch();
        game.StartRun();
        game.Put("TrailDisabler");
        game.Do("contact TrailDisabler");
        Assert.Equal(0, Play.Player.trailParticle.GetComponent<ParticleSystem>().emission.rateOverTime);
        game.Put("Wire");
        game.Do("contact Wire");
        Assert.Equal(PlayerStates.PLAYER_RUNNING, Play.Player.currentPlayerState);
        // This wire lies three units ahead and is touched while the player holds in the air. A
        // wire touched during the jump is refused, so the player stays airborne.
        game.Put("Wire", 3);
        game.Do("press", "wait 0.5", "contact Wire", "wait 0.5");
        Assert.Contains("refused: Wire can't meet Player", game.Do("contact Wire"));
        Assert.Equal(PlayerStates.PLAYER_JUMPING_ON_AIR, Play.Player.currentPlayerState);

        game.Do("release", "wait 1", "contact Ground");
        game.Put("Rock");
        // A tap and then the rock contact leave the player airborne with upward speed above 15,
        // not on the game-over panel.
        game.Do("tap", "contact Rock");
        Assert.Equal(PlayerStates.PLAYER_JUMPING_ON_AIR, Play.Player.currentPlayerState);
        Assert.True(Play.Player._rigidbody.velocity.y > 15);

        Assert.Contains("DeathCause: Avoid Pits!", Meet(game, "DeathPit"));
        // The pit's first child marks where a continue puts the player, who must be within 1.5
        // units of it along x.
        Vector3 respawn = hazard.transform.GetChild(0).position;
        game.Do("wait 1.5", "click ContinueFreeButton", "wait 0.45");
        Assert.InRange(Play.Player.transform.position.x, respawn.x - 1.5f, respawn.x + 1.5f);
        game.Do("wait 0.2");
        Assert.Equal(PlayerStates.PLAYER_RUNNING, Play.Player.currentPlayerState);
    }
}
