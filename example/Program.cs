// The start: does the engine's host part. It builds one small arena in code, as a scene would
// hold it, runs it through the engine stand-in's player loop with a few scripted inputs, and
// prints what each input changed. FMOD lines come from the FMOD stand-in as events play.
using System;
using System.Linq;
using Audio;
using CharacterWuseling;
using Map;
using MoreMountains.Feedbacks;
using MoreMountains.TopDownEngine;
using Obi;
using RubberLink;
using ShoutcasterManager;
using UnityEngine;
using WuselTeleporter;
using static Arena;

static class Program
{
    /// <summary>
    /// Builds the whole arena first, then runs scripted steps. Each step changes something, runs
    /// some frames and prints the outcome. Later steps start from the state earlier ones left, so
    /// their order matters.
    /// </summary>
    static void Main()
    {
        Ground();
        WuselingCharacter red = Player("Red", new Color(1, 0, 0), PlayerColors.Red, new Vector3(-3, 0, 0));
        WuselingCharacter blue = Player("Blue", new Color(0, 0, 1), PlayerColors.Blue, new Vector3(3, 0, 0));
        WuselingHealth redHealth = red.GetComponent<WuselingHealth>(), blueHealth = blue.GetComponent<WuselingHealth>();
        Level(red, blue);
        TeleporterPair teleporters = Teleporters(new Vector3(6, 0, 6), new Vector3(6, 0, -6), new Color(0, 1, 0));
        BoomBarrel barrel = Barrel(new Vector3(-3, 1, -3));
        // The announcement is added to the explosion sound's holder. That MMFeedbacks plays every
        // MMFeedback on its GameObject, so the announcement plays with the explosion sound, for
        // Red with interaction type 1.
        ShoutcasterFeedback announcement = barrel.explosionFeedbacks.gameObject.AddComponent<ShoutcasterFeedback>();
        announcement.playerColor = PlayerColors.Red;
        announcement.interactionType = 1;
        Projectile projectile = Projectile(new Vector3(-3, 1, -8), Vector3.forward);
        StickyPayload sticky = projectile.gameObject.AddComponent<StickyPayload>();
        // The hook template is parked at y = -100, out of the arena.
        sticky.payloadPrefab = Make("Hook", new Vector3(0, -100, 0));
        // The message reads the payload's parent, so it expects a delivered hook to be parented to
        // whatever it stuck to.
        sticky.NotifyOnDelivered(payload => Console.WriteLine($"  the hook sticks to {payload.transform.parent.gameObject.name} at {payload.transform.position}"));
        Spawner spawner = Spawner(new Vector3(-6, 0, 6), 1f);
        // The pit has a trigger sphere at (0, 0, 10); Blue is moved there later.
        Make("Pit", new Vector3(0, 0, 10)).AddComponent<DeathZone>().gameObject.AddComponent<SphereCollider>().isTrigger = true;
        ObiRope rope = Rope(Vector3.zero, red.gameObject, blue.gameObject).rope;
        WinFeedback win = Make("Win Feedback", Vector3.zero).AddComponent<WinFeedback>();
        win.winColor = PlayerColors.Red;

        Console.WriteLine("== the arena starts");
        // One frame lets the freshly built components run before their results are printed.
        Run(1);
        Console.WriteLine($"  Red's sprite {red.GetComponentInChildren<SpriteRenderer>().color}, Blue's sprite {blue.GetComponentInChildren<SpriteRenderer>().color}");
        Console.WriteLine($"  teleporter particles {teleporters.firstTeleporter.GetComponent<ParticleSystem>().main.startColor} and {teleporters.secondTeleporter.GetComponent<ParticleSystem>().main.startColor}");
        Console.WriteLine($"  rope ends at {rope.positions[0]} and {rope.positions[9]}, length {rope.restLength:F2}");
        Console.WriteLine($"  pickup spawned: {spawner.spawnInstance.name}");

        Console.WriteLine("== M pressed");
        Input.PressKey(KeyCode.M);
        Run(1);
        Console.WriteLine($"  Red's link pulls: {red.GetComponentInChildren<LinkWeapon>().pullMode}");

        Console.WriteLine("== Red aims its link");
        // The search starts 0.5 above Red's feet, at (-3, 0.5, 0), and looks along +x. Blue is at
        // (3, 0, 0), 6 units ahead and inside the reach of 10.
        Collider target = TargetDetector.GetTarget3D(red.transform.position + Vector3.up * 0.5f, new Vector3(1, 0, 0), 10, 30, 3, LayerManager.PlayerLayerMask, LayerManager.ObstaclesLayerMask);
        Console.WriteLine($"  the link finds {target.gameObject.name}");

        Console.WriteLine("== a projectile flies into the barrel");
        // The projectile starts at (-3, 1, -8) heading +z, with the barrel 5 units ahead at (-3,
        // 1, -3).
        projectile.Speed = 10;
        Run(30);
        Console.WriteLine($"  barrel {barrel.state}, projectile stopped at {projectile.transform.position}");

        Console.WriteLine("== Blue walks into a teleporter");
        // Putting Blue right on the first teleporter at (6, 0, 6) puts it inside that teleporter's
        // trigger of radius 1.
        blue.transform.position = teleporters.firstTeleporter.transform.position;
        Run(5);
        Console.WriteLine($"  Blue is at {blue.transform.position}");

        Console.WriteLine("== Red is hit");
        // The damage applies at once, without a frame. The later arguments give the instigator, a
        // flicker time of 0 and an invincibility time of 0.5 seconds, and the knock direction +x.
        redHealth.Damage(1, blue.gameObject, 0, 0.5f, new Vector3(1, 0, 0));
        Console.WriteLine($"  Red's health {redHealth.CurrentHealth}, lives shown {redHealth.HUD.lifeIcons.Count(i => i.enabled)}");

        Console.WriteLine("== the fuse burns down");
        Run(150);
        Console.WriteLine($"  barrel gone: {barrel == null}, Red knocked to {red.transform.position}");

        Console.WriteLine("== the pickup is taken");
        // Removing the pickup gives the spawner, with its spawnTime of 1, an empty slot to fill
        // during the next 60 frames.
        UnityEngine.Object.Destroy(spawner.spawnInstance);
        Run(60);
        Console.WriteLine($"  pickup spawned again: {spawner.spawnInstance != null}");

        Console.WriteLine("== Blue falls into the pit");
        blue.transform.position = new Vector3(0, 0, 10);
        Run(2);
        Console.WriteLine($"  Blue's health {blueHealth.CurrentHealth}, rope length {rope.restLength:F2}");

        Console.WriteLine("== Red wins");
        // MMFeedbacks plays the feedbacks on its own GameObject, so it is added to the win object
        // itself.
        win.gameObject.AddComponent<MMFeedbacks>().PlayFeedbacks();

        Console.WriteLine("== Escape pressed");
        // Two frames after Escape, the positions and health printed show whether the level reset
        // ran.
        Input.PressKey(KeyCode.Escape);
        Run(2);
        Console.WriteLine($"  Red at {red.transform.position} with health {redHealth.CurrentHealth}, Blue at {blue.transform.position} with health {blueHealth.CurrentHealth}");
    }
}
