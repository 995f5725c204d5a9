using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class SpawnTests
{
    private static GameObject[] Roots => Engine.Objects.Where(o => o.transform.parent == null).ToArray();

    [Fact]
    public void AGeneratedSequenceMeetsItsBalanceFactor()
    {
        using Play game = new Play();
        game.Do("wait 1");
        SpawnManager spawner = Object.FindObjectOfType<SpawnManager>();
        int[] sequence = (int[])typeof(SpawnManager).GetField("sequence", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(spawner);
        Assert.Equal(Resources.Load<SpawnSequence>("Spawn Sequence").tileDifficulties[0].balanceFactor, sequence.Average());
    }

    [Fact]
    public void AnIceTileLiesBetweenItsStartAndEndPiecesEachOneStepFurther()
    {
        using Play game = new Play();
        SpawnManager spawner = Object.FindObjectOfType<SpawnManager>();
        for (int i = 0; i < 400 && !Roots.Any(o => o.name == "Ice Start"); i++)
        {
            spawner.SpawnPlatform_V2();
            game.Do("wait 0.02");
        }
        GameObject[] grounds = Roots.Where(o => o.tag == "Ground").OrderBy(o => o.transform.position.x).ToArray();
        int start = System.Array.FindIndex(grounds, o => o.name == "Ice Start");
        Assert.StartsWith("ICE_", grounds[start + 1].name);
        Assert.Equal("Ice End", grounds[start + 2].name);
        for (int i = start; i < start + 3; i++)
            Assert.Equal(grounds[i - 1].transform.position + (Vector3)spawner.platformSpawnPosition, grounds[i].transform.position);
    }

    [Fact]
    public void ATilesSpawnablesStandAtTheMarkersOfThatCopy()
    {
        using Play game = new Play();
        game.Do("wait 0.1");
        Spawnables prefabs = Resources.Load<Spawnables>("Spawnables");
        Tiles data = Resources.Load<Tiles>("Tiles");
        GameObject[] roots = Roots;
        foreach (GameObject tile in roots.Where(o => o.GetComponent<PlatformAssets>() != null))
        {
            PlatformAssets assets = tile.GetComponent<PlatformAssets>();
            Tiles.SpawnableTile entry = data.allPlatforms[System.Enum.Parse<AllTiles>(tile.name)];
            Check(entry.abilities, assets.abilityPlacements, prefabs.abilityObjects);
            Check(entry.obstacles, assets.obstaclePlacements, prefabs.obstacleObjects);
            Check(entry.powerUps, assets.powerUpPlacements, prefabs.powerUpObjects);
            Check(entry.items, assets.itemPlacements, prefabs.itemObjects);

            void Check(IList kinds, IDictionary placements, IDictionary spawnables)
            {
                for (int i = 0; i < kinds.Count; i++)
                {
                    Transform marker = (Transform)((IList)placements[kinds[i]])[i];
                    Assert.Same(tile.transform, marker.root);
                    string name = ((GameObject)spawnables[kinds[i]]).name;
                    Assert.Contains(roots, o => o.name == name && o.transform.position == marker.position);
                }
            }
        }
    }
}
