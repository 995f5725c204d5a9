using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static GameScene;

/// <summary>
/// The prefabs that the editor's assets would hold: a tile for each AllTiles key, the ice start and end
/// pieces, and a prefab for each spawnable, with the tags, children and colliders the scripts use.
/// </summary>
public static class Prefabs
{
    public static GameObject Get(string name) => Resources.Load<GameObject>(name);

    private static GameObject Register(GameObject prefab)
    {
        Engine.RegisterPrefab(prefab.name, prefab);
        return prefab;
    }

    /// <summary>An object the player meets: a trigger unless it blocks, with an optional body that keeps still.</summary>
    private static GameObject Thing(string name, string tag, bool trigger = true, bool body = false)
    {
        GameObject go = Obj(name, tag: tag);
        Add<BoxCollider2D>(go).isTrigger = trigger;
        if (body) Add<Rigidbody2D>(go).gravityScale = 0;
        return go;
    }

    private static void Ground(GameObject tile, string surfaceTag = "Untagged")
    {
        Add<BoxCollider2D>(tile);
        Obj("Surface", tile.transform, tag: surfaceTag);
    }

    public static void Register()
    {
        Register(Obj("Near Layer"));
        GameObject iceStart = Register(Obj("Ice Start", tag: "Ground"));
        Ground(iceStart, "DontIgnoreCollision");
        GameObject iceEnd = Register(Obj("Ice End", tag: "Ground"));
        Ground(iceEnd, "DontIgnoreCollision");

        GameObject coin = Register(Thing("Coin", "Coin"));
        Add<CoinController>(coin);
        Obj("Coin Sprite", coin.transform);
        foreach (string tag in new[] { "Magnet", "Shield", "WarmClothes", "SkiHat", "Lemon", "Apple", "Meat", "SpeedBoost",
                                       "IceSpikeDeath", "BrokenPlatformSpike", "CaveDisabler", "TrailDisabler" })
            Register(Thing(tag, tag));
        Add<RockDestructor>(Register(Thing("Rock", "Rock", false, true)));
        GameObject fire = Register(Thing("Fire", "Fire"));
        Obj("Logs", fire.transform);
        Obj("Smoke", fire.transform);
        Obj("Flame Burst", fire.transform, false);
        Obj("Respawn Point", Register(Thing("DeathPit", "DeathPit")).transform, x: 8, y: 1);
        Register(Thing("IceUnit", "IceUnit", body: true));
        GameObject iceSpike = Register(Obj("IceSpike"));
        Add<Rigidbody2D>(iceSpike).gravityScale = 0;
        Add<BoxCollider2D>(Obj("IceSpike", iceSpike.transform, tag: "IceSpike", y: 4)).isTrigger = true;
        Register(Thing("Wire", "Wire", false));

        foreach (AllTiles key in Enum.GetValues<AllTiles>())
            Ground(Register(Obj(key.ToString(), tag: "Ground")));
        GameObject resting = Get(AllTiles.RESTING_SNOW_001.ToString());
        GameObject bird = Thing("Bird", "Bird");
        bird.transform.SetParent(resting.transform);
        bird.transform.localPosition = new Vector3(6, 4, 0);
        Add<BirdController>(bird).animator = Add<Animator>(bird);
        GameObject icicle = Thing("Icicle", "Droppable", body: true);
        icicle.transform.SetParent(resting.transform);
        icicle.transform.localPosition = new Vector3(-6, 6, 0);
        Add<DropableController>(icicle);

        // Each tile gets a placement marker for each spawnable its data lists: the n-th spawnable of
        // a type uses marker n of that type, and entry i of a list stands at its own spot.
        foreach (Tiles.SpawnableTile tile in Resources.Load<Tiles>("Tiles").allPlatforms.Values)
        {
            PlatformAssets assets = Add<PlatformAssets>(tile.tile);
            Mark(tile.tile, assets.abilityPlacements, tile.abilities, 3);
            Mark(tile.tile, assets.obstaclePlacements, tile.obstacles, 0.5f);
            Mark(tile.tile, assets.powerUpPlacements, tile.powerUps, 2.5f);
            Mark(tile.tile, assets.itemPlacements, tile.items, 1.5f);
        }
    }

    private static void Mark(GameObject tile, IDictionary placements, IList spawnables, float height)
    {
        for (int i = 0; i < spawnables.Count; i++)
        {
            List<Transform> markers = (List<Transform>)(placements[spawnables[i]] ??= new List<Transform>());
            markers.Add(Obj(spawnables[i] + " Marker " + markers.Count, tile.transform, x: -10 + 6 * i, y: height).transform);
        }
    }
}
