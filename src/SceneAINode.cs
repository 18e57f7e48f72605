using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Waypoint in the level. Its trigger sphere tells an entering bot to pick its next node.
/// </summary>
[ExecuteInEditMode]
public class SceneAINode : MonoBehaviour
{
    SphereCollider sphereCollider;
    public List<SceneAINode> NeighboringNodes;
    [HideInInspector]
    public int identifier;  //lazy graph edges identifiers
    public bool drawGizmos = true;

    public void SetRadius(float radius)
    {
        if ( sphereCollider == null )
        {
            sphereCollider = GetComponent<SphereCollider>();
        }

        if ( sphereCollider != null )
        {
            sphereCollider.radius = radius;
        }
    }

    void Awake()
    {
        sphereCollider = GetComponent<SphereCollider>();

        if ( sphereCollider == null )
        {
            Debug.LogWarning("Can't find sphere collider on scene AI node " + gameObject.name);
        }
    }

    void OnTriggerEnter(Collider collider )
    {
        //not an ai player, we don't have to concern ourselves with this call
        if ( !collider.gameObject.IsAIPlayer() )
        {
            return;
        }

        AIPlayer player = PlayerManager.GetAIPlayerFromCollider(collider);
        player.RecalculateNode(this);        
    }

    void OnDrawGizmos()
    {
        //we can turn off gizmos for the nodes manually
        if ( drawGizmos == false )
        {
            return;
        }
        
        int i = 0;

        //arrowed lines to connected neighbors
        if ( NeighboringNodes != null )
        {
            foreach (SceneAINode node in NeighboringNodes)
            {
                if (node != null)
                {
                    //yellow lines for unidirectional, blue for omnidirectional
                    Gizmos.color = Color.yellow;

                    //if omni, draw it in blue
                    if (node.NeighboringNodes.Contains(this))
                    {
                        Gizmos.color = Color.blue;
                    }

                    Gizmos.DrawLine(transform.position, node.transform.position);
                    i++;
                }
            }
        }
		
        //draw an outline around the node
        if ( sphereCollider != null )
        {
            Gizmos.DrawWireSphere(transform.position, sphereCollider.radius);
        }

        //draw node spot
        Gizmos.DrawSphere(this.transform.position, 0.5f);
    }

    /// <summary>
    /// Links two nodes both ways, creating lists as needed and skipping duplicates.
    /// </summary>
    public static void AddPair(SceneAINode node1, SceneAINode node2)
    {
        if (node1.NeighboringNodes == null)
        {
            node1.NeighboringNodes = new List<SceneAINode>();
        }

        if (node2.NeighboringNodes == null)
        {
            node2.NeighboringNodes = new List<SceneAINode>();
        }

        if (node1.NeighboringNodes.Contains(node2) == false)
        {
            node1.NeighboringNodes.Add(node2);
        }

        if (node2.NeighboringNodes.Contains(node1) == false)
        {
            node2.NeighboringNodes.Add(node1);
        }
    }
}
