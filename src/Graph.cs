/*
 * Adjacency list for pathfinding: the outer list is indexed by node identifier, and each inner
 * list holds that node's outgoing connections.
 */
using UnityEngine;
using System.Collections.Generic;

public class Graph
{
    private List<List<Connection>> connections;

    public Graph(List<List<Connection>> inConnections)
    {
        connections = inConnections;
    }

    public List<List<Connection>> Connections
    {
        get
        {
            return connections;
        }
    }

    public List<Connection> GetConnectionsFromNode(int node)
    {
        return Connections[node];
    }
}
