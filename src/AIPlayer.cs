/*
 * Drives one AI-controlled Player. It owns three reusable behavior objects, ticks whichever is
 * current in each unpaused FixedUpdate, and forwards turn and propel commands to the Player
 * component. When a behavior calls CompletedTask, the match type is asked for the next action;
 * ChooseRandomState serves that with weighted random tables built in Start for each difficulty.
 * The class also tracks a target node on the pathfinding graph. With no target it takes the
 * nearest node it can see, and a node trigger reporting an entry makes it ask PathFinder for the
 * next hop.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class AIPlayer : MonoBehaviour, IPausable
{
    [SerializeField]
    public AIDifficultyLevel DifficultyLevel;
    
    /// <summary>
    /// Each weight array is indexed by difficulty, 0 easy, 1 normal, 2 hard, so each needs at least
    /// three entries for Start.
    /// </summary>
    [SerializeField]
    public int[] BehaviorWeightsWander;
    
    [SerializeField]
    public int[] BehaviorWeightsAttack;
    
    [SerializeField]
    public int[] BehaviorWeightsGuard;
	
    /// <summary>
    /// The attack behavior compares this with a squared distance, so it is in squared units.
    /// </summary>
    [SerializeField]
    public float AttackDistance;

    AIBehaviorBase _CurrentBehavior;
    AIBehaviorWander _WanderBehavior;
    AIBehaviorAttack _AttackBehavior;
    AIBehaviorGuard _GuardBehavior;

    Player myPlayer;
    public SceneAINode TargetNode
    {
        get
        {
            return targetNode;
        }
        private set
        {
            targetNode = value;

            // Set on every assignment through TargetNode; a node tagged Player counts as a
            // player's own node.
            IsTargetNodeAPlayer = targetNode != null && targetNode.CompareTag("Player");
        }
    }

    public bool IsTargetNodeAPlayer
    {
        get;
        private set;
    }

    public GameObject TargetObject
    {
        get
        {
            return targetObject;
        }
        set
        {
            targetObject = value;
        }
    }
    GameObject targetObject;

    /// <summary>
    /// Keys are the inspector weights and values are behavior indices: 0 wander, 1 attack, 2 guard.
    /// SortedList.Add throws on a duplicate key, so two behaviors can't share one weight at the
    /// same difficulty.
    /// </summary>
    SortedList<int, int> weightsEasy;
    SortedList<int, int> weightsNormal;
    SortedList<int, int> weightsHard;

    static int countWander = 0;
    static int countGuard = 0;
    static int countAttack = 0;

    public Player MyPlayer
    {
        get
        {
            return myPlayer;
        }
        set
        {
            myPlayer = value;
        }
    }
	
	PathFinder pathfinder;
    
    SceneAINode targetNode;
    SceneAINode finalDestination;
    SceneAINode myAINode;
    SceneAINode closestConnectedAINode;

    void Start ()
    {
        if ( LevelManager.Instance.CurrentLevel.AINodeParent != null )
        {
            pathfinder = LevelManager.Instance.CurrentLevel.AINodeParent.GetComponent<PathFinder>();
        }

        // Built once and reused; switching back to one only calls Enter again to reset its timers
        // and target.
        _WanderBehavior = new AIBehaviorWander(this);
        _AttackBehavior = new AIBehaviorAttack(this);
        _GuardBehavior = new AIBehaviorGuard(this);

        myPlayer = GetComponent<Player>();

        weightsEasy = new SortedList<int, int>(3);
        weightsEasy.Add(BehaviorWeightsWander[0], 0);
        weightsEasy.Add(BehaviorWeightsAttack[0], 1);
        weightsEasy.Add(BehaviorWeightsGuard[0], 2);

        weightsNormal = new SortedList<int, int>(3);
        weightsNormal.Add(BehaviorWeightsWander[1], 0);
        weightsNormal.Add(BehaviorWeightsAttack[1], 1);
        weightsNormal.Add(BehaviorWeightsGuard[1], 2);

        weightsHard = new SortedList<int, int>(3);
        weightsHard.Add(BehaviorWeightsWander[2], 0);
        weightsHard.Add(BehaviorWeightsAttack[2], 1);
        weightsHard.Add(BehaviorWeightsGuard[2], 2);

        // Starts the first behavior once the weight lists exist.
        ChooseAction();
    }

    void ChangeBehavior( AIBehaviorBase _inBehavior )
    {
        _CurrentBehavior = _inBehavior;
        _CurrentBehavior.Enter();
    }

    bool isPaused = false;
    void FixedUpdate ()
    {
        if ( isPaused )
        {
            return;
        }

        if ( _CurrentBehavior != null )
        {
            _CurrentBehavior.Update();
        }

        // With no target node, every physics step retries until a visible node is found.
        if ( targetNode == null )
        {
            RecalculateNode(null);
        }
    }

    public void TurnLeft()
    {
        if ( myPlayer == null )
        {
            return;
        }

        myPlayer.AITurnLeft();
    }

    public void TurnRight()
    {
        if ( myPlayer == null )
        {
            return;
        }

        myPlayer.AITurnRight();
    }

    public void Propel()
    {
        if ( myPlayer == null )
        {
            return;
        }

        myPlayer.AIPropel();
    }

    //Generate a weighted random number
    //In: Sortedlist<int, T>; all weights must be in this list, in order, min to max
    //Out: T; One of the objects that is contained in Easy, Normal, and Hard lists.
    public static T WeightedRandom<T>( SortedList<int, T> list )
    {
        // The largest key sets the range; a roll from 1 to max picks the first key not below it.
        // Example: keys 10, 30, 60 give the first value on rolls 1–10, the second on 11–30, the
        // third on 31–60, so chances are 10/60, 20/60 and 30/60. An empty list throws here.
        int max = list.Keys[list.Keys.Count-1];

        // Integer Random.Range excludes its upper bound, hence max+1 so the largest key can be
        // rolled.
        int randNum = UnityEngine.Random.Range(1, max+1);

        foreach (int i in list.Keys)
        {
            if (randNum <= i)
            {
                return list[i];
            }
        }

        return default(T);
    }

    public AIBehaviorType ChooseRandomState( )
    {
        switch ( GetWeightedRandom() )
        {
            case 0:
                return AIBehaviorType.wander;
            case 1:
                return AIBehaviorType.attack;
            case 2:
                return AIBehaviorType.guard;
            default:
                // Any other index, including -1 from an unknown difficulty, falls back to attack.
                return AIBehaviorType.attack;
        }
    }

    int GetWeightedRandom()
    {
        switch (DifficultyLevel )
        {
            case AIDifficultyLevel.easy:
                return WeightedRandom(weightsEasy);
            case AIDifficultyLevel.normal:
                return WeightedRandom(weightsNormal);
            case AIDifficultyLevel.hard:
                return WeightedRandom(weightsHard);
            default:
                return -1;
        }
    }

    /// <summary>
    /// A type with no case leaves the current behavior running.
    /// </summary>
    public void ChangeBehaviorBasedOnType( AIBehaviorType inType )
    {
        switch (inType)
        {
            case AIBehaviorType.attack:
                ChangeBehavior(_AttackBehavior );
                return;
            case AIBehaviorType.guard:
                ChangeBehavior(_GuardBehavior);
                return;
            case AIBehaviorType.wander:
                ChangeBehavior(_WanderBehavior);
                return;
        }
    }

    void ChooseAction()
    {
        // Runs at start and each time a behavior finishes; the match type decides what comes next.
        AIBehaviorType behaviorType = MatchTypeController.CurrentMatchType.ChooseAIAction(this);
        ChangeBehaviorBasedOnType(behaviorType);
    }

    public void CompletedTask()
    {
        ChooseAction();
    }

    void FindClosestNode()
    {
        if ( pathfinder != null )
        {
            TargetNode = pathfinder.GetClosestNodeToPosition(myPlayer.GetPlayerPosition());
        }
    }

    void OnDrawGizmos()
    {
        if ( myPlayer != null &&
             targetNode != null )
        {
            Gizmos.DrawLine(myPlayer.GetPlayerPosition(), targetNode.transform.position);
        }
    }

    /// <summary>
    /// FixedUpdate calls this with null when there is no target, and a node's trigger calls it with
    /// the node just entered. With no target it takes the nearest visible node from this transform;
    /// otherwise it asks the pathfinder for the next hop from the entered node toward the
    /// destination node.
    /// </summary>
    public void RecalculateNode(SceneAINode enteredNode)
    {
        if (DebugWorldHelper.Instance.DebugAINodes == true &&
            enteredNode != null )
        {
            Debug.Log("**AI** " + gameObject.name + " entered from node " + enteredNode.gameObject.name);
        }

        if ( pathfinder != null)
        {
            if ( targetNode == null )
            {
                TargetNode = pathfinder.GetClosestNodeToPosition(transform.position);

                if (DebugWorldHelper.Instance.DebugAINodes == true && targetNode != null)
                {
                    Debug.Log("**AI** heading to target node " + targetNode.name);
                }
            }
            else
            {
                // With fewer than two active players the current target node is kept.
                if (PlayerManager.ActivePlayers.Count <= 1)
                {
                    return;
                }

                // By default heads for the SceneAINode on the first active player's second child
                // transform; a set target object overrides this with its first child SceneAINode.
                SceneAINode destinationNode = PlayerManager.ActivePlayers[0].transform.GetChild(1).gameObject.GetComponent<SceneAINode>();

                if (targetObject != null)
                {
                    destinationNode = targetObject.transform.GetComponentInChildren<SceneAINode>();
                }

                TargetNode = pathfinder.GetNextNodeOnPath(myPlayer.GetPlayerPosition(),
                                                          enteredNode,
                                                          destinationNode);

                if (DebugWorldHelper.Instance.DebugAINodes == true)
                {
                    Debug.Log("**AI** heading to target node " + targetNode.name + " to reach " + destinationNode.gameObject.name);
                }
            }
        }
    }



    #region IPausable implementation
    /// <summary>
    /// The flag makes FixedUpdate skip both behavior updates and node seeking.
    /// </summary>
    public void OnPause(bool pause)
    {
        isPaused = pause;
    }
    #endregion
}
