using System.Collections.Generic;

/// <summary>
/// id is the ChallengeModeType number of the levels it holds.
/// </summary>
public class ChallengeTypeStoredData
{
    public int id;
    public List<ChallengeGroupStoredData> groups = new List<ChallengeGroupStoredData>();
}
