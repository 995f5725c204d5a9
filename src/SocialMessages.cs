using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The messages shown on the game-over and pause panels (Resources/Social Messages).
/// </summary>
[CreateAssetMenu]
public class SocialMessages : ScriptableObject
{
    public List<string> messages = new List<string>();
}
