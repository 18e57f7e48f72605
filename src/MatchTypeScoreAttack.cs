/*
 * Runs a points match in which each accepted heart hit scores for the hitter, or for the hitter's
 * team mates in team mode. The match ends once the hitter's Score reaches MatchOptions.ScoreToWin,
 * unless that value is -1. The primary variable tracks points gained. In team mode the display
 * keys switch, and the secondary variable counts hits by the hitter rather than hits taken by the
 * victim.
 */
using System.Collections.Generic;
using UnityEngine;


public class MatchTypeScoreAttack : MatchTypeBase
{
    public override void OnBeginMatch()
    {
        if (PlayerSettingsContainer.IsInTeamMode)
        {
            // The team display keys are set before base.OnBeginMatch runs.
            SetPrimaryScoreDisplayText("VersusWinScreen_ScoreAttack_Team_Primary");
            SetSecondaryScoreDisplayText("VersusWinScreen_ScoreAttack_Team_Secondary");
        }

        base.OnBeginMatch();
    }

    public override bool OnHeartTargetHit(Player otherPlayer, Player currentPlayer)
    {
        if (base.OnHeartTargetHit(otherPlayer, currentPlayer) == false)
        {
            return false;
        }

        if (PlayerSettingsContainer.IsInTeamMode)
        {
            // Hits between teammates are rejected before any HeartHit or scoring happens.
            if (PlayerSettingsContainer.AreSameTeam(otherPlayer, currentPlayer))
            {
                return false;
            }

            // HeartHit is called with an amount of 0 in both modes.
            currentPlayer.HeartHit(currentPlayer.HeartTargetObject.transform.position, 0);

            // Award the win to the full team.
            foreach(Player teamMate in PlayerSettingsContainer.GetTeamMates(otherPlayer) )
            {
                // Score and the primary variable each rise by 1 for every player GetTeamMates
                // returns for the hitter.
                teamMate.Score++;
                IncrementPrimaryScoreVariable(teamMate.PlayerNumber, 1);
            }

            // Its possible that other(s) team mates, won't have the score increase, but they are incremented above.
            IncrementSecondaryScoreVariable(otherPlayer.PlayerNumber, 1);
        }
        else
        {
            // currentPlayer was heart hit, so the otherPlayer gets the score.
            currentPlayer.HeartHit(currentPlayer.HeartTargetObject.transform.position, 0);
            otherPlayer.Score ++;
            IncrementPrimaryScoreVariable(otherPlayer.PlayerNumber, 1);
            IncrementSecondaryScoreVariable(currentPlayer.PlayerNumber, 1);
        }

        AchievementsController.IncrementStatAchievement(StatName.PointInScoreAttack);
        currentPlayer.SpawnPointObject(otherPlayer);


        // A value of -1 disables the limit. Only the hitter's Score is compared, so with
        // ScoreToWin 10 the hit that brings the hitter to 10 ends the match.
        if (MatchOptions.ScoreToWin != -1)
        {
            if (otherPlayer.Score >= MatchOptions.ScoreToWin)
            {
                SetToDone();
            }
        }
        return true;
    }

    public override Dictionary<int, int> ReportRanking()
    {
        return ScoreBasedRanking();
    }

    public override void OnPlayerHitHazard(Player player)
    {
        base.OnPlayerHitHazard(player);

        if (PlayerSettingsContainer.IsInTeamMode == false)
        {
            // Only free-for-all counts hazard hits as hits taken, because in team mode the
            // secondary variable tracks hits landed by the hitter.
            IncrementSecondaryScoreVariable(player.PlayerNumber, 1);
        }
    }
} // END CLASS: MatchTypeScoreAttack
