/// <summary>
/// Challenge category: obstacle runs end at the goal, target runs when targets break.
/// </summary>
public enum ChallengeModeCategory
{
    Obstacle,
    Target
}
