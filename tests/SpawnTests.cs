/*
 * Tests SpawnManager by calling SpawnPlatform_V2 directly and reading top-level scene objects,
 * using reflection to reach private fields. One test checks that the balance factors in the
 * sequence follow the difficulty entries in turn, one for every sixteen tiles. One checks that an
 * ice tile sits between its start and end pieces, spaced evenly. One checks that each tile's
 * spawnables stand on that copy's own markers.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class SpawnTests
{
    /// <summary>
    /// Spawned tiles and spawnables are expected to be unparented, so only root objects are
    /// counted.
    /// </summary>
    private static GameObject[] Roots => Engine.Objects.Where(o => o.transform.parent == null).ToArray();

    /// <summary>
    /// Reads a private instance field of the spawner by name.
    /// </summary>
    private static object Field(SpawnManager spawner, string name) => typeof(SpawnManager).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(spawner);

    [Fact]
    public void EachSetOfSixteenTilesMeetsTheBalanceFactorOfTheNextEntryInTurn()
    {
        using Play game = new Play();
        SpawnManager spawner = Object.FindObjectOfType<SpawnManager>();
        var entries = ((SpawnSequence)Field(spawner, "spawnSequence")).tileDifficulties;
        // Entries 0 and 2 get distinct balance factors (1 and 4), so the asserted averages show
        // which entry is active.
        entries[0] = new TileDifficulty { balanceFactor = 1, difficultyState = DifficultyStates.TWO_ABOVE_TWO_BELOW___B, limitFrequency = DifficultyLimitFrequency.TWO };
        entries[2] = new TileDifficulty { balanceFactor = 4, difficultyState = DifficultyStates.ONE_ABOVE_ONE_BELOW___A, limitFrequency = DifficultyLimitFrequency.ONE };
        int[] sequence = (int[])Field(spawner, "sequence");
        game.Do("wait 0.5");
        // Before sixteen tiles exist, the sequence follows entry 0, so its average is 1.
        Assert.Equal(1, sequence.Average());
        // After entry 2, the 48-tile step expects the cycle to return to entry 0. Entry 1 keeps
        // its configured factor.
        foreach ((int tiles, int entry) in new[] { (16, 1), (32, 2), (48, 0) })
        {
            while (Roots.Count(o => o.GetComponent<PlatformAssets>() != null) < tiles) spawner.SpawnPlatform_V2();
            game.Do("wait 0.5");
            Assert.Equal(entries[entry].balanceFactor, sequence.Average());
        }
    }

    [Fact]
    public void AnIceTileLiesBetweenItsStartAndEndPiecesEachOneStepFurther()
    {
        using Play game = new Play();
        SpawnManager spawner = Object.FindObjectOfType<SpawnManager>();
        // Spawning is capped at 400 tries, and each try waits 0.02 seconds before looking again
        // for an ice start.
        for (int i = 0; i < 400 && !Roots.Any(o => o.name == "Ice Start"); i++)
        {
            spawner.SpawnPlatform_V2();
            game.Do("wait 0.02");
        }
        GameObject[] grounds = Roots.Where(o => o.tag == "Ground").OrderBy(o => o.transform.position.x).ToArray();
        int start = System.Array.FindIndex(grounds, o => o.name == "Ice Start");
        Assert.StartsWith("ICE_", grounds[start + 1].name);
        Assert.Equal("Ice End", grounds[start + 2].name);
        // This begins with the ground just before Ice Start, so Ice Start must not be the leftmost
        // ground. Each step must add exactly platformSpawnPosition.
        for (int i = start; i < start + 3; i++)
            Assert.Equal(grounds[i - 1].transform.position + (Vector3)spawner.platformSpawnPosition, grounds[i].transform.position);
    }

    [Fact]
    public void ATilesSpawnablesStandAtTheMarkersOfThatCopy()
    {
        using Play game = new Play();
        SpawnManager spawner = Object.FindObjectOfType<SpawnManager>();
        game.Do("wait 0.1");
        for (int i = 0; i < 400 && !Roots.Any(o => o.name == AllTiles.COIN_SNOW_001.ToString()); i++) spawner.SpawnPlatform_V2();
        Spawnables prefabs = Resources.Load<Spawnables>("Spawnables");
        Tiles data = Resources.Load<Tiles>("Tiles");
        GameObject[] roots = Roots;
        foreach (GameObject tile in roots.Where(o => o.GetComponent<PlatformAssets>() != null))
        {
            PlatformAssets assets = tile.GetComponent<PlatformAssets>();
            // Each tile root is named after its AllTiles value, which selects its data entry.
            Tiles.SpawnableTile entry = data.allPlatforms[System.Enum.Parse<AllTiles>(tile.name)];
            Check(entry.abilities, assets.abilityPlacements, prefabs.abilityObjects);
            Check(entry.obstacles, assets.obstaclePlacements, prefabs.obstacleObjects);
            Check(entry.powerUps, assets.powerUpPlacements, prefabs.powerUpObjects);
            Check(entry.items, assets.itemPlacements, prefabs.itemObjects);

            void Check(IList kinds, IDictionary placements, IDictionary spawnables)
            {
                for (int i = 0; i < kinds.Count; i++)
                {
                    // The n-th repeat of a kind uses that kind's n-th marker. For kinds [Coin,
                    // Rock, Coin], the second Coin counts one earlier Coin, so it takes Coin
                    // marker 1.
                    Transform marker = (Transform)((IList)placements[kinds[i]])[kinds.Cast<object>().Take(i).Count(k => k.Equals(kinds[i]))];
                    // The marker must belong to this copy of the tile, not to another copy of the
                    // same tile.
                    Assert.Same(tile.transform, marker.root);
                    string name = ((GameObject)spawnables[kinds[i]]).name;
                    // A root object with the prefab's name must stand exactly at the marker's
                    // position.
                    Assert.Contains(roots, o => o.name == name && o.transform.position == marker.position);
                }
            }
        }
    }
}
