// The host's scene building: makes the arena's objects in code, joined as a scene would hold them.
// The example and the tests build their scenes with it.
using System.Collections.Generic;
using System.Linq;
using Audio;
using CharacterWuseling;
using DemoUtility;
using FMODUnity;
using Map;
using MoreMountains.Feedbacks;
using MoreMountains.TopDownEngine;
using Obi;
using RubberLink;
using ShoutcasterManager;
using UnityEngine;
using WuselingManager;
using WuselTeleporter;
using ZenteMex;

public static class Arena
{
    public static void Run(int frames)
    {
        for (int i = 0; i < frames; i++) PlayerLoop.RunFrame();
    }

    /// <summary>
    /// Creates a named object on the given layer. The position is set after parenting and is a
    /// world position, so a child lands at the given point wherever its parent is. The default
    /// layer 0 is in none of the obstacle, player or projectile masks (1 &lt;&lt; 8, 1 &lt;&lt; 9
    /// and 1 &lt;&lt; 10).
    /// </summary>
    public static GameObject Make(string name, Vector3 position, Transform parent = null, int layer = 0)
    {
        GameObject gameObject = new GameObject(name) { layer = layer };
        gameObject.transform.parent = parent;
        gameObject.transform.position = position;
        return gameObject;
    }

    /// <summary>
    /// Adds a sphere collider. It is solid by default; the teleporter and barrel helpers pass true
    /// to get a trigger instead.
    /// </summary>
    public static SphereCollider Sphere(GameObject gameObject, float radius, bool isTrigger = false)
    {
        SphereCollider collider = gameObject.AddComponent<SphereCollider>();
        collider.radius = radius;
        collider.isTrigger = isTrigger;
        return collider;
    }

    /// <summary>A ball so large that its top, at height 0, is flat where the arena stands.</summary>
    public static GameObject Ground()
    {
        // With its centre 1000 below and a radius of 1000, the top of the sphere is at height 0.
        // It is on the obstacles layer because the 3D controller's ground ray only hits
        // ObstaclesLayerMask, so players stand on it.
        GameObject ground = Make("Ground", new Vector3(0, -1000, 0), layer: LayerManager.ObstaclesLayer);
        Sphere(ground, 1000);
        return ground;
    }

    /// <summary>An MMFeedbacks whose FMOD feedback plays the given event.</summary>
    public static MMFeedbacks Sound(GameObject owner, string path)
    {
        // Each sound gets its own child holder, named after the event path. MMFeedbacks plays the
        // feedbacks found on its own GameObject, so the FMOD feedback and the MMFeedbacks must
        // share this holder.
        GameObject holder = Make(path, owner.transform.position, owner.transform);
        holder.AddComponent<FModEventFeedback>().EventName = new EventReference { Path = path };
        return holder.AddComponent<MMFeedbacks>();
    }

    public static WuselingCharacter Player(string name, Color color, PlayerColors shoutColor, Vector3 position)
    {
        // The player layer is what lets the link's target search with PlayerLayerMask find this
        // body.
        GameObject body = Make(name, position, layer: LayerManager.PlayerLayer);
        WuselingCharacter character = body.AddComponent<WuselingCharacter>();
        character.CharacterType = Character.CharacterTypes.Player;
        character.color = color;
        character.shoutCasterColour = shoutColor;
        body.AddComponent<WuselingController>();
        Sphere(body, 0.5f);
        body.AddComponent<Rigidbody>();
        body.AddComponent<InputManager>();
        Make(name + " Sprite", position, body.transform).AddComponent<SpriteRenderer>().gameObject.AddComponent<MatchSpriteToCharacterColor>();
        HUD hud = Make(name + " HUD", position, body.transform).AddComponent<HUD>();
        // Three icons for three lives. HUD.LoseLife hides the first icon that is still enabled, so
        // three calls leave none shown.
        hud.lifeIcons = Enumerable.Range(0, 3).Select(i => Make("Life", position, hud.transform).AddComponent<SpriteRenderer>()).ToList();
        WuselingHealth health = body.AddComponent<WuselingHealth>();
        // Both initial and maximum health are 3, so ResetHealthToMaxHealth restores the same value
        // the player started with.
        health.InitialHealth = health.MaximumHealth = 3;
        health.HUD = hud;
        health.DamageMMFeedbacks = Sound(body, "event:/Hit");
        // The same link object is both the weapon handler's CurrentWeapon and TogglePullMode's
        // target. A toggle therefore changes the weapon the handler drives.
        LinkWeapon link = Make(name + " Link", position, body.transform).AddComponent<LinkWeapon>();
        body.AddComponent<WuselingHandleWeapon>().CurrentWeapon = link;
        body.AddComponent<TogglePullMode>().target = link;
        return character;
    }

