using UnityEngine;

/// <summary>
/// Turns to face the closest player for 1.4 to 2 seconds without propelling, so the bot keeps its
/// front toward that player.
/// </summary>
public class AIBehaviorGuard : AIBehaviorBase
{
    Player targetPlayer;
    Transform targetHeartTransform;
    Player myPlayer;
    Transform myPlayerHead;
    float timerOnGuard;
    int myPlayerNumber;
    float minTimeOnGuard = 1.4f;
    float maxTimeOnGuard = 2.0f;

    public AIBehaviorGuard(AIPlayer _aiPlayer) : base(_aiPlayer)
    {
        myPlayer = aiPlayer.GetComponent<Player>();
        myPlayerHead = myPlayer.PlayerSections[0].transform.parent;
    }

    public override void Enter()
    {
        base.Enter();
        timerOnGuard = Random.Range(minTimeOnGuard, maxTimeOnGuard);
        ChooseTarget();
    }

    void ChooseTarget()
    {
        // Assumes another player exists; a null result throws on the next line.
        targetPlayer = PlayerManager.GetClosestPlayer(myPlayer);
        targetHeartTransform = targetPlayer.HeartSection.transform;
    }

    void BlockTarget()
    {
        //determine where the AI player is pointing
        float playerFacingAngle = myPlayerHead.transform.localEulerAngles.z + 90.0f;

        Vector3 posOfDef = (targetHeartTransform.position - myPlayerHead.position).normalized;
        //calculate the cross product around the z axis
        //sign of the cross determines either positve or negative facing the object
        Quaternion ourFaceQuat = Quaternion.AngleAxis(playerFacingAngle, Vector3.back);
        Vector3 ourFaceDir = (ourFaceQuat * Vector3.down).normalized;

        Vector3 cross = Vector3.Cross(ourFaceDir, posOfDef);

        //turn the player based on the target's angle from the foward vector of the AI's heart section
        if (cross.z < 0)
        {
            aiPlayer.TurnRight();
        }
        else
        {
            aiPlayer.TurnLeft();
        }
    } 

    public override void Update()
    {
        base.Update();
        timerOnGuard -= Time.deltaTime;

        if (timerOnGuard < 0)
        {
            aiPlayer.CompletedTask();
            return;
        }

        if ( targetPlayer == null )
        {
            ChooseTarget();
        }

        BlockTarget();
    }
}
