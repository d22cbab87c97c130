/*
 * Checks map hazards: the exploding barrel's priming and fuse, chain reactions between barrels,
 * the death zone and the item spawner. Each test builds objects with the Arena helpers, advances
 * with Run and reads back component state, positions and the ordered FMOD event paths that Played
 * takes from the shared log.
 */
using System.Linq;
using CharacterWuseling;
using FMODUnity;
using Map;
using MoreMountains.TopDownEngine;
using ShoutcasterManager;
using UnityEngine;
using Xunit;
using static Arena;

public class MapTests : SceneTest
{
    static string[] Played() => RuntimeManager.Events.Select(e => e.Path).ToArray();

    [Fact]
    public void AProjectilePrimesTheBarrelWhichExplodesWhenTheFuseEnds()
    {
        Ground();
        BoomBarrel barrel = Barrel(new Vector3(0, 1, 0));
        WuselingCharacter red = Player("Red", new Color(1, 0, 0), PlayerColors.Red, new Vector3(2, 0, 0));
        GameObject crate = Make("Crate", new Vector3(-2, 1, 0), layer: LayerManager.PlayerLayer);
        Sphere(crate, 0.5f);
        Rigidbody body = crate.AddComponent<Rigidbody>();
        Projectile(new Vector3(0, 1, -3), Vector3.forward).Speed = 10;
        Run(20);
        // The projectile fired from z -3 at speed 10 has reached and primed the barrel within 20
        // runs.
        Assert.Equal(BoomBarrel.BarrelState.Primed, barrel.state);
        // The fuse keeps the barrel alive through run 150, and it is destroyed by run 165.
        Run(130);
        Assert.True(barrel != null);
        Run(15);
        Assert.True(barrel == null);
        // Only these two events are logged, in this order.
        Assert.Equal(new[] { "event:/Fuse", "event:/Explosion" }, Played());
        Assert.Contains(Physics.OverlapSphere(new Vector3(0, 1, 0), 0.01f), c => c.gameObject.name == "Explosion FX(Clone)");
        // The blast pushes the player on the +x side further out and gives the crate on the -x
        // side a negative x velocity.
        Assert.True(red.transform.position.x > 2);
        Assert.True(body.velocity.x < 0);
    }

    [Fact]
    public void AnExplosionShortPrimesBarrelsInItsRadiusAndABarrelTouchingAnotherShortPrimesIt()
    {
        BoomBarrel first = Barrel(new Vector3(0, 1, 0));
        BoomBarrel second = Barrel(new Vector3(3, 1, 0));
        BoomBarrel third = Barrel(new Vector3(20, 1, 0));
        first.SetState(BoomBarrel.BarrelState.Primed);
        Run(155);
        Assert.True(first == null);
        // The second barrel, 3 away, has been short-primed by the first one's blast.
        Assert.Equal(BoomBarrel.BarrelState.ShortPrimed, second.state);
        // A short-primed barrel is gone within 80 runs, well under the 150 or more the regular
        // fuse lasts.
        Run(80);
        Assert.True(second == null);
        third.transform.position = new Vector3(20, 1, 20);
        // A new barrel 0.5 from the moved third barrel short-primes it in a single run.
        Barrel(new Vector3(20, 1, 20.5f));
        Run(1);
        Assert.Equal(BoomBarrel.BarrelState.ShortPrimed, third.state);
    }

    [Fact]
    public void ATargetTouchingAPrimedBarrelSetsItOffAtOnceButATouchAloneDoesNotPrime()
    {
        BoomBarrel barrel = Barrel(new Vector3(0, 1, 0));
        WuselingCharacter red = Player("Red", new Color(1, 0, 0), PlayerColors.Red, new Vector3(0, 1, 0));
        Run(2);
        // Two runs overlapping an inactive barrel leave it inactive.
        Assert.Equal(BoomBarrel.BarrelState.Inactive, barrel.state);
        red.transform.position = new Vector3(5, 1, 0);
        barrel.SetState(BoomBarrel.BarrelState.Primed);
        Run(2);
        // Once the barrel is primed, the player's touch destroys it within one run instead of
        // waiting out the fuse.
        red.transform.position = new Vector3(0, 1, 0);
        Run(1);
        Assert.True(barrel == null);
    }

    [Fact]
    public void AHealthEnteringTheDeathZoneIsKilled()
    {
        Sphere(Make("Pit", new Vector3(0, 0, 10)).AddComponent<DeathZone>().gameObject, 1, true);
        GameObject crate = Make("Crate", Vector3.zero);
        Sphere(crate, 0.5f);
        crate.AddComponent<Rigidbody>();
        Health health = crate.AddComponent<Health>();
        Run(1);
        // The crate starts outside the pit's sphere of radius 1; one run after being moved inside,
        // its health is 0.
        crate.transform.position = new Vector3(0, 0, 10);
        Run(1);
        Assert.Equal(0, health.CurrentHealth);
    }

    [Fact]
    public void TheSpawnerSpawnsOnAwakeAndAgainOnlySpawnTimeAfterItsItemIsDestroyed()
    {
        Spawner spawner = Spawner(new Vector3(2, 0, 0), 1f);
        Run(1);
        GameObject item = spawner.spawnInstance;
        // The item appears on the first run at the spawner's x of 2, with exactly one FMOD event
        // logged.
        Assert.Equal((2f, 1), (item.transform.position.x, RuntimeManager.Events.Count));
        Run(60);
        Assert.Same(item, spawner.spawnInstance);
        Object.Destroy(item);
        // With a spawn time of 1, the replacement is still absent 45 runs after the item is
        // destroyed and present by 55, at the same x.
        Run(45);
        Assert.True(spawner.spawnInstance == null);
        Run(10);
        Assert.NotSame(item, spawner.spawnInstance);
        Assert.Equal(2f, spawner.spawnInstance.transform.position.x);
    }

    [Fact]
    public void WithoutSpawnOnAwakeTheFirstSpawnComesAfterSpawnTime()
    {
        Spawner spawner = Spawner(new Vector3(2, 0, 0), 1f);
        spawner.spawnOnAwake = false;
        // With spawnOnAwake off, the first spawn falls in the same 45-to-55-run window.
        Run(45);
        Assert.True(spawner.spawnInstance == null);
        Run(10);
        Assert.True(spawner.spawnInstance != null);
    }
}
