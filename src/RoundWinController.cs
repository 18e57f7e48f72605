/*
 * Records each finished round of a versus match and derives match-level results from those
 * records. MatchFinished appends one round record to a shared static list, holding the score
 * variables and every player ranked 1. HasMatchBeenWon, GetRoundsWon and the score getters all
 * read that list, and Reset empties it. HasMatchBeenWon also refills the per-player win tally that
 * GetRankings sorts, so rankings reflect the tally from the most recent HasMatchBeenWon call. All
 * state is static and lasts for the whole session.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public static class RoundWinController
{
    /// <summary>
    /// One entry per recorded round, in the order MatchFinished added them.
    /// </summary>
    private static List<VersusRoundData> _RoundData = new List<VersusRoundData>();
    /// <summary>
    /// Pairs of player index and rounds won; only HasMatchBeenWon rebuilds it, and GetRankings
    /// reorders it in place.
    /// </summary>
    private static List<Tuple<int,int>> _PlayerWins = new List<Tuple<int,int>>();
    /// <summary>
    /// Starts at float.MinValue so the first call can never fall inside the 3-second window.
    /// </summary>
    private static float _PreviousCallTime = float.MinValue;
    private static IEnumerable<int> _MostRecentRoundWinners;

    public static void MatchFinished()
    {
        // Calls within 3 real-time seconds of the last accepted call are ignored, so repeated
        // reports in that window add no round record. Real time is unaffected by Time.timeScale,
        // so slow motion does not stretch the window.
        if(Mathf.Abs(_PreviousCallTime - Time.realtimeSinceStartup) < 3f)
        {
            return;
        }
        _PreviousCallTime = Time.realtimeSinceStartup;
        var matchType = MatchTypeController.CurrentMatchType;
        var primaryVariable = matchType.PrimaryScoreVariable;
        var secondaryVariable = matchType.SecondaryScoreVariable;
        var rankings = matchType.ReportRanking();
        //top ranking is 1 and lower rankings use higher numbers
        var roundWinners = rankings.Where(ranking => ranking.Value == 1);
        // Ties for first place give several winners, and each of them is credited with the round.
        // This is a deferred query over rankings, evaluated each time it is enumerated.
        _MostRecentRoundWinners = roundWinners.Select(ranking => ranking.Key);
        _RoundData.Add(new VersusRoundData(primaryVariable,secondaryVariable, _MostRecentRoundWinners));
    }

    public static IEnumerable<int> GetMostRecentRoundWinners()
    {
        return _MostRecentRoundWinners;
    }

    //Should be used after checking if match should end
    public static bool HasMatchBeenWon()
    {
        // With rounds turned off there is no round target to reach, so the match counts as won
        // straight away.
        if(!MatchOptions.HasRounds)
        {
            return true;
        }
        
        _PlayerWins.Clear();
        // Fixed to player indices 0 to 3, so a player who appears in no round record still gets an
        // entry with zero wins.
        for(var i = 0; i < 4; ++i)
        {
            var winningRounds = _RoundData.Where(data => data.WinnerPlayerIndices.Contains(i));
            _PlayerWins.Add(new Tuple<int,int>(i, winningRounds.Count()));
        }
        foreach(var playerWin in _PlayerWins)
        {
            // The test is exact equality: the match is won when any player's count reaches
            // MatchOptions.Rounds, for example 3 wins with Rounds set to 3.
            if(playerWin.Item2 == MatchOptions.Rounds)
            {
                return true;
            }
        }
        return false;
    }

    public static void Reset()
    {
        // Clears only the round records; _PlayerWins and the most recent winners keep their values
        // until they are next rebuilt.
        _RoundData.Clear();
    }

    public static int GetRoundsWon(int playerIndex)
    {
        var roundsWon = _RoundData.Where(data => data.WinnerPlayerIndices.Contains(playerIndex));
        return roundsWon.Count();
    }

    public static int GetCurrentRounds()
    {
        return _RoundData.Count;
    }

    public static int GetPrimaryScore(int playerIndex)
    {
        var score = 0;
        // Adds up this player's primary score over every recorded round, giving zero when no
        // rounds have been recorded.
        for(var i = 0; i < _RoundData.Count; ++i)
        {
            var roundData = _RoundData[i];
            var scores = roundData.PrimaryScores.GetValues();
            score += scores[playerIndex];
        }
        return score;
    }

    public static int GetSecondaryScore(int playerIndex)
    {
        var score = 0;
        for(var i = 0; i < _RoundData.Count; ++i)
        {
            var roundData = _RoundData[i];
            var scores = roundData.SecondaryScores.GetValues();
            score += scores[playerIndex];
        }
        return score;
    }

    public static Dictionary<int, int> GetRankings()
    {
        // Sorts the tally left by the last HasMatchBeenWon call; if that has not run, the list is
        // empty and an empty dictionary is returned.
        _PlayerWins.Sort(GetPlayerRankings());
        var rankings = new Dictionary<int, int>();
        // Dense ranking: tied neighbours share a rank and the next distinct record takes the next
        // number, so ranks run 1, 1, 2 rather than 1, 1, 3.
        var currentRank = 1;
        Tuple<int, int> previousWinRecord = null;
        foreach(var record in _PlayerWins)
        {
            if(previousWinRecord != null)
            {
                // In team mode, neighbours on the same team always share a rank, and the sort
                // places team-mates next to each other when their wins are equal.
                if(PlayerSettingsContainer.IsInTeamMode == false || 
                    (PlayerSettingsContainer.IsInTeamMode 
                        && PlayerSettingsContainer.AreSameTeam(record.Item1, previousWinRecord.Item1) == false))
                {
                    // Only wins and primary score break a tie here; two players with 2 wins and 10
                    // points each both get rank 1 even if their secondary scores differ.
                    if(record.Item2 != previousWinRecord.Item2 
                        || GetPrimaryScore(record.Item1) != GetPrimaryScore(previousWinRecord.Item1))
                    {
                        currentRank += 1;
                    }
                }

            }

            rankings[record.Item1] = currentRank;
            previousWinRecord = record;
        }
        return rankings;
    }

    private static Comparison<Tuple<int, int>> GetPlayerRankings()
    {
        // Sort order is more rounds won first, then in team mode the higher team value, then the
        // higher primary score, then the higher secondary score. Comparing b to a gives descending
        // order.
        return (a,b) => {
            var aIndex = a.Item1;
            var bIndex = b.Item1;
            // Both scores are recomputed over all rounds for every comparison the sort makes.
            var aPrimaryScore = RoundWinController.GetPrimaryScore(aIndex);
            var bPrimaryScore = RoundWinController.GetPrimaryScore(bIndex);
            var aSecondaryScore = RoundWinController.GetSecondaryScore(aIndex);
            var bSecondaryScore = RoundWinController.GetSecondaryScore(bIndex);

            var wins = b.Item2.CompareTo(a.Item2);
            if(wins != 0)
            {
                return wins;
            }

            if(PlayerSettingsContainer.IsInTeamMode)
            {
                var aTeam = PlayerSettingsContainer.GetPlayerSettings(aIndex)._Team;
                var bTeam = PlayerSettingsContainer.GetPlayerSettings(bIndex)._Team;
                var teamSort = bTeam.CompareTo(aTeam);
                if(teamSort != 0)
                {
                    return teamSort;
                }
            }

            var primarySort = bPrimaryScore.CompareTo(aPrimaryScore);
            if(primarySort != 0)
            {
                return primarySort;
            }
            return bSecondaryScore.CompareTo(aSecondaryScore);
        };
    }
}
