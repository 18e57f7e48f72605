using UnityEngine;

/// <summary>
/// Estimates the cost to the goal as the straight-line distance, truncated like the graph's
/// connection costs.
/// </summary>
public class AIHeuristic
{
    private SceneAINode _GoalNode;

    public AIHeuristic(SceneAINode goalNode)
    {
        _GoalNode = goalNode;
    }

    public int Estimate(SceneAINode fromNode)
    {
        return (int)(_GoalNode.transform.position - fromNode.transform.position).magnitude;
    }
}
