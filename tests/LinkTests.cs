/*
 * Checks the sticky payload a projectile carries and the fan-shaped target search, each in a fresh
 * scene built with the Arena helpers and advanced with Run. Wall makes a sphere to hit, and Sticky
 * adds a StickyPayload whose prefab sits far below the scene. The payload tests read where the
 * payload is parented, how often delivery listeners fire and what ResetStatus changes. The fan
 * tests call TargetDetector directly, once in 3D and once in 2D with the same layout turned into
 * the x-y plane.
 */
using System.Collections.Generic;
using MoreMountains.TopDownEngine;
using RubberLink;
using UnityEngine;
using Xunit;
using static Arena;

public class LinkTests : SceneTest
{
    static GameObject Wall(Vector3 position)
    {
        GameObject wall = Make("Wall", position);
        Sphere(wall, 0.5f, true);
        return wall;
    }

    /// <summary>A projectile carrying a sticky payload; the payload prefab has a sprite to find it by.</summary>
    static StickyPayload Sticky(Projectile projectile)
    {
        StickyPayload sticky = projectile.gameObject.AddComponent<StickyPayload>();
        sticky.payloadPrefab = Make("Hook", new Vector3(0, -100, 0));
        sticky.payloadPrefab.AddComponent<SpriteRenderer>();
        return sticky;
    }

    [Fact]
    public void ThePayloadRidesTheProjectileAndSticksToWhatItHitsThenTheProjectileStops()
    {
        Projectile projectile = Projectile(Vector3.zero, Vector3.forward);
        StickyPayload sticky = Sticky(projectile);
        List<GameObject> delivered = new List<GameObject>();
        // Every payload passed to the delivery callback is collected, so the last assertion checks
        // both which payload arrived and that it arrived once.
        sticky.NotifyOnDelivered(delivered.Add);
        GameObject wall = Wall(new Vector3(0, 0, 3));
        Run(1);
        GameObject payload = projectile.GetComponentInChildren<SpriteRenderer>().gameObject;
        projectile.Speed = 10;
        Run(20);
        // The payload ends up parented to the wall at z 3 and sits at the projectile's depth to
        // four decimal places, while the projectile has stopped short of the wall's centre.
        Assert.Same(wall.transform, payload.transform.parent);
        Assert.Equal(projectile.transform.position.z, payload.transform.position.z, 4);
        Assert.True(projectile.transform.position.z < 3);
        Assert.Equal(new[] { payload }, delivered);
    }

    [Fact]
    public void AHandedInPayloadIsDeliveredOnceListenersHearOnceAndResetStatusMakesANewOne()
    {
        Projectile projectile = Projectile(Vector3.zero, Vector3.forward);
        StickyPayload sticky = Sticky(projectile);
        GameObject handedIn = Make("Handed-in hook", new Vector3(5, 5, 5));
        sticky.SetPayloadInstance(handedIn);
        int deliveries = 0;
        sticky.NotifyOnDelivered(p => deliveries++);
        GameObject first = Wall(new Vector3(0, 0, 10)), second = Wall(new Vector3(10, 0, 0)), third = Wall(new Vector3(-10, 0, 0));
        Run(1);
        Assert.Same(projectile.transform, handedIn.transform.parent);
        // Hitting the second wall after the first leaves the payload on the first, so one payload
        // is delivered only once.
        foreach (GameObject wall in new[] { first, second })
        {
            projectile.transform.position = wall.transform.position;
            Run(1);
        }
        Assert.Same(first.transform, handedIn.transform.parent);
        // After ResetStatus the next hit makes a new copy of the prefab, named with Unity's
        // (Clone) suffix, and the handed-in payload stays on the first wall.
        sticky.ResetStatus();
        projectile.transform.position = third.transform.position;
        Run(1);
        Assert.Same(first.transform, handedIn.transform.parent);
        Assert.Equal("Hook(Clone)", third.GetComponentInChildren<SpriteRenderer>().gameObject.name);
        // Two payloads have reached walls, yet the count is 1: the listener heard only the first
        // delivery.
        Assert.Equal(1, deliveries);
    }

    [Fact]
    public void TheFanFindsTheCentreTargetFirstSkipsExcludedOnesAndIsBlockedByObstacles3D()
    {
        Collider Target(Vector3 position, int layer)
        {
            GameObject target = Make("Target", position, layer: layer);
            return Sphere(target, 0.5f);
        }
        Collider centre = Target(new Vector3(0, 0, 8), LayerManager.PlayerLayer);
        Collider side = Target(new Vector3(3.5f, 0, 3.5f), LayerManager.PlayerLayer);
        Collider Find(List<Collider> excluded = null) =>
            TargetDetector.GetTarget3D(Vector3.zero, Vector3.forward, 10, 90, 3, LayerManager.PlayerLayerMask, LayerManager.ObstaclesLayerMask, excluded);
        // The side target is about 4.95 away, nearer than the centre one at 8, yet the one
        // straight ahead is returned.
        Assert.Same(centre, Find());
        Assert.Same(side, Find(new List<Collider> { centre }));
        // An obstacle-layer sphere at z 4 hides the centre target, so the side one is returned
        // even with nothing excluded.
        Target(new Vector3(0, 0, 4), LayerManager.ObstaclesLayer);
        Assert.Same(side, Find());
    }

    [Fact]
    public void TheFanFindsTheCentreTargetFirstSkipsExcludedOnesAndIsBlockedByObstacles2D()
    {
        Collider2D Target(Vector3 position, int layer) => Make("Target", position, layer: layer).AddComponent<CircleCollider2D>();
        Collider2D centre = Target(new Vector3(0, 8, 0), LayerManager.PlayerLayer);
        Collider2D side = Target(new Vector3(-3.5f, 3.5f, 0), LayerManager.PlayerLayer);
        Collider2D Find(List<Collider2D> excluded = null) =>
            TargetDetector.GetTarget2D(Vector3.zero, Vector3.up, 10, 90, 3, LayerManager.PlayerLayerMask, LayerManager.ObstaclesLayerMask, excluded);
        // The 2D layout faces +y, with the centre target at y 8, the side target on the left at
        // (-3.5, 3.5) and the later obstacle at y 4.
        Assert.Same(centre, Find());
        Assert.Same(side, Find(new List<Collider2D> { centre }));
        Target(new Vector3(0, 4, 0), LayerManager.ObstaclesLayer);
        Assert.Same(side, Find());
    }
}
