using System;
using UnityEngine;

/// <summary>
/// Target run: finished once every target of the level is broken, i.e. deactivated.
/// </summary>
public class ChallengeMatchTypeTargets : IChallengeMatchType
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

        foreach (GameObject target in level.Targets)
        {
            if (target.activeSelf)
            {
                return;
            }
        }

        _IsFinished = true;
        _OnFinished();
    }
}
