using UnityEngine;

/// <summary>
/// A challenge map: the player starts at StartPoint; obstacle runs end when the player reaches
/// the goal, target runs when every target is broken (deactivated or destroyed).
/// </summary>
public class ChallengeLevel : Level
{
    public Transform StartPoint;

    [SerializeField]
    private Transform _Goal;
    [SerializeField]
    private float _GoalRadius = 1.5f;
    [SerializeField]
    private GameObject[] _Targets;

    public Transform Goal
    {
        get { return _Goal; }
    }

    public float GoalRadius
    {
        get { return _GoalRadius; }
    }

    public GameObject[] Targets
    {
        get { return _Targets; }
    }
}
