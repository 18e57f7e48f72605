using System;
using UnityEngine;

/// <summary>
/// Obstacle run: finished once a player comes within the goal radius of the level's goal,
/// measured in the play plane.
/// </summary>
public class ChallengeMatchTypeObstacles : IChallengeMatchType
{
    private Action _OnFinished;
    private bool _IsFinished;

    public void Initialize(Action onFinished)
    {
        _OnFinished = onFinished;
        _IsFinished = false;
    }

    public void CheckGameConditions()
    {
        ChallengeLevel level = ChallengeLevelManager.CurrentLevel;

        if (_IsFinished)
        {
            return;
        }

        foreach (Player player in PlayerManager.ActivePlayers)
        {
            Vector3 offset = player.GetPlayerPosition() - level.Goal.position;
            offset.z = 0f;

            if (offset.magnitude <= level.GoalRadius)
            {
                _IsFinished = true;
                _OnFinished();
                return;
            }
        }
    }
}
