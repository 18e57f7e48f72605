/*
 * Runs a two-sided heart drop match in which spawned drops award points to either the gamepad side
 * or the narwhal side. Awake subscribes to the drop player's spawn and active-state-finished
 * events and to the score controller's ScoreChanged event. Each spawned drop is tracked in a list,
 * and its PointAction is routed into the score controller. The controller's ScoreChanged callback
 * then updates the shared score screen variables and ends the match once a side reaches its final
 * score. The tracked list also drives the AI: agents attack the nearest live drop, or wander when
 * none remain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MatchTypeHeartDrop : MatchTypeBase
{

    [SerializeField]
    private HeartDropPlayer _HeartDropPlayer;
    [SerializeField]
    private BaseScoreController _ScoreController;
    public BaseScoreController ScoreController
    {
        get { return _ScoreController; }
    }

    /// <summary>
    /// Drops that have spawned and not yet finished their active state. HeartDropSpawned adds to
    /// it, HeartDropActiveStateFinished removes from it, and OnLoadedMatch clears it.
    /// </summary>
    private List<HeartDropObject> _HeartDrops = new List<HeartDropObject>();

    protected override void Awake()
    {
        _HeartDropPlayer.HeartSpawned += HeartDropSpawned;
        _HeartDropPlayer.HeartActiveStateFinished += HeartDropActiveStateFinished;
        _ScoreController.ScoreChanged += ScoreChanged;

        base.Awake();
    }

    public override void OnBeginMatch()
    {
        _ScoreController.MatchStarted();
        _HeartDropPlayer.StartMatch();
        base.OnBeginMatch();
    }

    protected override void MatchTypeFinished()
    {
        _HeartDropPlayer.EndMatch();
        _ScoreController.MatchEnded();
        base.MatchTypeFinished();
    }

    public override void Suspend()
    {
        // Pausing stops and resuming restarts only the score controller; the heart drop player is
        // left running through a suspend.
        _ScoreController.MatchEnded();
        base.Suspend();
    }

    public override void Resume()
    {
        _ScoreController.MatchStarted();
        base.Resume();
    }

    public override void MatchQuit()
    {
        _HeartDropPlayer.SetPlayerState(false);
        base.MatchQuit();
    }

    public override void OnLoadedMatch()
    {
        // Clearing here drops entries left over from the previous match, so the AI never targets
        // them after a reload.
        _HeartDropPlayer.SetPlayerState(false);
        _HeartDrops.Clear();
        base.OnLoadedMatch();
    }

    public override bool IsComplete()
    {
        return base.IsComplete();
    }

    public override bool OnGameTimerFinished(BaseStateManager stateManager)
    {
        return base.OnGameTimerFinished(stateManager);
    }

    public override Dictionary<int, int> ReportRanking()
    {
        Dictionary<int, int> scores = new Dictionary<int, int>();
        int gamepadScore = _ScoreController.GetCurrentScore(HeartDropPlayerPointType.Gamepad);
        int narwhalScore = _ScoreController.GetCurrentScore(HeartDropPlayerPointType.Narwhal);

        // Index 0 is the gamepad side and index 1 the narwhal side, and a tie gives both rank 1.
        // For example, 5 vs 5 ranks both 1, while 7 vs 5 ranks gamepad 1 and narwhal 2. Indices 2
        // and 3 are always reported as rank 4.
        scores[0] = ( gamepadScore >= narwhalScore ) ? 1 : 2;
        scores[1] = ( narwhalScore >= gamepadScore ) ? 1 : 2;
        scores[2] = 4;
        scores[3] = 4;

        return scores;
    }

    private void HeartDropSpawned(HeartDropObject heartDrop)
    {
        // This subscription is what lets a drop score; the list entry only serves AI targeting.
        heartDrop.PointAction += PointsAwarded;
        _HeartDrops.Add(heartDrop);
    }

    private void HeartDropActiveStateFinished(HeartDropObject heartDrop)
    {
        _HeartDrops.Remove(heartDrop);
    }

    private void PointsAwarded(HeartDropPlayerPointType playerPointType, int pointsAmount)
    {
        _ScoreController.IncreasePoints(playerPointType, pointsAmount);
    }

    private void ScoreChanged(HeartDropPlayerPointType playerPointType, int pointsAmount)
    {
        // The point type's enum value is used directly as the player index. Primary accumulates
        // the amount and secondary counts scoring events, so an award of 3 points adds 3 to
        // primary and 1 to secondary.
        IncrementPrimaryScoreVariable((int)playerPointType, pointsAmount);
        IncrementSecondaryScoreVariable((int)playerPointType, 1);
        CheckTotalPoints(playerPointType);
    }

    private void CheckTotalPoints(HeartDropPlayerPointType playerPointType)
    {
        // Only the side that just scored is checked, and reaching its final score ends the whole
        // match.
        if (_ScoreController.IsFinalScore(playerPointType))
            SetToDone();
    }

    public override AIBehaviorType ChooseAIAction(AIPlayer inPlayer)
    {
        if (HasHeartDrops())
        {
            return AIBehaviorType.attack;
        }

        return AIBehaviorType.wander;
    }

    public override void ChooseAITarget(AIPlayer inAIPlayer)
    {
        if (HasHeartDrops())
        {
            inAIPlayer.TargetObject = GetClosestHeartDrop(inAIPlayer);
        }
        else
        {
            inAIPlayer.ChangeBehaviorBasedOnType(AIBehaviorType.wander);
        }
    }

    private GameObject GetClosestHeartDrop(AIPlayer inAIPlayer)
    {
        // Seeds with the first entry, so the list must not be empty; ChooseAITarget checks
        // HasHeartDrops before calling. A drop replaces the current best only when strictly
        // closer, so on a tie the earlier drop wins.
        HeartDropObject closestHeartdrop = _HeartDrops[0];

        foreach (HeartDropObject heartdrop in _HeartDrops)
        {
            if (Vector3.Distance(inAIPlayer.transform.position, heartdrop.transform.position) <
                Vector3.Distance(inAIPlayer.transform.position, closestHeartdrop.transform.position))
            {
                closestHeartdrop = heartdrop;
            }
        }

        return closestHeartdrop.gameObject;
    }

    private bool HasHeartDrops()
    {
        return _HeartDrops.Count > 0;
    }

    private IList<HeartDropObject> CheckForHeartDropObjects()
    {
        // Hands back the live list itself, so callers see later spawns and removals.
        return _HeartDrops;
    }


}
