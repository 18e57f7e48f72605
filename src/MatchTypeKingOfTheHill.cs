/*
 * Runs a capture-zone match. Loading gathers every KingOfTheHillCaptureZone in the current level,
 * including inactive ones, activates them and marks them unfinished, and Tick updates each zone on
 * every tick. Completion uses the score-to-win check, and finishing marks all zones finished and
 * resets them. AI agents mostly attack a randomly chosen zone they don't lead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class MatchTypeKingOfTheHill : MatchTypeBase
{
    private KingOfTheHillCaptureZone[] zones;

    public override void OnLoadedMatch()
    {
        // Passing true includes inactive zone objects, which the loop below then activates.
        zones = SingletonBase<LevelManager>.Instance.CurrentLevel.gameObject.GetComponentsInChildren<KingOfTheHillCaptureZone>(true);
        
        base.OnLoadedMatch();
        
        foreach(KingOfTheHillCaptureZone zone in zones)
        {
            zone.gameObject.SetActive(true);
            zone.IsFinished = false;
        }
    }

    public override bool IsComplete()
    {
        return IsCompleteBasedOnScoreToWin();
    }

    protected override void MatchTypeFinished()
    {
        // Unlike the load path, this override does not call the base MatchTypeFinished.
        ResetZones();
    }

    private void ResetZones()
    {
        foreach(KingOfTheHillCaptureZone zone in zones)
        {
            zone.IsFinished = true;
            zone.Reset();
        }
    }

    public override Dictionary<int, int> ReportRanking()
    {
        return ScoreBasedRanking();
    }

    public override bool OnHeartTargetHit(Player other, Player currentPlayer)
    {
        if (base.OnHeartTargetHit(other, currentPlayer) == false)
        {
            return false;
        }

        // A hit is applied as a knockback of 50 on the player who was hit, and only after the base
        // accepts it.
        currentPlayer.Knockback(50f);
        return true;
    }

    public override AIBehaviorType ChooseAIAction(AIPlayer inPlayer)
    {
        // Random.value above 0.2 gives an attack roughly 80% of the time.
        if(UnityEngine.Random.value > .2f)
        {
            return AIBehaviorType.attack;
        }

        return AIBehaviorType.wander;
    }

    public override void ChooseAITarget(AIPlayer inAIPlayer)
    {
        List<GameObject> capturedZones = new List<GameObject>();
        foreach(KingOfTheHillCaptureZone zone in zones)
        {
            // Zones with no leader also pass this check, since a null leader differs from the AI's
            // player. Only an AI that leads every zone falls back to the base targeting.
            if(zone.CurrentLeader != inAIPlayer.MyPlayer)
            {
                capturedZones.Add(zone.gameObject);
            }
        }

        if(capturedZones.Count > 0)
        {
            int randomZoneIndex = UnityEngine.Random.Range(0, capturedZones.Count);
            inAIPlayer.TargetObject = capturedZones[randomZoneIndex];
        }
        else
        {
            base.ChooseAITarget(inAIPlayer);
        }
    }

    public override void Tick()
    {
        // zones stays null until the first OnLoadedMatch, so this guards ticks that run before a
        // match has loaded.
        if (zones != null && zones.Length > 0)
        {
            foreach (KingOfTheHillCaptureZone zone in zones)
            {
                zone.UpdateCaptureZone();
            }
        }

        base.Tick();
    }
}
