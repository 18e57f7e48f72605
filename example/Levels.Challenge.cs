// The challenge parts of the placeholder challenge levels (Levels.cs builds the level, its start point and its goal or
// targets): the start point faces the goal, a hazard gives penalty seconds and a deadly one kills, and the targets
// are glass blocks that shatter at the first hit at speed.
using UnityEngine;

public static partial class Levels
{
    public static void AddChallengeParts()
    {
        ChallengeParts[ChallengeModeType.Obstacle] = ChallengeCommon;
        ChallengeParts[ChallengeModeType.Target] = level =>
        {
            ChallengeCommon(level);
            foreach (GameObject target in level.Targets)
            {
                target.AddComponent<gridGlass>().hitsUntilShatter = 1;
            }
        };
    }

    /// <summary>What both challenge types have: the start point facing the goal, a hazard and a deadly hazard.</summary>
    private static void ChallengeCommon(ChallengeLevel level)
    {
        MainScene.Set(level.StartPoint.gameObject.AddComponent<PlayerSpawnPosition>(), "_Direction", SpawnDirection.Left);
        Hazard(level, "Spikes", new Vector3(0, -8, 0), 0, 3);
        Hazard(level, "Lava", new Vector3(0, -15, 0), 100, 0);
    }

    private static void Hazard(ChallengeLevel level, string name, Vector3 position, int damage, int penalty)
    {
        DamagePlayer hazard = MainScene.Add<DamagePlayer>(level.gameObject, name);
        hazard.transform.position = position;
        hazard.gameObject.AddComponent<SphereCollider>();
        hazard.howMuchDamage = damage;
        hazard.TimePenalty = penalty;
    }
}
