using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// The prefab of each thing a tile can carry (Resources/Spawnables).
/// </summary>
[CreateAssetMenu]
public class Spawnables : SerializedScriptableObject
{
    public Dictionary<Abilities, GameObject> abilityObjects = new Dictionary<Abilities, GameObject>();
    public Dictionary<Obstacles, GameObject> obstacleObjects = new Dictionary<Obstacles, GameObject>();
    public Dictionary<PowerUps, GameObject> powerUpObjects = new Dictionary<PowerUps, GameObject>();
    public Dictionary<Items, GameObject> itemObjects = new Dictionary<Items, GameObject>();
}
