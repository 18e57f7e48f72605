/*
 * Builds a graph from the SceneAINode children of SceneNodesCollection and answers two queries for
 * AI players: the nearest node in clear sight of a position, and the next node to head for on an
 * A* path toward a target. Start gathers the nodes, numbers them by child order and turns each
 * neighbor link into a connection weighted by truncated distance. Node identifiers therefore index
 * both _SceneNodes and the graph's lists. Both queries treat a ray hit on layer 15 as blocked
 * sight, and the nearest-node query never returns a node tagged Player.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Start also runs in the editor, so the graph is built in edit mode too.
/// </summary>
[ExecuteInEditMode]
public class PathFinder : MonoBehaviour
{
    public GameObject SceneNodesCollection;
    List<SceneAINode> _SceneNodes;

    int testStart;
    int testEnd;

    Graph AIGraph;

    void Start ()
    {
        StoreNodes();
    }

    public List<SceneAINode> GetSceneNodes()
    {
        return _SceneNodes;
    }

    void StoreSceneAINodes()
    {
        _SceneNodes = new List<SceneAINode>();
        // Child order here fixes each node's identifier in AssignNodeIDs.
        foreach (Transform child in SceneNodesCollection.transform )
        {
            _SceneNodes.Add(child.GetComponent<SceneAINode>());
        }
    }

    void AssignNodeIDs()
    {
        // Identifiers equal list positions, so _SceneNodes[id] recovers a node, which
        // PathfindAStar and GetNextNodeOnPath rely on.
        int i = 0;
        foreach (SceneAINode aiNode in _SceneNodes)
        {
            SceneAINode node = aiNode.GetComponent<SceneAINode>();
            node.identifier = i;
            i++;
        }
    }

    /// <summary>
    /// Appends a node at the next index, with a zero-cost self-connection as its only edge, so its
    /// graph list exists and stays aligned with _SceneNodes. AIGraph must already exist, so
    /// StoreNodes has to have run.
    /// </summary>
    public SceneAINode AddSceneAINode(GameObject objectToAdd)
    {
        if ( _SceneNodes == null )
        {
            _SceneNodes = new List<SceneAINode>();
        }

        // Example: with 5 nodes stored, the new node gets identifier 5 and the connection 5 to 5.
        Connection conn = new Connection(0, _SceneNodes.Count, _SceneNodes.Count);
        List<Connection> conns = new List<Connection>();
        conns.Add(conn);
        AIGraph.Connections.Add(conns);

        SceneAINode node = objectToAdd.AddComponent<SceneAINode>();
        node.identifier = _SceneNodes.Count;
        _SceneNodes.Add(node);

        return node;
    }

    void StoreNodes()
    {
        StoreSceneAINodes();

        AssignNodeIDs();

        List<List<Connection>> tempConnections = new List<List<Connection>>();

        foreach (SceneAINode node in _SceneNodes)
        {
            List<Connection> tempList = new List<Connection>();

            if (node != null)
            {
                foreach(SceneAINode neighbor in node.NeighboringNodes )
                {
                    if ( neighbor == null )
                    {
                        continue;
                    }

                    // The cost is the length truncated to an int: 7.9 units gives 7, and neighbors
                    // closer than one unit cost 0.
                    int dist = (int)Mathf.Abs((neighbor.transform.position - node.transform.position).magnitude);
                    // Links are one-way: an edge is added only to the neighbors this node lists,
                    // so a two-way link needs both nodes to list each other, as
                    // SceneAINode.AddPair arranges.
                    Connection tempConn = new Connection(dist, node.identifier, neighbor.identifier);
                    tempList.Add(tempConn);
                }

                tempConnections.Add(tempList);
            }
        }

        AIGraph = new Graph(tempConnections);
    }

    void Update()
    {
    }

    /// <summary>
    /// Runs A* from currentNode to the graph node nearest the target; for a target tagged Player it
    /// uses that player's position. It returns the first hop of the path. If there is a clear line
    /// to targetNode and it is nearer than that hop, it returns targetNode itself. With no path or
    /// an empty path it returns currentNode unchanged.
    /// </summary>
    public SceneAINode GetNextNodeOnPath(Vector3 currentPosition,
                                         SceneAINode currentNode,
                                         SceneAINode targetNode)
    {
        AIHeuristic heuristic = new AIHeuristic(targetNode);
        
        Vector3 posToCompare = targetNode.transform.position;

        if ( targetNode.gameObject.IsPlayerByTag() == true )
        {
            posToCompare = targetNode.transform.root.GetComponent<Player>().GetPlayerPosition();
        }

        SceneAINode closestTargetNode = GetClosestNodeToPosition(posToCompare);

        // If no node is visible from the target position, the search starts and ends at
        // currentNode, which yields an empty path and so returns currentNode.
        if (closestTargetNode == null)
        {
            closestTargetNode = currentNode;
        }

        //use Pathfinding A* to get the closest node in the graph to get to the TARGET node
        if ( DebugWorldHelper.Instance.DebugAINodes == true )
        {
            Debug.Log("**AI** Current node: " + currentNode.gameObject.name + ", closest target graph node: " + closestTargetNode);
        }

        List<Connection> connections = PathfindAStar(AIGraph, currentNode, closestTargetNode, heuristic);

        // The path string is built only for the debug log.
        string path = "**Path: ";

        if (connections != null)
        {
            foreach (Connection conn in connections)
            {
                path = path + conn.ToNode.ToString() + " - ";
            }
        }

        if (DebugWorldHelper.Instance.DebugAINodes == true)
        {
            Debug.Log("**AI**" + path);
        }

        //set the next node equal to the current node
        SceneAINode nextNode = currentNode;
        
        //sometimes we already have a target node and will experience a null reference
        //since we have nothing in the updated path, we don't change anything.
        if (connections != null && connections.Count > 0)
        {
            //convert from connecitons to Scene Nodes
            SceneAINode path1Node = _SceneNodes[connections[0].ToNode];
            
            float distNode1 = Mathf.Abs((path1Node.transform.position - currentPosition).magnitude);
            
            RaycastHit hitInfo = new RaycastHit();
            int layerMask = (1 << 15);

            Vector3 dir = (targetNode.transform.position - currentPosition).normalized;
            float distTarget = Mathf.Abs((targetNode.transform.position - currentPosition).magnitude);

            bool hit = Physics.Raycast(currentPosition, dir, out hitInfo, distTarget, layerMask );

            // Example: first hop 6 units away, target 4 units away with no hit on layer 15: the
            // target is returned directly, skipping the graph.
            if (!hit && distTarget < distNode1)
            {
                nextNode = targetNode;
            }
            else
            {
                nextNode = path1Node;
            }
        }

        return nextNode;
    }

    /// <summary>
    /// Returns the nearest non-player node that a ray from position reaches without hitting layer
    /// 15, or null when no node qualifies or the list is empty.
    /// </summary>
    public SceneAINode GetClosestNodeToPosition( Vector3 position )
    {
        float minDist = float.MaxValue;
        SceneAINode closestNode = null;

        foreach (SceneAINode node in _SceneNodes)
        {
            if (node == null || node.gameObject.IsPlayerByTag())
            {
                continue;
            }

            //are we close enough to hit this node with a sweep?
            
            //we need a layer mask for physics traces
            RaycastHit hitInfo = new RaycastHit();
            int layerMask = (1 << 15);

            Vector3 dir = (node.transform.position - position).normalized;
            float distTarget = Mathf.Abs((node.transform.position - position).magnitude);

            // The ray stops at the node's distance, so obstacles beyond the node don't count.
            bool hit = Physics.Raycast(position, dir, out hitInfo, distTarget, layerMask);
            if (!hit)
            {
                //also recalculate the target node for enemy AIs to be the closest at this time
                if (distTarget < minDist)
                {
                    minDist = distTarget;
                    closestNode = node;
                }
            }
        }

        return closestNode;
    }

    /// <summary>
    /// Each record holds a node id, the connection used to reach it, the cost so far, and that cost
    /// plus the heuristic. The open record with the smallest estimate is expanded until the end
    /// node is chosen. A neighbor already in a list is replaced only by a cheaper route, which
    /// reuses its old heuristic part. The path is then rebuilt by following each record's
    /// connection back through the closed list.
    /// </summary>
    List<Connection> PathfindAStar(Graph graph,
                                   SceneAINode start,
                                   SceneAINode end,
                                   AIHeuristic heuristic)
    {
        //initialize move record for beginning
        NodeRecord startRecord = new NodeRecord();
        
        startRecord.node = start.identifier;
        startRecord.connection = null;
        startRecord.costSoFar = 0;
        startRecord.estimatedTotalCost = heuristic.Estimate(start);

        //prepare lists
        PathfindingList open = new PathfindingList();
        open.Add(startRecord);
        PathfindingList closed = new PathfindingList();

        NodeRecord current = new NodeRecord();
       
        // If open empties before end is chosen, current holds the last expanded record and the
        // check after the loop returns null.
        while (open.Length() > 0)
        {            
            //find smallest estimated total cost
            current = open.SmallestRecord();

            //if current is end, break out
            if ( current.node == end.identifier )
            {
                // The end record stays in open; the trace below starts from current, so it doesn't
                // need it in closed.
                break;
            }

            //Get connections out of this current Node
            List<Connection> connections = graph.GetConnectionsFromNode(current.node);

            //for each of these, check them
            foreach( Connection conn in connections )
            {
                int endNode = conn.ToNode;

                //total cost from start to end through this current connection
                int endNodeCost = current.costSoFar + conn.Cost;

                int endNodeHeuristic = 0;

                NodeRecord endNodeRecord;

                if (  closed.Contains(endNode) == true )
                {
                    //we've visited this node, so skip it
                    endNodeRecord = closed.Find(endNode);
                    
                    // Already reached at equal or lower cost, so this route adds nothing.
                    if ( endNodeRecord.costSoFar <= endNodeCost)
                    {
                        continue;
                    }

                    closed.Remove(endNodeRecord);
                    
                    //calculate the heurisitc for this node
                    endNodeHeuristic = endNodeRecord.estimatedTotalCost - endNodeRecord.costSoFar;
                }
                else if ( open.Contains(endNode) == true )
                {
                    endNodeRecord = open.Find(endNode);

                    if ( endNodeRecord.costSoFar <= endNodeCost )
                    {
                        continue;
                    }

                    open.Remove(endNodeRecord);
                    endNodeHeuristic = endNodeRecord.estimatedTotalCost - endNodeRecord.costSoFar;
                } 
                else
                {
                    endNodeRecord = new NodeRecord();
                    endNodeRecord.node = endNode;

                    endNodeHeuristic = heuristic.Estimate(_SceneNodes[endNode]);
                }

                //update new endNode record
                endNodeRecord.costSoFar = endNodeCost;
                endNodeRecord.connection = conn;
                endNodeRecord.estimatedTotalCost = endNodeCost + endNodeHeuristic;
                
                //add new endnode to the list
                if (! open.Contains(endNode))
                {
                    open.Add(endNodeRecord);
                }
            }

            // current moves to closed only after all its outgoing connections are examined.
            open.Remove(current);
            closed.Add(current);
        }

        if ( current.node != end.identifier )
        {
            return null;
        }
        else
        {
        //we've got a path, trace it backward
           
            List<Connection> path = new List<Connection>();

            // Walks back from the end via each connection's FromNode, finding each predecessor in
            // closed, then reverses the list so it begins at start. Example: route 0, 3, 7 gives
            // connections 0 to 3, then 3 to 7. When start equals end the list stays empty.
            while ( current.node != start.identifier )
            {
                path.Add(current.connection);
                current = closed.Find(current.connection.FromNode);
            }

            path.Reverse();
            return path;
        }
    }
}
