using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// The placement markers of a tile: the i-th spawnable of a type stands at entry i of that type's list.
/// </summary>
public class PlatformAssets : SerializedMonoBehaviour
{
    public Dictionary<Abilities, List<Transform>> abilityPlacements = new Dictionary<Abilities, List<Transform>>();
    public Dictionary<Obstacles, List<Transform>> obstaclePlacements = new Dictionary<Obstacles, List<Transform>>();
    public Dictionary<PowerUps, List<Transform>> powerUpPlacements = new Dictionary<PowerUps, List<Transform>>();
    public Dictionary<Items, List<Transform>> itemPlacements = new Dictionary<Items, List<Transform>>();
}
