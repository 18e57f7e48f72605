// The versus parts of the placeholder levels: what every versus level has for a match (spawn points facing the
// middle, AI nodes with their trigger spheres) and what each match type needs (King of the Hill capture zones with
// their tag spots, the Heart Throb gauntlet, the Heart Drop / Bomb Attack backdrop the drop player aims at).
using UnityEngine;

public static partial class Levels
{
    /// <summary>Called by the versus area's hook: every match type's parts.</summary>
    public static void AddVersusParts()
    {
        foreach (MatchType type in System.Enum.GetValues(typeof(MatchType)))
        {
            MatchParts[type] = VersusCommon;
        }
        MatchParts[MatchType.KingOfTheHill] = level => { VersusCommon(level); CaptureZone(level, new Vector3(-8, 5, 0)); CaptureZone(level, new Vector3(8, 5, 0)); };
        MatchParts[MatchType.HeartThrob] = level => { VersusCommon(level); Gauntlet(level); };
        MatchParts[MatchType.HeartDrop] = level => { VersusCommon(level); Backdrop(level); };
        MatchParts[MatchType.BombAttack] = MatchParts[MatchType.HeartDrop];
        // The reef (world 4) has the level pieces and hazards, whatever the mode.
        Builders["VS_Reef"] = name => Pieces(BuildVersusLevel(name));
    }

    /// <summary>
    /// The pieces a level may hold: spikes, a bumper, wind, gravity, anti-gravity and damping zones, lava, an
    /// electricity beam, the giant death laser, a spinner, a moving block, glass, a jelly bubble, a spawner, a turret.
    /// A narwhal meets one when the host plays the touch (collide/trigger with the piece's name).
    /// </summary>
    public static void Pieces(Level level)
    {
        GameObject pieces = MainScene.Child(level.gameObject, "Pieces");
        DamagePlayer spikes = Piece<DamagePlayer>(pieces, "Spikes", new Vector3(0, -15, 0));
        spikes.howMuchDamage = 1;
        spikes.KnockBack = true;

        Bumper bumper = Piece<Bumper>(pieces, "Bumper", new Vector3(-20, -10, 0));
        MainScene.Child(bumper.gameObject, "Pulse").AddComponent<ParticleSystem>();
        bumper.pulseParticle = Effect("BumperPulse");
        Piece<ForceArea>(pieces, "Wind", new Vector3(-20, 10, 0)).ForceAmount = 600f;
        // GravityZone scales its force by deltaTime once more: this pulls a section about as hard as gravity.
        Piece<GravityZone>(pieces, "Gravity", new Vector3(20, 10, 0)).gravityForce = new Vector3(0, -600, 0);
        Piece<AntiGravityZone>(pieces, "AntiGravity", new Vector3(20, -10, 0)).gameObject.AddComponent<MeshRenderer>();
        DampingArea damping = Piece<DampingArea>(pieces, "Damping", new Vector3(10, 15, 0));
        damping.BubbleParticlePrefab = Effect("DampingBubbles");
        // Taken times 1.5 per section inside and times the fixed step: 8 takes 60% of the speed a step with three sections in, 80% with all four.
        damping.DampenVelocity = 8f;
        damping.DampenAngular = 8f;
        LavaBehavior lava = Piece<LavaBehavior>(pieces, "Lava", new Vector3(-10, -18, 0));
        lava.ParticleForPlayer = Effect("LavaOnPlayer");
        lava.ParticleForLava = Effect("LavaSplash");
        lava.gameObject.AddComponent<DamagePlayer>().howMuchDamage = 1;

        ElectricityBeamHazard electricity = Piece<ElectricityBeamHazard>(pieces, "Electricity", new Vector3(25, 0, 0));
        electricity.TimeOn = 1f;
        electricity.WarmUpTime = 1f;
        electricity.Interval = 3f;
        electricity.DamageBeam = Piece<DamagePlayer>(electricity.gameObject, "Beam", new Vector3(25, 0, 0)).gameObject;
        electricity.DamageBeam.GetComponent<DamagePlayer>().howMuchDamage = 1;
        electricity.Particle1 = MainScene.Child(electricity.gameObject, "Spark1").AddComponent<ParticleSystem>();
        electricity.Particle2 = MainScene.Child(electricity.gameObject, "Spark2").AddComponent<ParticleSystem>();
        GiantDeathLaser deathLaser = Piece<GiantDeathLaser>(pieces, "DeathLaser", new Vector3(-25, 0, 0));
        deathLaser.myCenterPoint = MainScene.Child(deathLaser.gameObject, "Center").transform;
        MainScene.Child(deathLaser.gameObject, "Charge").AddComponent<ParticleSystem>();
        GameObject laserBeam = Piece<DamagePlayer>(deathLaser.gameObject, "LaserBeam", new Vector3(-25, 0, 0)).gameObject;
        MainScene.Set(deathLaser, "myLaser", laserBeam);
        MainScene.Set(deathLaser, "rechargeTime", 2f);
        MainScene.Set(deathLaser, "heatingUpTime", 1f);
        MainScene.Set(deathLaser, "firingTime", 1f);

        RotateBehavior spinner = Piece<RotateBehavior>(pieces, "Spinner", new Vector3(0, 15, 0));
        spinner.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        spinner.rotationSpeed = new Vector3(0, 0, 90);
        MovingPiece block = Piece<MovingPiece>(pieces, "MovingBlock", new Vector3(-10, 15, 0));
        TweenMove move = block.gameObject.AddComponent<TweenMove>();
        move.transformFrom = Point(pieces, "BlockFrom", new Vector3(-10, 15, 0));
        move.transformTo = Point(pieces, "BlockTo", new Vector3(-4, 15, 0));
        move.time = 2f;
        move.nextTween = move;
        block.startingTween = move;
        gridGlass glass = Piece<gridGlass>(pieces, "Glass", new Vector3(10, -15, 0));
        glass.hitsUntilShatter = 2;
        glass.MinVelocityForHit = 5f;
        JellyBubble jelly = Piece<JellyBubble>(pieces, "Jelly", new Vector3(-15, 0, 0));
        jelly.GetComponent<SphereCollider>().radius = 3f;
        Point(jelly.gameObject, "BubbleGraphic", jelly.transform.position);

        ObjectSpawner spawner = Piece<ObjectSpawner>(pieces, "Spawner", new Vector3(0, 18, 0));
        GameObject rock = EngineHost.CreatePrefab("Rock");
        rock.AddComponent<Rigidbody>();
        rock.AddComponent<SphereCollider>();
        spawner.ObjectToSpawn = rock;
        spawner.SpawnEverXSeconds = 2f;
        spawner.maxSpawnedObjects = 3;
        spawner.PlatformMaxSpawnedObjects = new System.Collections.Generic.List<SpawnedMaxObjectsPerPlatform>();
        BulletSpawner turret = Piece<BulletSpawner>(pieces, "Turret", new Vector3(30, 15, 0));
        GameObject bullet = EngineHost.CreatePrefab("Bullet");
        bullet.AddComponent<Rigidbody>().useGravity = false;
        bullet.AddComponent<SphereCollider>();
        bullet.AddComponent<DamagePlayer>().howMuchDamage = 1;
        turret.bulletReference = bullet.AddComponent<Bullet>();
        turret.bulletPoolSize = 3;
        turret.shotDelay = 2f;
    }

