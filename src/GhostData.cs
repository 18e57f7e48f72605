/// <summary>
/// One saved ghost replay of a level; ghostData is the raw frame bytes GhostPlayerManager writes.
/// </summary>
public class GhostData
{
    public int levelID;
    public byte[] ghostData;
    public GhostType ghostType;
    public ulong userID;

    public GhostData(int levelID, byte[] ghostData, GhostType ghostType)
    {
        this.levelID = levelID;
        this.ghostData = ghostData;
        this.ghostType = ghostType;
    }
}
