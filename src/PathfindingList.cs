/*
 * A linear-scan record list that serves as A*'s open and closed sets; lookups match on node
 * identifier and take the first match.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathfindingList
{
    List<NodeRecord> _InternalList = new List<NodeRecord>();

    public void Add(NodeRecord item)
    {
        _InternalList.Add(item);
    }

    public void Remove(NodeRecord item)
    {
        _InternalList.Remove(item);
    }

    /// <summary>
    /// Returns the record with the lowest estimated total cost, the earliest on ties; an empty list
    /// gives a fresh record holding int.MaxValue.
    /// </summary>
    public NodeRecord SmallestRecord()
    {
        NodeRecord small = new NodeRecord();
        small.estimatedTotalCost = int.MaxValue;

        foreach( NodeRecord node in _InternalList )
        {
            if (node.estimatedTotalCost < small.estimatedTotalCost )
            {
                small = node;
            }
        }

        return small;
    }

    /// <summary>
    /// Presence is judged by whether the matched record has a connection, so a record stored
    /// without one, like the A* start record, reports false.
    /// </summary>
    public bool Contains(int node)
    {
        NodeRecord item = _InternalList.Find(nr => nr.node == node);
        return item.connection != null;
    }

    public NodeRecord Find(int node)
    {
        return _InternalList.Find(nr => nr.node == node);
    }

    public int Length()
    {
        return _InternalList.Count;
    }
}
