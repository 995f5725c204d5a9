/*
 * Spawns an endless line of platform tiles ahead of the player, with each tile's difficulty taken
 * from a 16-slot sequence. Awake loads the tile, spawnable and sequence assets from Resources and
 * works out the step between pieces. Start sorts the tiles into buckets by difficulty and builds
 * the first sequence. Update calls SpawnPlatform_V2 once the player is within spawnDistance of the
 * last spawn point. That method turns the current slot into a random tile of that level, places
 * it, and fills its placement points with spawnables. After each 16th tile, the next
 * TileDifficulty entry rebuilds the sequence, cycling through the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Random = UnityEngine.Random;

public class SpawnManager : MonoBehaviour
{
    public float spawnDistance = 30f;
    /// <summary>
    /// Step added to the last spawn point for every placed piece; Awake overwrites any inspector
    /// value.
    /// </summary>
    public Vector2 platformSpawnPosition;
    public Vector2 spwanPositionDeteminator;
    /// <summary>
    /// Point of the last placed piece: its inspector value starts the line, Awake uses it to work
    /// out the step, and Update measures the player against its x.
    /// </summary>
    public Vector2 previousPlatformSpawnPoint;
    private Transform player;

    private Platforms lastPlatform;

    public int totalCavePlatforms = 3;
    private int currentCavePlatforms;

    public GameObject speedBoost;
    public GameObject warning;
    public GameObject caveReward;
    public GameObject caveRewardApple;
    public bool tickTimer = false;
    private int timePassed;
    private float lastUpdate;

    private Tiles platforms;
    private Spawnables spawnables;
    private SpawnSequence spawnSequence;

    /// <summary>
    /// Tile keys sorted by SpawnableTile.difficulty in SortTileDifficulty; GetTileWithIndex picks
    /// from the bucket named by a sequence slot.
    /// </summary>
    private List<AllTiles> difficulty_1_platforms = new List<AllTiles>();
    private List<AllTiles> difficulty_2_platforms = new List<AllTiles>();
    private List<AllTiles> difficulty_3_platforms = new List<AllTiles>();
    private List<AllTiles> difficulty_4_platforms = new List<AllTiles>();
    private List<AllTiles> difficulty_5_platforms = new List<AllTiles>();

    /// <summary>
    /// Difficulty level for each of the next 16 tiles. GenerateTileSet writes it and
    /// GetTileWithIndex reads the slot at currentTileIndex, so both share this one array.
    /// </summary>
    private int[] sequence = new int[16];
    /// <summary>
    /// Next TileDifficulty entry to build; Start builds entry 0 and leaves this at 1.
    /// </summary>
    private int currentSequenceIndex = 0;
    /// <summary>
    /// Slot of sequence that the next SpawnPlatform_V2 call reads, 0 to 15.
    /// </summary>
    private int currentTileIndex = 0;

    [Space]
    public GameObject iceStart;
    public GameObject iceEnd;


    private void Awake()
    {
        currentCavePlatforms = totalCavePlatforms;
        // With, for example, previousPlatformSpawnPoint (0, 0) and spwanPositionDeteminator (-20,
        // -2), the step is (20, 2), so each piece goes 20 right and 2 up from the one before.
        platformSpawnPosition = previousPlatformSpawnPoint - spwanPositionDeteminator;
        // A PlayerController must exist in the scene by Awake; Update reads this transform every
        // frame.
        player = FindObjectOfType<PlayerController>().gameObject.transform;
        platforms = Resources.Load<Tiles>("Tiles");
        spawnables = Resources.Load<Spawnables>("Spawnables");
        spawnSequence = Resources.Load<SpawnSequence>("Spawn Sequence");
    }
    private void Start()
    {
        // Runs after Awake has loaded the tiles and before the first Update, so the buckets are
        // full when the first tile is picked.
        SortTileDifficulty();
        // StartCoroutine runs the generator up to its first yield at once, so all 16 slots are
        // filled before Start returns; any balancing passes after the first continue on later
        // frames.
        StartCoroutine(GenerateTileSet(spawnSequence.tileDifficulties[currentSequenceIndex]));
        currentSequenceIndex++;
    }

    /// <summary>
    /// Builds the candidate levels around balanceFactor, leaving out values below 1. For state A
    /// with balanceFactor 1 the candidates are [1, 2]; for state B with balanceFactor 3 they are
    /// [1, 2, 3, 4, 5], and with balanceFactor 1 only [1], since no lower level could balance the
    /// kept highest ones.
    /// </summary>
    private IEnumerator GenerateTileSet(TileDifficulty tileSetUnit)
    {
        // Each set starts empty, so no highest value of the set before is kept.
        Array.Clear(sequence, 0, sequence.Length);
        // Candidates are added in ascending order, so the last entry is the highest level; every
        // fill step below relies on that.
        List<int> probableNumbers = new List<int>();
        if (tileSetUnit.difficultyState == DifficultyStates.ONE_ABOVE_ONE_BELOW___A)
        {
            if (tileSetUnit.balanceFactor - 1 > 0)
            {
                probableNumbers.Add(tileSetUnit.balanceFactor - 1);
            }

            probableNumbers.Add(tileSetUnit.balanceFactor);
            probableNumbers.Add(tileSetUnit.balanceFactor + 1);
        }
        else if (tileSetUnit.difficultyState == DifficultyStates.TWO_ABOVE_TWO_BELOW___B)
        {
            if (tileSetUnit.balanceFactor - 2 > 0)
            {
                probableNumbers.Add(tileSetUnit.balanceFactor - 2);
            }
            if (tileSetUnit.balanceFactor - 1 > 0)
            {
                probableNumbers.Add(tileSetUnit.balanceFactor - 1);
            }
            
            probableNumbers.Add(tileSetUnit.balanceFactor);
            if (tileSetUnit.balanceFactor - 1 > 0)
            {
                probableNumbers.Add(tileSetUnit.balanceFactor + 1);
                probableNumbers.Add(tileSetUnit.balanceFactor + 2);
            }
        }
        // Writes the last, highest candidate into up to limitFrequency random slots. A drawn slot
        // that already holds it is skipped.
        int frequencyLimitCounter = (int)tileSetUnit.limitFrequency;
        int lastRandomNumber = 0;
        for (int i = 0; i < frequencyLimitCounter; i++)
        {
            int currentRandomNumber = UnityEngine.Random.Range(0, sequence.Length);
            if (sequence[currentRandomNumber] != probableNumbers[probableNumbers.Count - 1])
            {
                // Redraws only while the slot equals the one written last; lastRandomNumber starts
                // at 0, so the first write never lands on slot 0.
                while (lastRandomNumber == currentRandomNumber)
                {
                    currentRandomNumber = UnityEngine.Random.Range(0, sequence.Length);
                }
                sequence[currentRandomNumber] = probableNumbers[probableNumbers.Count - 1];
                lastRandomNumber = currentRandomNumber;
            }
        }
        // State A redraws all 16 slots from every candidate, the highest included. State B keeps
        // the slots holding the highest level and draws the rest from the other candidates, so
        // with balanceFactor 3 a 5 appears only where the step above put it.
        for (int i = 0; i < sequence.Length; i++)
        {
            if (tileSetUnit.difficultyState == DifficultyStates.ONE_ABOVE_ONE_BELOW___A)
            {
                sequence[i] = probableNumbers[UnityEngine.Random.Range(0, probableNumbers.Count)];
            }
            else if (tileSetUnit.difficultyState == DifficultyStates.TWO_ABOVE_TWO_BELOW___B)
            {
                if (sequence[i] == probableNumbers[probableNumbers.Count - 1])
                {
                    continue;
                }
                sequence[i] = probableNumbers[UnityEngine.Random.Range(0, probableNumbers.Count - 1)];
            } 
        }
        // The average of the int array is a double compared exactly with balanceFactor, so the set
        // must sum to exactly 16 × balanceFactor. For 3 that is 48, for example four 5s, four 1s
        // and eight 3s (20 + 4 + 24).
        while (sequence.Average() != tileSetUnit.balanceFactor)
        {
            for (int i = 0; i < sequence.Length; i++)
            {
                if (tileSetUnit.difficultyState == DifficultyStates.ONE_ABOVE_ONE_BELOW___A)
                {
                    sequence[i] = probableNumbers[UnityEngine.Random.Range(0, probableNumbers.Count)];
                }
                else if (tileSetUnit.difficultyState == DifficultyStates.TWO_ABOVE_TWO_BELOW___B)
                {
                    if (sequence[i] == probableNumbers[probableNumbers.Count - 1])
                    {
                        continue;
                    }
                    sequence[i] = probableNumbers[UnityEngine.Random.Range(0, probableNumbers.Count - 1)];
                }
                // The pass stops as soon as the mean matches, leaving the later slots as they are.
                if (sequence.Average() == tileSetUnit.balanceFactor)
                {
                    break;
                }
            }
            // Each pass waits a frame, so after StartCoroutine returns the shared sequence can
            // still change over several frames.
            yield return null;
        }
        yield return null;
    }

    private void Update()
    {
        // With spawnDistance 30, a last spawn x of 100 and the player at x 75, the gap is 25 and
        // one tile is placed. Only x counts, and at most one tile is placed per frame.
        if (previousPlatformSpawnPoint.x - player.position.x <= spawnDistance)
        {
           SpawnPlatform_V2();
        }
    }

    /// <summary>
    /// Places the tile for the current slot. After slot 15 it wraps to 0 and regenerates the
    /// sequence from the next TileDifficulty; after the last entry's set, currentSequenceIndex
    /// restarts at 0.
    /// </summary>
    public void SpawnPlatform_V2()
    {
        // Kept when the current slot holds no level 1–5, since GetTileWithIndex then returns its
        // argument.
        AllTiles currentTile = AllTiles.RESTING_SNOW_001;
        // The two branches differ only in how currentSequenceIndex moves at slot 15.
        if (currentSequenceIndex != spawnSequence.tileDifficulties.Count - 1)
        {
            {
                if (currentTileIndex != sequence.Length - 1)
                {
                    currentTile = GetTileWithIndex(currentTile);
                    currentTileIndex++;
                }
                else
                {
                    // Slot 15 is read before the sequence is rebuilt; the next call reads slot 0
                    // of the new set.
                    currentTile = GetTileWithIndex(currentTile);
                    currentTileIndex = 0;
                    StartCoroutine(GenerateTileSet(spawnSequence.tileDifficulties[currentSequenceIndex]));
                    currentSequenceIndex++;
                }
            }
        }
        else
        {
            {
                if (currentTileIndex != sequence.Length - 1)
                {
                    currentTile = GetTileWithIndex(currentTile);
                    currentTileIndex++;
                }
                else
                {
                    currentTile = GetTileWithIndex(currentTile);
                    currentTileIndex = 0;
                    StartCoroutine(GenerateTileSet(spawnSequence.tileDifficulties[currentSequenceIndex]));
                    currentSequenceIndex = 0;
                }
            }
        }

        GameObject platform = Instantiate(platforms.allPlatforms[currentTile].tile.gameObject);

        // Relies on the order of AllTiles: every value at or after ICE_PARTICLE_START counts as
        // ice. An ice tile takes three steps: with step (20, 0) and a last point at x 100, the
        // start piece goes to 120, the tile to 140 and the end piece to 160, which becomes the new
        // last point.
        if (currentTile >= AllTiles.ICE_PARTICLE_START)
        {
            GameObject startTile = Instantiate(iceStart);
            GameObject endTile = Instantiate(iceEnd);
            startTile.transform.position = previousPlatformSpawnPoint + platformSpawnPosition;
            previousPlatformSpawnPoint = startTile.transform.position;
            platform.transform.position = previousPlatformSpawnPoint + platformSpawnPosition;
            previousPlatformSpawnPoint = platform.transform.position;
            endTile.transform.position = previousPlatformSpawnPoint + platformSpawnPosition;
            previousPlatformSpawnPoint = endTile.transform.position;
        }
        else
        {
            // Other tiles take one step, and their position becomes the reference for the next
            // spawn and for Update's distance check.
            platform.transform.position = previousPlatformSpawnPoint + platformSpawnPosition;
            previousPlatformSpawnPoint = platform.transform.position;
        }
        //ABILITIES
        PlatformAssets platformAssets = platform.GetComponent<PlatformAssets>();
        // The spawnable's enum value picks both the prefab and the placement list, and the n-th
        // spawnable of a type uses entry n of that list. Abilities [A, B, A] use placements[A][0],
        // placements[B][0] and placements[A][1], so each list needs an entry per spawnable of its type.
        if (platformAssets.abilityPlacements.Count != 0)
        {
            // The count comes from the tile's data and the positions from the spawned prefab's
            // PlatformAssets; the block is skipped only when the placement dictionary is empty.
            int abilityPlacements = platforms.allPlatforms[currentTile].abilities.Count;
            for (int i = 0; i < abilityPlacements; i++)
            {
                GameObject ability = Instantiate(spawnables.abilityObjects[platforms.allPlatforms[currentTile].abilities[i]]);
                // Only the point's position is copied; the spawned ability is a root object, not a
                // child of the platform.
                ability.transform.position = platformAssets.abilityPlacements[platforms.allPlatforms[currentTile].abilities[i]][IndexWithinType(platforms.allPlatforms[currentTile].abilities, i)].gameObject.transform.position;
            }
        }
        
        //OBSTACLES
        if (platformAssets.obstaclePlacements.Count != 0)
        {
            // Obstacles, power-ups and items follow the same scheme as abilities, each with its
            // own prefab table in spawnables and its own placement dictionary on the prefab.
            int obstaclePlacements = platforms.allPlatforms[currentTile].obstacles.Count;
            for (int i = 0; i < obstaclePlacements; i++)
            {
                GameObject obstacle = Instantiate(spawnables.obstacleObjects[platforms.allPlatforms[currentTile].obstacles[i]]);
                obstacle.transform.position = platformAssets.obstaclePlacements[platforms.allPlatforms[currentTile].obstacles[i]][IndexWithinType(platforms.allPlatforms[currentTile].obstacles, i)].gameObject.transform.position;
            }
        }

        //POWERUPS
        if (platformAssets.powerUpPlacements.Count != 0)
        {
            int powerUpPlacements = platforms.allPlatforms[currentTile].powerUps.Count;
            for (int i = 0; i < powerUpPlacements; i++)
            {
                GameObject powerUp = Instantiate(spawnables.powerUpObjects[platforms.allPlatforms[currentTile].powerUps[i]]);
                powerUp.transform.position = platformAssets.powerUpPlacements[platforms.allPlatforms[currentTile].powerUps[i]][IndexWithinType(platforms.allPlatforms[currentTile].powerUps, i)].gameObject.transform.position;
            }
        }

        //ITEMS
        if (platformAssets.itemPlacements.Count != 0)
        {
            int itemPlacements = platforms.allPlatforms[currentTile].items.Count;
            for (int i = 0; i < itemPlacements; i++)
            {
                GameObject item = Instantiate(spawnables.itemObjects[platforms.allPlatforms[currentTile].items[i]]);
                item.transform.position = platformAssets.itemPlacements[platforms.allPlatforms[currentTile].items[i]][IndexWithinType(platforms.allPlatforms[currentTile].items, i)].gameObject.transform.position;
            }
        }
    }

    /// <summary>
    /// How many spawnables of the same type come before entry i, which is its entry in that type's
    /// placement list.
    /// </summary>
    private static int IndexWithinType<T>(List<T> spawnables, int i)
    {
        // For [A, B, A] and i = 2, Take(2) gives [A, B], of which one equals A, so the result is
        // 1; each call scans the first i entries.
        return spawnables.Take(i).Count(s => EqualityComparer<T>.Default.Equals(s, spawnables[i]));
    }

    private AllTiles GetTileWithIndex(AllTiles currentTile)
    {
        // The level comes from the shared sequence at currentTileIndex, not from the argument,
        // which is returned unchanged for any level outside 1–5. The int overload of Random.Range
        // excludes Count, so each case picks evenly within its bucket.
        switch (sequence[currentTileIndex])
        {
            case 1:
                currentTile = difficulty_1_platforms[Random.Range(0, difficulty_1_platforms.Count)];
                break;
            case 2:
                currentTile = difficulty_2_platforms[Random.Range(0, difficulty_2_platforms.Count)];
                break;
            case 3:
                currentTile = difficulty_3_platforms[Random.Range(0, difficulty_3_platforms.Count)];
                break;
            case 4:
                currentTile = difficulty_4_platforms[Random.Range(0, difficulty_4_platforms.Count)];
                break;
            case 5:
                currentTile = difficulty_5_platforms[Random.Range(0, difficulty_5_platforms.Count)];
                break;
            default:
                break;
        }

        return currentTile;
    }


    private void GenerateSequence(TileDifficulty tileSetUnit)
    {
        int[] sequence = new int[16];
        List<int> probableNumbers = new List<int>();
        if (tileSetUnit.difficultyState == DifficultyStates.ONE_ABOVE_ONE_BELOW___A)
        {
            probableNumbers.Add(tileSetUnit.balanceFactor);
            

            if (tileSetUnit.balanceFactor - 1 > 0)
            {
                probableNumbers.Add(tileSetUnit.balanceFactor + 1);
                probableNumbers.Add(tileSetUnit.balanceFactor-1);
            }
        }
        else if (tileSetUnit.difficultyState == DifficultyStates.TWO_ABOVE_TWO_BELOW___B)
        {
            if (tileSetUnit.balanceFactor - 2 > 0)
            {
                probableNumbers.Add(tileSetUnit.balanceFactor - 2);
            }
            if (tileSetUnit.balanceFactor - 1 > 0)
            {
                probableNumbers.Add(tileSetUnit.balanceFactor - 1);
            }
            probableNumbers.Add(tileSetUnit.balanceFactor);
            if (tileSetUnit.balanceFactor - 1 > 0)
            {
                probableNumbers.Add(tileSetUnit.balanceFactor + 1);
                probableNumbers.Add(tileSetUnit.balanceFactor + 2);
            }
        }
        int frequencyLimitCounter = (int)tileSetUnit.limitFrequency;
        int lastRandomNumber = 0;
        for (int i = 0; i < frequencyLimitCounter; i++)
        {
            int currentRandomNumber = UnityEngine.Random.Range(0, sequence.Length);

            Debug.LogError(lastRandomNumber + " " + currentRandomNumber);
            if (sequence[currentRandomNumber] != probableNumbers[probableNumbers.Count - 1])
            {
                while (lastRandomNumber == currentRandomNumber)
                {
                    currentRandomNumber = UnityEngine.Random.Range(0, sequence.Length);
                }
                sequence[currentRandomNumber] = probableNumbers[probableNumbers.Count - 1];
                lastRandomNumber = currentRandomNumber;
            }
        }
        for (int i = 0; i < sequence.Length; i++)
        {
            if (sequence[i] == probableNumbers[probableNumbers.Count - 1])
            {
                continue;
            }
            sequence[i] = probableNumbers[UnityEngine.Random.Range(0, probableNumbers.Count - 1)];
        }

        while (sequence.Average() != tileSetUnit.balanceFactor)
        {
            for (int i = 0; i < sequence.Length; i++)
            {
                if (sequence[i] == probableNumbers[probableNumbers.Count - 1])
                {
                    continue;
                }
                sequence[i] = probableNumbers[UnityEngine.Random.Range(0, probableNumbers.Count - 1)];
                if (sequence.Average() == tileSetUnit.balanceFactor)
                {
                    break;
                }
            }
        }
    }

    private void SortTileDifficulty()
    {
        // A tile whose difficulty is outside 1–5 joins no bucket and is never picked by
        // GetTileWithIndex. Each call appends, and Start calls it once.
        foreach (KeyValuePair<AllTiles, Tiles.SpawnableTile> platform in platforms.allPlatforms)
        {
            switch (platform.Value.difficulty)
            {
                case 1:
                    difficulty_1_platforms.Add(platform.Key);
                    break;
                case 2:
                    difficulty_2_platforms.Add(platform.Key);
                    break;
                case 3:
                    difficulty_3_platforms.Add(platform.Key);
                    break;
                case 4:
                    difficulty_4_platforms.Add(platform.Key);
                    break;
                case 5:
                    difficulty_5_platforms.Add(platform.Key);
                    break;
            }
        }
    }

    private void ProbabilityTest()
    {
        int total_0_5 = 0;
        int total_6_8 = 0;
        int total_9_10 = 0;
        for (int i = 0; i < 100; i++)
        {
            int _5_5_value = GetRandomValue(new RandomSelection(0, 5, 0.5f), new RandomSelection(6, 8, 0.3f), new RandomSelection(9, 10, 0.2f));

            if (_5_5_value >= 0 && _5_5_value <= 5)
            {
                total_0_5++;
            }
            else if (_5_5_value >= 6 && _5_5_value <= 8)
            {
                total_6_8++;
            }
            else if (_5_5_value >= 9 && _5_5_value <= 10)
            {
                total_9_10++;
            }
        }
        Debug.LogError("total_0_5 : " + total_0_5);
        Debug.LogError("total_6_8 : " + total_6_8);
        Debug.LogError("total_9_10 : " + total_9_10);
    }

    public void ResetTimer()
    {
        tickTimer = false;
        timePassed = 0;
        lastUpdate = 0f;
    }

    /// <summary>
    /// The first call picks a random Platforms value from 1 to 12. After a cave platform it returns
    /// the same cave while counting currentCavePlatforms down, then returns PLATFORM_RESTING and
    /// refills the count; after any other platform it returns PLATFORM_RESTING. With
    /// totalCavePlatforms 3 and a cave first, the calls return the cave four times (count 3, 2, 1,
    /// 0), then resting.
    /// </summary>
    private int PlatformSpawnAlgorithm_v1()
    {
        if (lastPlatform == 0)
        {
            lastPlatform = (Platforms)Random.Range(1, 13);
        }
        else
        {
            if (lastPlatform == Platforms.PLATFORM_ICE_BREAKING_CAVE || lastPlatform == Platforms.PLATFORM_ICE_SPIKE_CAVE)
            {
                if(currentCavePlatforms == 0)
                {
                    lastPlatform = Platforms.PLATFORM_RESTING;
                    currentCavePlatforms = totalCavePlatforms;
                }
                else
                {
                    currentCavePlatforms--;
                }
                return (int)lastPlatform;
            }
            lastPlatform = Platforms.PLATFORM_RESTING;
        }

        return (int)lastPlatform;
    }

    /// <summary>
    /// Adds up the probabilities in order and returns a value from the first range whose running
    /// total reaches the draw. With weights 0.5, 0.3 and 0.2 and a draw of 0.65, the totals are 0.5
    /// then 0.8, so the 6–8 range is used. If the weights sum to less than the draw, -1 is
    /// returned.
    /// </summary>
    private int GetRandomValue(params RandomSelection[] selections)
    {
        float random = Random.value;
        float totalProbability = 0;
        foreach (RandomSelection rand in selections)
        {
            totalProbability += rand.probability;
            if (random <= totalProbability)
            {
                return rand.GetValue();
            }
        }
        return -1;
    }
    struct RandomSelection
    {
        int minValue, maxValue;
        public float probability;
        public RandomSelection(int minValue, int maxValue, float probability)
        {
            this.minValue = minValue;
            this.maxValue = maxValue;
            this.probability = probability;
        }
        public int GetValue()
        {
            // Adds 1 because the int overload of Random.Range excludes its maximum, so (6, 8)
            // yields 6, 7 or 8.
            return Random.Range(minValue, maxValue + 1);
        }
    }

}
