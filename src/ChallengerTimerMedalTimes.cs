using UnityEngine;

/// <summary>
/// The level's medal times shown beside the challenge clock.
/// </summary>
public class ChallengerTimerMedalTimes : MonoBehaviour
{
    [SerializeField]
    private LevelMedalTimes _MedalTimes;

    public void SetLevelMedalTimes(MedalTimes medalTimes)
    {
        _MedalTimes.SetupTimes(medalTimes);
    }
}
