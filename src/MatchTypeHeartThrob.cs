/*
 * Runs a match built around a single gauntlet object in the current level. Loading finds and
 * activates the gauntlet, and each accepted heart hit makes the hitter its leader. The
 * score-to-win check ends the match and marks the gauntlet finished. AI agents chase the
 * gauntlet's leader, or the gauntlet itself once it is captured, and pick their actions at random
 * with weights.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MatchTypeHeartThrob : MatchTypeBase
{
    private HeartThrobGauntlet gauntlet;
    public bool HadOnlyOneCapture
    {
        get { return gauntlet.IsOnlyCapture; }
    }

    public override void OnLoadedMatch()
    {
        // The gauntlet is looked up on each load from the current level. Every other member reads
        // this field, so they depend on OnLoadedMatch having run first.
        gauntlet = SingletonBase<LevelManager>.Instance.CurrentLevel.gameObject.GetComponentInChildren<HeartThrobGauntlet>();

        base.OnLoadedMatch();
        gauntlet.gameObject.SetActive(true);
        gauntlet.AddAsPointOfInterest();

        StartCoroutine( WaitToDisableHearts() );
    }

    private IEnumerator WaitToDisableHearts()
    {
        // Every player's heart is disabled only after two end-of-frame waits, so
        // base.OnLoadedMatch and the rest of the loading frames run before it.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        PlayerManager.DisableAllHearts();
    }

    public override bool IsComplete()
    {
        bool isComplete = IsCompleteBasedOnScoreToWin();

        if (isComplete)
        {
            gauntlet.Finished = true;
        }

        return isComplete;
    }

    public override bool OnHeartSlowDown(Player attackerPlayer, Player victimPlayer)
    {
        if(base.OnHeartSlowDown(attackerPlayer, victimPlayer) == false)
        {
            return false;
        }

        // Player numbers are paired by rounding half up: players 1 and 2 give 1, and players 3 and
        // 4 give 2. A slow-down is only allowed across pairs, so attacker 3 against victim 4 gives
        // 2 == 2 and returns false.
        return Mathf.CeilToInt(victimPlayer.PlayerNumber / 2f) != Mathf.CeilToInt(attackerPlayer.PlayerNumber / 2f);
    }

    public override bool OnHeartTargetHit(Player otherPlayer, Player currentPlayer)
    {
        if(base.OnHeartTargetHit(otherPlayer, currentPlayer) == false)
        {
            return false;
        }

        // The hitting player, not the one who was hit, becomes the gauntlet leader.
        gauntlet.SetLeader(otherPlayer);
        return true;
    }

    public override Dictionary<int, int> ReportRanking()
    {
        return ScoreBasedRanking();
    }

    public override void ChooseAITarget(AIPlayer inAIPlayer)
    {
        bool isInTeamMode = PlayerSettingsContainer.IsInTeamMode;
        Player leader = gauntlet.GetLeader();

        if (isInTeamMode == true)
        {
            // In team mode an AI attacks the leader only when the leader is on another team. With
            // no leader, or a teammate leading, the base targeting is used.
            if (leader == null || PlayerSettingsContainer.AreSameTeam(inAIPlayer.MyPlayer, leader) == true)
                base.ChooseAITarget(inAIPlayer);
            else
                inAIPlayer.TargetObject = leader.gameObject;

            return;
        }

        if (leader != null)
        {
            inAIPlayer.TargetObject = leader.gameObject;
        }
        else
        {
            // With no leader, the gauntlet is targeted only once it is marked captured; before
            // that the base targeting applies.
            if (gauntlet.Captured == true)
            {
                inAIPlayer.TargetObject = gauntlet.gameObject;
            }
            else
            {
                base.ChooseAITarget(inAIPlayer);
            }
        }
    }

    private float ChanceOfAIAttackingLeader = .8f;
    public override AIBehaviorType ChooseAIAction(AIPlayer inPlayer)
    {
        // The leader chooses decoy or wander at even odds. Any other AI wanders when Random.value
        // exceeds 0.8, which happens about 20% of the time, and attacks otherwise.
        if (gauntlet.GetLeader() == inPlayer.MyPlayer)
            return (UnityEngine.Random.value > .5f ? AIBehaviorType.decoy : AIBehaviorType.wander);

        return (UnityEngine.Random.value > ChanceOfAIAttackingLeader ? AIBehaviorType.wander : AIBehaviorType.attack);
    }
}
