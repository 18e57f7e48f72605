using UnityEngine;

/// <summary>
/// Shows the four medal target times for a level, without milliseconds.
/// </summary>
public class LevelMedalTimes : MonoBehaviour
{
    /* Labels for each of the medal times */
    [SerializeField]
    private UILabel _Platinum;
    [SerializeField]
    private UILabel _Gold;
    [SerializeField]
    private UILabel _Silver;
    [SerializeField]
    private UILabel _Bronze;

    /* Parse the level info object to determine the medal times */
    public void SetupTimes(MedalTimes levelTimes)
    {
        // Each time is cast to float before formatting; all four labels must be assigned.
        _Platinum.text = StringFormatter.FormatGameTimeLessMillseconds((float)levelTimes.platinum);
        _Gold.text = StringFormatter.FormatGameTimeLessMillseconds((float)levelTimes.gold);
        _Silver.text = StringFormatter.FormatGameTimeLessMillseconds((float)levelTimes.silver);
        _Bronze.text = StringFormatter.FormatGameTimeLessMillseconds((float)levelTimes.bronze);
    }
}
