/// <summary>
/// One challenge level as stored in the level data. id is saved as one byte, so it stays under
/// 256; worldCategory is 1-based.
/// </summary>
public class ChallengeLevelStoredData
{
    public int id;
    public string systemName;
    public string title;
    public int version;
    public int worldCategory = 1;
    public ChallengeLevelDifficulty difficulty;
    public VersionType allowedGameVersions = VersionType.Full;
    public MedalTimes medalTimes = new MedalTimes();
}
