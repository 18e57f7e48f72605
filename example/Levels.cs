// Level loads: the scene files the game loads by name (Application.LoadLevel*Async) are built in code here, as
// placeholders with what the code reaches. A versus level is a Level with spawn points, AI nodes and bounds, plus
// the parts its match type needs (MatchParts); a challenge level (a name the challenge table knows) is a
// ChallengeLevel with its start point and a goal or targets (ChallengeParts). Each Level reports to LevelLoader
// from its own Awake, as the game's levels do. An area may register a whole builder for a name (Builders).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Levels
{
    /// <summary>Builders by scene name; other names get the placeholders below.</summary>
    public static readonly Dictionary<string, Action<string>> Builders = new Dictionary<string, Action<string>>();

    /// <summary>What each versus match type adds to the placeholder level (zones, spawners…), by the match being played.</summary>
    public static readonly Dictionary<MatchType, Action<Level>> MatchParts = new Dictionary<MatchType, Action<Level>>();

    /// <summary>What each challenge type adds to the placeholder challenge level beyond its goal or targets.</summary>
    public static readonly Dictionary<ChallengeModeType, Action<ChallengeLevel>> ChallengeParts = new Dictionary<ChallengeModeType, Action<ChallengeLevel>>();

    /// <summary>How many spawn points a versus level has (one per player, and one more).</summary>
    public static int SpawnCount = 5;

    /// <summary>Called by GameHost.Start: level loads go to Build.</summary>
    public static void Register()
    {
        EngineHost.SceneBuilder = Build;
    }

    public static void Build(string sceneName)
    {
        Action<string> builder;
        if (Builders.TryGetValue(sceneName, out builder))
        {
            builder(sceneName);
        }
        else if (IsChallengeLevel(sceneName))
        {
            BuildChallengeLevel(sceneName);
        }
        else
        {
            BuildVersusLevel(sceneName);
        }
    }

    private static bool IsChallengeLevel(string sceneName)
    {
        try
        {
            return ChallengeLevelManager.GetAllLevelSystemNames().Contains(sceneName);
        }
        catch (NullReferenceException)
        {
            return false;
        }
    }

    /// <summary>A versus level: spawn points in a row, AI nodes in a ring, bounds and cameras, and its match type's parts.</summary>
    public static Level BuildVersusLevel(string sceneName)
    {
        LevelMetaInformation info = SingletonBase<LevelManager>.Instance.LevelInformation == null ? null :
            SingletonBase<LevelManager>.Instance.LevelInformation.FirstOrDefault(level => level.SceneName == sceneName);
        Level level = Common<Level>(sceneName, info == null ? 1 : info.WorldCategory);
        level.matchType = info == null ? MatchOptions.CurrentMatchType : info.MatchType;

        Action<Level> parts;
        if (MatchParts.TryGetValue(MatchOptions.CurrentMatchType, out parts))
        {
            parts(level);
        }
        return level;
    }

    /// <summary>
    /// A challenge level: the start point at the left; for obstacles a goal at the right, for targets three
    /// targets (with colliders) between.
    /// </summary>
    public static ChallengeLevel BuildChallengeLevel(string sceneName)
    {
        ChallengeLevelStoredData data = ChallengeLevelManager.GetLevelFromSysName(sceneName);
        ChallengeLevel level = Common<ChallengeLevel>(sceneName, data.worldCategory);
        level.StartPoint = Point(level.gameObject, "StartPoint", new Vector3(-20, 0, 0));
        // The level loading is the current one; GetChallengeTypeLevels would reset the game's level lists.
        ChallengeModeType type = ChallengeLevelManager.CurrentChallengeType;
        if (type == ChallengeModeType.Obstacle)
        {
            MainScene.Set(level, "_Goal", Point(level.gameObject, "Goal", new Vector3(20, 0, 0)));
        }
        else
        {
            GameObject[] targets = new GameObject[3];
            for (int i = 0; i < targets.Length; i++)
            {
                targets[i] = Point(level.gameObject, "Target" + (i + 1), new Vector3(-10 + 10 * i, 5, 0)).gameObject;
                targets[i].AddComponent<SphereCollider>();
            }
            MainScene.Set(level, "_Targets", targets);
        }

        Action<ChallengeLevel> parts;
        if (ChallengeParts.TryGetValue(type, out parts))
        {
            parts(level);
        }
        return level;
    }

    /// <summary>What every level has: title, world, spawn points, bounds, cameras, AI nodes (on their layer), timer container.</summary>
    private static T Common<T>(string sceneName, int worldCategory) where T : Level
    {
        GameObject go = new GameObject(sceneName);
        T level = go.AddComponent<T>();
        MainScene.Set(level, "title", sceneName);
        MainScene.Set(level, "worldCategory", worldCategory);

        GameObject[] spawns = new GameObject[SpawnCount];
        for (int i = 0; i < spawns.Length; i++)
        {
            spawns[i] = Point(go, "Spawn" + (i + 1), new Vector3(-16 + 8 * i, 0, 0)).gameObject;
        }
        MainScene.Set(level, "spawnPositions", spawns);
        MainScene.Set(level, "ufoSpawn", Point(go, "UFOSpawn", new Vector3(0, 15, 0)));
        MainScene.Set(level, "staticCamera", MainScene.Add<Camera>(go, "StaticCamera"));
        MainScene.Set(level, "_TimerContainer", MainScene.Add<LevelTimerContainer>(go, "TimerContainer"));
        level.playableArea = Bounds(go, "PlayableArea", 30, 20);
        level.cameraBoundary = Bounds(go, "CameraBoundary", 35, 25);
        level.PointsOfInterest = new List<GameObject>();

        // AI nodes: a ring of eight, each linked to its neighbours.
        PathFinder pathFinder = MainScene.Add<PathFinder>(go, "AINodes");
        GameObject nodes = MainScene.Child(pathFinder.gameObject, "Nodes");
        pathFinder.SceneNodesCollection = nodes;
        SceneAINode[] ring = new SceneAINode[8];
        for (int i = 0; i < ring.Length; i++)
        {
            float angle = i * (float)Math.PI * 2f / ring.Length;
            GameObject node = Point(nodes, "Node" + i, new Vector3((float)Math.Cos(angle) * 15f, (float)Math.Sin(angle) * 10f, 0)).gameObject;
            node.AddComponent<SphereCollider>();
            node.layer = LayerMask.NameToLayer("AINodeLayer");
            ring[i] = node.AddComponent<SceneAINode>();
            ring[i].NeighboringNodes = new List<SceneAINode>();
        }
        for (int i = 0; i < ring.Length; i++)
        {
            ring[i].NeighboringNodes.Add(ring[(i + 1) % ring.Length]);
            ring[i].NeighboringNodes.Add(ring[(i + ring.Length - 1) % ring.Length]);
        }
        level.AINodeParent = pathFinder.gameObject;
        return level;
    }

    public static Transform Point(GameObject parent, string name, Vector3 position)
    {
        Transform point = MainScene.Child(parent, name).transform;
        point.position = position;
        return point;
    }

    private static RectangularBounds Bounds(GameObject parent, string name, float halfWidth, float halfHeight)
    {
        GameObject go = MainScene.Child(parent, name);
        return new RectangularBounds
        {
            PositionTop = Point(go, "Top", new Vector3(0, halfHeight, 0)),
            PositionBottom = Point(go, "Bottom", new Vector3(0, -halfHeight, 0)),
            PositionLeft = Point(go, "Left", new Vector3(-halfWidth, 0, 0)),
            PositionRight = Point(go, "Right", new Vector3(halfWidth, 0, 0))
        };
    }
}
