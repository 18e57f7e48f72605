/// <summary>
/// Values number from 0 in declaration order, so reordering changes them.
/// </summary>
public enum AIBehaviorType
{
    wander,
    attack,
    guard,
    decoy
}
