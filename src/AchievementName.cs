/// <summary>
/// Values number from 0 in declaration order, so reordering changes them.
/// </summary>
public enum AchievementName
{
    ComeAtMeBro,
    FriendlyRivalry,
    Ghostbuster,
    MasterOfTheirDomain,
    MineAllMine
}
