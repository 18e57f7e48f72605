/// <summary>
/// A* bookkeeping for one node. A struct, so the records PathFinder edits are copies and the
/// lists hold their own values; a record with a null connection reads as absent.
/// </summary>
public struct NodeRecord
{
    public int node;
    public Connection connection;
    public int costSoFar;
    public int estimatedTotalCost;
}
