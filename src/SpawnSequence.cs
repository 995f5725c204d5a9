using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu()]
public class SpawnSequence : SerializedScriptableObject
{
    public List<TileDifficulty> tileDifficulties = new List<TileDifficulty>();

    void Start()
    {
        
    }
}

/// <summary>
/// One tile set. balanceFactor is the exact mean each 16-slot sequence must reach, and
/// limitFrequency, cast to int, is how many slots at most get the highest candidate.
/// </summary>
[Serializable]
public class TileDifficulty {
    public bool used = false;
    public string name;
    [Range(1,5)]
    public int balanceFactor;
    public DifficultyStates difficultyState;
    public DifficultyLimitFrequency limitFrequency;
}
