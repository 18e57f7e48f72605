/*
 * One group of challenge levels within a challenge type's stored groups.
 */
using System.Collections.Generic;

public class ChallengeGroupStoredData
{
    /// <summary>
    /// Starts as an empty list rather than null.
    /// </summary>
    public List<ChallengeLevelStoredData> levels = new List<ChallengeLevelStoredData>();
}