    /// <summary>The level manager with its music and reset, and the shoutcaster.</summary>
    public static WuselLevelManager Level(params Character[] players)
    {
        GameObject level = Make("Level", Vector3.zero);
        WuselLevelManager levelManager = level.AddComponent<WuselLevelManager>();
        // Copies the given players into a new list. ResetLevel walks this list, so a character
        // left out of the call is never reset.
        levelManager.Players = new List<Character>(players);
        level.AddComponent<MusicSwitcher>().music = new EventReference { Path = "event:/Music/Arena" };
        level.AddComponent<ResetLevel>().levelManager = levelManager;
        // The shoutcaster sits on its own object. Its Awake stores it in the static Instance.
        Make("Shoutcaster", Vector3.zero).AddComponent<ShoutcasterManager.ShoutcasterManager>().shoutcasterEvent = new EventReference { Path = "event:/Shoutcaster" };
        return levelManager;
    }

    public static TeleporterElement Teleporter(string name, Vector3 position)
    {
        GameObject end = Make(name, position);
        // A trigger of radius 1 marks the area where a body counts as inside the teleporter.
        Sphere(end, 1f, true);
        TeleporterElement teleporter = end.AddComponent<TeleporterElement>();
        teleporter.exitOffset = new Vector3(0, 0, 0.5f);
        teleporter.teleportFeedback = Sound(end, "event:/Teleport");
        // Assigned by name through PlayerLoop.SetSerializedField, the way a scene would fill the
        // field in.
        PlayerLoop.SetSerializedField(teleporter, "particleSystem", end.AddComponent<ParticleSystem>());
        return teleporter;
    }

    public static TeleporterPair Teleporters(Vector3 first, Vector3 second, Color color)
    {
        // Both ends share this one pair and its colour. The container then holds a list with just
        // this pair.
        TeleporterPair pair = new TeleporterPair { firstTeleporter = Teleporter("Teleporter 1", first), secondTeleporter = Teleporter("Teleporter 2", second), color = color };
        PlayerLoop.SetSerializedField(Make("Teleporters", Vector3.zero).AddComponent<TeleporterContainer>(), "allTeleporterPairs", new List<TeleporterPair> { pair });
        return pair;
    }

    public static BoomBarrel Barrel(Vector3 position)
    {
        GameObject barrelObject = Make("Barrel", position);
        // A trigger of radius 0.5 with a rigidbody.
        Sphere(barrelObject, 0.5f, true);
        barrelObject.AddComponent<Rigidbody>();
        BoomBarrel barrel = barrelObject.AddComponent<BoomBarrel>();
        // The effect object is parked at y = -100, below the arena.
        barrel.explosionFX = Make("Explosion FX", new Vector3(0, -100, 0));
        Sphere(barrel.explosionFX, 0.1f);
        barrel.primedFeedbacks = Sound(barrelObject, "event:/Fuse");
        barrel.explosionFeedbacks = Sound(barrelObject, "event:/Explosion");
        return barrel;
    }

    public static Projectile Projectile(Vector3 position, Vector3 direction)
    {
        GameObject projectileObject = Make("Projectile", position, layer: LayerManager.ProjectileLayer);
        Sphere(projectileObject, 0.2f);
        projectileObject.AddComponent<Rigidbody>();
        Projectile projectile = projectileObject.AddComponent<Projectile>();
        projectile.Direction = direction;
        return projectile;
    }

    public static Spawner Spawner(Vector3 position, float spawnTime)
    {
        Spawner spawner = Make("Spawner", position).AddComponent<Spawner>();
        spawner.itemPrefab = Make("Pickup", new Vector3(0, -100, 0));
        // The spawner's own transform is the spawn point, so pickups appear at its position.
        spawner.spawnTransform = spawner.transform;
        spawner.spawnTime = spawnTime;
        spawner.spawnFeedbacks = Sound(spawner.gameObject, "event:/Spawn");
        return spawner;
    }

    /// <summary>A rope of ten particles under its solver, tethered from start to end.</summary>
    public static RopeTether Rope(Vector3 position, GameObject start, GameObject end)
    {
        GameObject solver = Make("Rope Solver", position);
        solver.AddComponent<ObiSolver>();
        // The rope is a child of the solver because ObiRope.solver looks for an ObiSolver among
        // the rope's parents.
        GameObject ropeObject = Make("Rope", position, solver.transform);
        ObiRope rope = ropeObject.AddComponent<ObiRope>();
        // Ten particles, all at the origin to begin with. Index 0 is the start end and index 9 is
        // the last one.
        rope.positions = new Vector3[10];
        ropeObject.AddComponent<ObiRopeCursor>();
        RopeTether tether = solver.AddComponent<RopeTether>();
        tether.rope = rope;
        tether.startAttachment = ropeObject.AddComponent<ObiParticleAttachment>();
        tether.startAttachment.particleGroup.particleIndices.Add(0);
        tether.endAttachment = ropeObject.AddComponent<ObiParticleAttachment>();
        tether.endAttachment.particleGroup.particleIndices.Add(9);
        // startObj and endObj are filled by name, like the particle system above.
        PlayerLoop.SetSerializedField(tether, "startObj", start);
        PlayerLoop.SetSerializedField(tether, "endObj", end);
        // The length adjuster sits on the solver and tracks the same two objects that the tether
        // joins.
        AutoAdjustRopeLength adjust = solver.AddComponent<AutoAdjustRopeLength>();
        adjust.target1 = start.transform;
        adjust.target2 = end.transform;
        return tether;
    }
}