    /// <summary>A piece: a collider and T on a new object at position.</summary>
    private static T Piece<T>(GameObject parent, string name, Vector3 position) where T : Component
    {
        Transform piece = Point(parent, name, position);
        piece.gameObject.AddComponent<SphereCollider>().radius = 2f;
        return piece.gameObject.AddComponent<T>();
    }

    /// <summary>A blank particle effect the pieces instantiate.</summary>
    private static GameObject Effect(string name)
    {
        GameObject effect = EngineHost.CreatePrefab(name);
        effect.AddComponent<ParticleSystem>();
        return effect;
    }

    /// <summary>Spawn points facing the middle, and a trigger sphere on each AI node.</summary>
    private static void VersusCommon(Level level)
    {
        foreach (GameObject spawn in level.SpawnPositions)
        {
            PlayerSpawnPosition position = spawn.AddComponent<PlayerSpawnPosition>();
            MainScene.Set(position, "_Direction", spawn.transform.position.x < 0 ? SpawnDirection.Left : SpawnDirection.Right);
        }
        foreach (SceneAINode node in level.AINodeParent.GetComponentsInChildren<SceneAINode>(true))
        {
            node.gameObject.AddComponent<SphereCollider>().radius = 2f;
        }
    }

    /// <summary>A capture zone with its tag spot: a narwhal touching the spot takes the zone, which scores each tick.</summary>
    public static KingOfTheHillCaptureZone CaptureZone(Level level, Vector3 position)
    {
        KingOfTheHillCaptureZone zone = Point(level.gameObject, "CaptureZone", position).gameObject.AddComponent<KingOfTheHillCaptureZone>();
        zone.gameObject.AddComponent<SphereCollider>().radius = 3f;
        zone.gameObject.AddComponent<MeshRenderer>();
        zone.tickTime = 1f;
        zone.pointsAwardedPerTick = 1;
        GameObject spot = Point(zone.gameObject, "TagSpot", position).gameObject;
        spot.AddComponent<SphereCollider>();
        MainScene.Sprite(spot);
        spot.AddComponent<KingOfTheHillTagSpot>();
        return zone;
    }

    /// <summary>The gauntlet: the narwhal that takes it leads and scores each tick.</summary>
    public static HeartThrobGauntlet Gauntlet(Level level)
    {
        HeartThrobGauntlet gauntlet = Point(level.gameObject, "Gauntlet", new Vector3(0, 8, 0)).gameObject.AddComponent<HeartThrobGauntlet>();
        gauntlet.gameObject.AddComponent<SphereCollider>();
        gauntlet.tickTime = 1f;
        gauntlet.pointsAwardedPerTick = 1;
        gauntlet.gauntletSparkles = MainScene.Child(gauntlet.gameObject, "Sparkles");
        return gauntlet;
    }

    /// <summary>The backdrop behind the level that the drop player's touches hit, in front of the static camera.</summary>
    public static void Backdrop(Level level)
    {
        level.StaticCamera.transform.position = new Vector3(0, 0, -30);
        // It sees the whole level: 71 by 40 units.
        level.StaticCamera.orthographicSize = 20f;
        GameObject backdrop = Point(level.gameObject, "Backdrop", new Vector3(0, 0, 1000)).gameObject;
        backdrop.transform.tag = "HeartDropBackground";
        backdrop.AddComponent<SphereCollider>().radius = 1000f;
    }
}
