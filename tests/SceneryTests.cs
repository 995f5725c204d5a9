using UnityEngine;
using Xunit;

public class SceneryTests
{
    [Fact]
    public void ATouchedBirdFliesOffAndTheCameraFollowsThePlayer()
    {
        using Play game = new Play();
        game.StartRun();
        Transform player = Play.Player.transform;
        Transform camera = Camera.main.transform;
        Vector3 distance = camera.position - player.position;

        GameObject tile = game.Put(AllTiles.RESTING_SNOW_001.ToString());
        GameObject bird = System.Linq.Enumerable.First(Engine.Objects, o => o.name == "Bird" && o.transform.root == tile.transform);
        float height = bird.transform.position.y;
        game.Do("contact Bird", "wait 2");
        Assert.True(bird.transform.position.y > height + 5);
        Assert.Equal(distance, camera.position - player.position);
        game.Do("wait 6.1");
        Assert.False(bird);
    }
}
