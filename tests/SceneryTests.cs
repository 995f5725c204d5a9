/*
 * Plays a run with a resting-snow tile and has the player touch that tile's bird. Two seconds
 * later the bird must be more than 5 units higher, the camera must keep its exact starting offset
 * from the player, and the near background layers must have dropped more than 3 units behind the
 * player.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class SceneryTests
{
    [Fact]
    public void ATouchedBirdFliesOffAndTheCameraAndBackgroundFollowThePlayer()
    {
        using Play game = new Play();
        Transform player = Play.Player.transform;
        Transform camera = Camera.main.transform;
        Vector3 distance = camera.position - player.position;
        camera.GetComponent<CameraController>().m_Target = player;
        game.StartRun();
        Transform near = Object.FindObjectOfType<BackgroundController>().nearLayersHolder.transform;
        float nearX = near.position.x - player.position.x;

        GameObject tile = game.Put(AllTiles.RESTING_SNOW_001.ToString());
        // Only a bird under the placed tile counts, not one from another tile.
        GameObject bird = System.Linq.Enumerable.First(Engine.Objects, o => o.name == "Bird" && o.transform.root == tile.transform);
        float height = bird.transform.position.y;
        game.Do("contact Bird", "wait 2");
        Assert.True(bird.transform.position.y > height + 5);
        Assert.Equal(distance, camera.position - player.position);
        Assert.True(near.position.x - player.position.x < nearX - 3);
        game.Do("wait 6.1");
        // UnityEngine.Object converts to false once destroyed, so the bird must be gone 8.1
        // seconds after contact.
        Assert.False(bird);
    }
}
