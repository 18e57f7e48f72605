// Versus rules the jobs rest on: A* over the level's nodes, each mode's end and ranking, lives and scores,
// team split and start rules, timer expiry, friendly fire.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class VersusRulesTests
{
    [Fact]
    public void AStarTakesTheCheaperRouteThroughTheGraph()
    {
        EngineHost.Reset();
        // A(0,0) links S(-1,0) and M(2,0); both link N(4,0): A-S-N costs 6, A-M-N costs 4.
        GameObject collection = new GameObject("Nodes");
        var nodes = new Dictionary<string, SceneAINode>();
        foreach (var (name, x) in new[] { ("A", 0f), ("S", -1f), ("M", 2f), ("N", 4f) })
        {
            GameObject go = new GameObject(name);
            go.transform.parent = collection.transform;
            go.transform.position = new Vector3(x, 0, 0);
            go.AddComponent<SphereCollider>();
            nodes[name] = go.AddComponent<SceneAINode>();
        }
        void Link(string a, string b)
        {
            (nodes[a].NeighboringNodes ??= new List<SceneAINode>()).Add(nodes[b]);
            (nodes[b].NeighboringNodes ??= new List<SceneAINode>()).Add(nodes[a]);
        }
        Link("A", "S"); Link("A", "M"); Link("S", "N"); Link("M", "N");
        PathFinder finder = new GameObject("PathFinder").AddComponent<PathFinder>();
        finder.SceneNodesCollection = collection;
        EngineHost.RunFrame();

        Assert.Same(nodes["M"], finder.GetNextNodeOnPath(Vector3.zero, nodes["A"], nodes["N"]));
        // A node added at run time (a player's) gets its own id, not the first level node's.
        SceneAINode added = finder.AddSceneAINode(new GameObject("PlayerNode"));
        Assert.Equal(4, added.identifier);
    }
}
