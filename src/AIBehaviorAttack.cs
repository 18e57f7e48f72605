using UnityEngine;

/// <summary>
/// Chases a target chosen by the match type for 4 to 5 seconds, steering toward either the target
/// or the next waypoint.
/// </summary>
public class AIBehaviorAttack : AIBehaviorBase
{
    Transform targetTransform;
    Player myPlayer;
    Transform myPlayerHead;
    float chosenTimeOnTarget;
    float timerOnAttack;
    float minTimeOnAttack = 4.0f;
    float maxTimeOnAttack = 5.0f;

    public AIBehaviorAttack(AIPlayer _aiPlayer) : base(_aiPlayer) 
    {
        myPlayer = aiPlayer.GetComponent<Player>();
        // The head is the parent of the first player section; facing angles are read from its
        // rotation.
        myPlayerHead = myPlayer.PlayerSections[0].transform.parent;
    }
    
    public override void Enter()
    {
        base.Enter();
        timerOnAttack = Random.Range(minTimeOnAttack, maxTimeOnAttack);
        ChooseTarget();
    }
    
    void ChooseTarget()
    {
        MatchTypeController.CurrentMatchType.ChooseAITarget(aiPlayer);
        
        if(aiPlayer.TargetObject != null)
        {
            if(aiPlayer.TargetObject.IsPlayerByTag())
            {
                // Players are aimed at by their heart section, other objects by their own
                // transform.
                targetTransform = aiPlayer.TargetObject.GetComponent<Player>().HeartSection.transform;
            }
            else
            {
                targetTransform = aiPlayer.TargetObject.transform;
            }
        }
    }
    
    void SteerTowardsTarget()
    {
        Vector3 targetPos = Vector3.zero;

        if ( targetTransform == null )
        {
            return;
        }

        //if we don't have a target node, then point the AI player at the PLAYER's position
        if ( aiPlayer.TargetNode == null )
        {
            targetPos = targetTransform.position;
        }
        else
        {
            targetPos = GetTargetPosition(targetPos);
        }

        //calculate the cross product between the AI player heart section and the target
        //we do this to see if we need to turn and propel towards the target
        Vector3 cross = GetTuskCrossProduct(targetPos);

        //turn the player based on the target's angle from the foward vector of the AI's heart section
        MoveAIPlayer(cross);
    }

    /// <summary>
    /// Only the z of the result is used: its sign says which side of our facing the target lies on.
    /// </summary>
    Vector3 GetTuskCrossProduct(Vector3 targetPosition)
    {
        //determine where the AI player is pointing
        float playerFacingAngle = GetFacingAngle();

        Vector3 posOfDef = (targetPosition - myPlayerHead.position).normalized;
        
        //Calculate our Faceing Direction
        Quaternion ourFaceQuat = Quaternion.AngleAxis(playerFacingAngle, Vector3.back);
        // Facing is taken as local down rotated by the head angle about -z.
        Vector3 ourFaceDir = (ourFaceQuat * Vector3.down).normalized;

        //calculate the AI's cross product around the z axis
        return Vector3.Cross(ourFaceDir, posOfDef);
    }

    /// <summary>
    /// The head angle is mirrored when the player faces right, so both facings give the same sense
    /// of turn.
    /// </summary>
    float GetFacingAngle()
    {
        if (myPlayer.IsFacingLeft)
        {
            return myPlayerHead.transform.localEulerAngles.z;
        }
        else
        {
            return -myPlayerHead.transform.localEulerAngles.z;
        }
    }

    void MoveAIPlayer(Vector3 cross)
    {
        //turn the player to face the target
        if (cross.z < 0)
        {
            aiPlayer.TurnRight();
        }
        else
        {
            aiPlayer.TurnLeft();
        }
        
        //Let's go Get'em!
        aiPlayer.Propel();
    }

    /// <summary>
    /// Squared distances are compared with each other, but AttackDistance is compared as is, so it
    /// acts as a squared distance (e.g. 25 means 5 units).
    /// </summary>
    Vector3 GetTargetPosition(Vector3 targetPosition)
    {
        //get the square distance to the target player
        //sqrMagnitude doesn't perform a square root, so we sacrifice "accuracy" for speed with this call
        float targetPosDistance = (targetTransform.position - myPlayer.GetPlayerPosition()).sqrMagnitude;
        float nodeDistance = (aiPlayer.TargetNode.transform.position - myPlayer.GetPlayerPosition()).sqrMagnitude;
        
        //if we are closer to the actual play, then use that position instead of the Scene Node last recorded in the graph
        if ((targetPosDistance < nodeDistance) ||
            (targetPosDistance < aiPlayer.AttackDistance)||
            aiPlayer.IsTargetNodeAPlayer)
        {
            targetPosition = targetTransform.position;
        }//grab the position of the Scene Node last updated in the graph
        else
        {
            targetPosition = aiPlayer.TargetNode.transform.position;
        }
        return targetPosition;
    }
    
    public override void Update()
    {
        base.Update();
        timerOnAttack -= Time.deltaTime;
        
        // Time-out ends the task before any steering on this step.
        if(timerOnAttack < 0)
        {
            aiPlayer.CompletedTask();
            return;
        }
        
        if(targetTransform == null)
        {
            ChooseTarget();
        }
        
        SteerTowardsTarget();
    }
}
