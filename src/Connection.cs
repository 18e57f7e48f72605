/*
 * One directed, weighted edge of the pathfinding graph: FromNode and ToNode are node identifiers
 * used as list indices, and A* adds Cost to a path's running total.
 */
using UnityEngine;

public class Connection
{
    int _Cost;
    int _FromNode;
    int _ToNode;

    public Connection(int cost, int fromNode, int toNode)
    {
        Cost = cost;
        FromNode = fromNode;
        ToNode = toNode;
    }

    public int Cost
    {
        get
        {
            return _Cost;
        }
        set
        {
            _Cost = value;
        }
    }
    public int FromNode
    {
        get
        {
            return _FromNode;
        }
        set
        {
            _FromNode = value;
        }
    }
    public int ToNode
    {
        get
        {
            return _ToNode;
        }
        set
        {
            _ToNode = value;
        }
    }
}
