using System.Collections.Generic;

/// <summary>
/// Root of the challenge level data read by XmlLevelStorage.
/// </summary>
public class ChallengeLevelCollection
{
    public List<ChallengeTypeStoredData> ChallengeTypes = new List<ChallengeTypeStoredData>();
}
