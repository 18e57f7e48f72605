using System;
using UnityEngine;

/// <summary>
/// Target run: finished once every target of the level is broken, i.e. deactivated or
/// destroyed.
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

        if (_IsFinished || level == null || level.Targets == null)
        {
            return;
        }

        foreach (GameObject target in level.Targets)
        {
            if (target != null && target.activeSelf)
            {
                return;
            }
        }

        _IsFinished = true;
        _OnFinished();
    }
}
