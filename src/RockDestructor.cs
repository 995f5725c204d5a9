using UnityEngine;

/// <summary>
/// A broken rock stops blocking the way, falls apart as breaking ice does, and is gone soon after.
/// </summary>
public class RockDestructor : MonoBehaviour
{
    public float fallGravity = 10;
    public float lifeAfterBreak = 2;

    public void BreakRocks()
    {
        GetComponent<Collider2D>().enabled = false;
        GetComponent<Rigidbody2D>().gravityScale = fallGravity;
        Destroy(gameObject, lifeAfterBreak);
    }
}
