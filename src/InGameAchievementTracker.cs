/// <summary>
/// Counts events towards an achievement and unlocks it when the count reaches the target.
/// </summary>
public class InGameAchievementTracker
{
    private AchievementName _Achievement;
    private int _TargetValue;
    private int _CurrentValue;

    public InGameAchievementTracker(AchievementName achievement, int targetValue)
    {
        _Achievement = achievement;
        _TargetValue = targetValue;
    }

    public void IncrementValue()
    {
        _CurrentValue++;

        // Unlocked once, on the count that reaches the target.
        if (_CurrentValue == _TargetValue)
        {
            AchievementsController.SetAchievement(_Achievement);
        }
    }
}
