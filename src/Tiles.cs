/*
 * An asset that maps each AllTiles key to the data needed to place that tile: its prefab, a
 * difficulty of 1–5 used for sorting it into a bucket, and the abilities, obstacles, power-ups and
 * items spawned on it.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu]
public class Tiles : SerializedScriptableObject
{
    public Dictionary<AllTiles, SpawnableTile> allPlatforms = new Dictionary<AllTiles, SpawnableTile>();

    private void Start()
    {
    }

    [Serializable]
    public class SpawnableTile
    {
        public string name;
        public GameObject tile;
        public TileCategory tileCategory;
        [Range(1,5)]
        public int difficulty;
        public DifficultyStates currentDifficultyState;
        public List<Abilities> abilities = new List<Abilities>();
        public List<Obstacles> obstacles = new List<Obstacles>();
        public List<PowerUps> powerUps = new List<PowerUps>();
        public List<Items> items = new List<Items>();
    }
}
