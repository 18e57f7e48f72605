/*
 * Runs an elimination match: heart hits and hazard hits call HeartHit on the victim with an amount
 * of 1. The match ends once fewer than two players are active or, in team mode, all survivors
 * share a team. Outside challenge mode, each player's defeat event pushes that player onto the
 * front of the death stacks, and a team that loses its last member goes onto the team death stack.
 * ReportRanking reads hits given (primary) and hits taken (secondary), sorts survivors by lives
 * and then hits given, and places dead players after them. Team mode ranks whole teams by summed
 * hits, with eliminated teams last.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class MatchTypeLastManStanding : MatchTypeBase {

	/// <summary>
	/// Newest defeat first. _PlayerInfoDeathStack mirrors this list as (player number, 0 lives, 0
	/// score) tuples for free-for-all ranking, while _TeamDeathStack is appended in elimination
	/// order, earliest first.
	/// </summary>
	[HideInInspector]
	public List<Player> playerDeathStack = new List<Player>();
    public List<Tuple<int, int, int>> _PlayerInfoDeathStack = new List<Tuple<int, int, int>>();
    private List<TeamColor> _TeamDeathStack = new List<TeamColor>();

    protected override void Awake()
    {
        PlayerManager.PlayerAdded += PlayerManager_PlayerAdded;
        PlayerManager.PlayerRemoved += PlayerManager_PlayerRemoved;

        base.Awake();
    }

    private void PlayerManager_PlayerAdded(Player player)
    {
        // In challenge mode no defeat handler is attached, so the death stacks stay empty.
        if (!SingletonBase<PlayerOptions>.Instance.IsInChallengeMode)
            player.PlayerDefeatedEvent += Player_PlayerDefeated;
    }

    private void PlayerManager_PlayerRemoved(Player player)
    {
        if (!SingletonBase<PlayerOptions>.Instance.IsInChallengeMode)
            player.PlayerDefeatedEvent -= Player_PlayerDefeated;
    }

    private void Player_PlayerDefeated(Player player)
    {
        OnPlayerDefeated(player);
    }

    public override void Tick()
    {
        base.Tick();

        // The end condition is re-evaluated every tick as well as after each hit.
        PlayersLeftAliveCheck(PlayerSettingsContainer.IsInTeamMode);
    }

    public override void OnBeginMatch()
    {
        base.OnBeginMatch();
        // All three stacks are reset together after the base begin so that ranking starts from an
        // empty history each match.
        playerDeathStack.Clear();
        _TeamDeathStack.Clear();
        _PlayerInfoDeathStack.Clear();
    }

	private void PlayersLeftAliveCheck(bool teamMode)
	{
        // The team check only runs with two or more active players and compares every player's
        // team to the first one. For example, Red and Red ends the match, while Red and Blue does
        // not.
        if (PlayerManager.ActivePlayers.Count > 1 && teamMode)
		{
			bool allSameTeam = true;
			TeamColor firstTeamColor = PlayerSettingsContainer.GetPlayerSettings(PlayerManager.ActivePlayers[0].PlayerNumber - 1)._Team;
            for (int i = 1; i < PlayerManager.ActivePlayers.Count; ++i)
			{
				PlayerSettings ps = PlayerSettingsContainer.GetPlayerSettings(PlayerManager.ActivePlayers[i].PlayerNumber - 1); // Player Number - 1 == player index.

				if (ps._Team != firstTeamColor)
				{
					allSameTeam = false;
				}
			}

			if (allSameTeam)
			{
				SetToDone();
			}
		}

        // Independent of team mode, one or zero active players always ends the match.
        if (PlayerManager.ActivePlayers.Count < 2)
            SetToDone();
    }

    public override bool OnHeartTargetHit(Player otherPlayer, Player currentPlayer)
    {
        if (!base.OnHeartTargetHit(otherPlayer, currentPlayer)) { return false; }

        bool isInTeamMode = PlayerSettingsContainer.IsInTeamMode;
        // Hits between teammates are rejected before any HeartHit or scoring happens.
        if (isInTeamMode && PlayerSettingsContainer.AreSameTeam(currentPlayer, otherPlayer))
        {
            return false;
        }
        
        currentPlayer.HeartHit(currentPlayer.HeartTargetObject.transform.position, 1);

        // the Other player should get the Score increment:
        IncrementPrimaryScoreVariable(otherPlayer.PlayerNumber, 1);
        // The player who was hit gets a hit taken in the secondary variable.
        IncrementSecondaryScoreVariable(currentPlayer.PlayerNumber, 1);

        // Checking right away lets a decisive hit end the match without waiting for the next Tick.
        PlayersLeftAliveCheck(isInTeamMode);
        return true;
    }

    public override Dictionary<int, int> ReportRanking()
    {
        Dictionary<int, int> returnRanking = new Dictionary<int, int>();
        // Add all players the the ranking dictionary.
        for (int i = 0; i < 4; ++i)
        {
            // Slots 0 to 3 are pre-filled with 0, so any slot without a player reports rank 0.
            returnRanking.Add(i, 0);
        }

        // This must run before sorting, because the comparer and both ranking paths read the
        // hitsGiven and hitsTaken arrays it fills.
        PoplulateScoreValues();

        List<Player> playerList = new List<Player>(PlayerManager.ActivePlayers);
        // Only living players are sorted; dead players are appended afterwards in death-stack
        // order, most recent first.
        playerList.Sort(SortRemainingPlayers());

        if (PlayerSettingsContainer.IsInTeamMode)
        {
            // For the Dead players, teams still need to be determined.
            playerList.AddRange(playerDeathStack);

            // sort the scores
            DetermineTeamRanking(returnRanking, playerList);
        }
        else
        {
            // Living players become (number, lives, score) tuples; the death-stack tuples appended
            // after them carry 0 lives and 0 score.
            List<Tuple<int, int, int>> allRankedPlayers = playerList.Select(player => new Tuple<int, int, int>(player.PlayerNumber, player.Lives, player.Score)).ToList();
            allRankedPlayers.AddRange(_PlayerInfoDeathStack);
            DeterminePlayerRanking(returnRanking, allRankedPlayers);
        }

        return returnRanking;
    }

    private Comparison<Player> SortRemainingPlayers()
    {
        return delegate (Player a, Player b)
        {
            // Players with more lives come first, and ties go to whoever has more hits given.
            int livesSort = b.Lives.CompareTo(a.Lives);
            if(livesSort != 0)
            {
                return livesSort;
            }

            int aHitsGiven = GetHitsGiven(a.PlayerNumber);
            int bHitsGiven = GetHitsGiven(b.PlayerNumber);

            return bHitsGiven.CompareTo(aHitsGiven);
        };
    }

    private void PoplulateScoreValues()
    {
        hitsGiven = GetPrimaryScoreValues();
        hitsTaken = GetSecondaryScoreValues();
    }

    private int[] hitsTaken;
    private int[] hitsGiven;
    private int GetHitsTaken(int playerNUmber) { return hitsTaken[playerNUmber - 1]; }
    private int GetHitsGiven(int playerNumber) { return hitsGiven[playerNumber - 1]; }

    private void DeterminePlayerRanking(Dictionary<int, int> returnRanking, List<Tuple<int, int, int>> allPlayers)
    {
        // Ranks are dense and start at 1. A player gets a new rank if it is in the death stack or
        // if its lives or hits given differ from the previous entry. For example, survivors A (2
        // lives, 3 hits), B (2 lives, 3 hits) and dead C give A=1, B=1, C=2, and every further
        // dead player adds one more rank.
        int rank = 1;
        Tuple<int, int, int> previousPlayer = null;

        foreach (Tuple<int, int, int> player in allPlayers)
        {
            if (previousPlayer != null)
            {
                if (_PlayerInfoDeathStack.Any(deathStackPlayer => deathStackPlayer.Item1 == player.Item1)
                    || player.Item2 != previousPlayer.Item2
                    || GetHitsGiven(player.Item1) != GetHitsGiven(previousPlayer.Item1))
                {
                    rank++;
                }
            }

            returnRanking[player.Item1 - 1] = rank;
            previousPlayer = player;
        }
    }

    private void DetermineTeamRanking(Dictionary<int, int> returnRanking, List<Player> allPlayers)
    {
        // Get total team scores
          Dictionary<TeamColor, Tuple<int, int>> teamScores = DetermineTotalTeamScore(allPlayers);

        // sort from fewest hits taken to most hits taken
          List<KeyValuePair<TeamColor, Tuple<int, int>>> sortedTeamScores = teamScores.ToList();
          sortedTeamScores.Sort(delegate (KeyValuePair<TeamColor, Tuple<int, int>> a, KeyValuePair<TeamColor, Tuple<int, int>> b)
          {
              // Teams are ordered ascending by total hits taken, with ties broken by more hits
              // given.
              int hitsTakenDiff = a.Value.Item1.CompareTo(b.Value.Item1);
              return hitsTakenDiff != 0 ? hitsTakenDiff : b.Value.Item2.CompareTo(a.Value.Item2);
          });

          // dead teams go at the bottom (i.e. Last)
          foreach (TeamColor teamColor in Enumerable.Reverse(_TeamDeathStack))
          {
              // Adding the reversed team death stack puts the latest eliminated team just below
              // the surviving teams and the first eliminated team at the very bottom.
              sortedTeamScores.Add(new KeyValuePair<TeamColor, Tuple<int, int>>(teamColor, Tuple.Create<int, int>(-1, -1))); //important it not be Zero because Zero is a valid score for a team and would make it First.
          }

        // iterate through and assign ranking to the teams players
          RankPlayerBasedOnTeam(returnRanking, allPlayers, sortedTeamScores);
    }
    
    private Dictionary<TeamColor, Tuple<int, int>> DetermineTotalTeamScore(List<Player> allPlayers)
    {
        Dictionary<TeamColor, Tuple<int, int>> teamScores = new Dictionary<TeamColor, Tuple<int, int>>();

        foreach (Player player in allPlayers)
        {
            PlayerSettings ps = PlayerSettingsContainer.GetPlayerSettings(player.PlayerNumber - 1);
            TeamColor teamColor = ps._Team;
            // Eliminated teams are skipped, and the others sum (hits taken, hits given) across
            // their members. For example, Red players at (1, 2) and (3, 0) give Red (4, 2).
            if (!_TeamDeathStack.Contains(teamColor))
            {
                Tuple<int, int> exisitingTuple;
                if (teamScores.TryGetValue(teamColor, out exisitingTuple))
                {
                    Tuple<int, int> playerScore = GetPlayerScoreTuple(player);
                    // Add the player's stats to the existing tuple. 
                    teamScores[teamColor] = Tuple.Create<int, int>(exisitingTuple.Item1 + playerScore.Item1, exisitingTuple.Item2 + playerScore.Item2);
                }
                else
                {
                    Tuple<int, int> playerScore = GetPlayerScoreTuple(player);
                    // Teamcolor didn't exist in the dictionary so add it in
                    teamScores[teamColor] = Tuple.Create<int, int>(playerScore.Item1, playerScore.Item2);
                }

            }
        }

        return teamScores;
    }

    private Tuple<int, int> GetPlayerScoreTuple(Player player)
    {
        int playerNumber = player.PlayerNumber;
        return Tuple.Create<int, int>(GetHitsTaken(playerNumber), GetHitsGiven(playerNumber));
    }

    private void RankPlayerBasedOnTeam(Dictionary<int, int> returnRanking,
        List<Player> allPlayers, List<KeyValuePair<TeamColor, Tuple<int, int>>> teamScores)
    {
        Tuple<int, int> previousScore = null;
        int rank = 1;

        foreach (KeyValuePair<TeamColor, Tuple<int, int>> teamScore in teamScores)
        {
            if (previousScore != null)
            {
                // Each eliminated team always moves the rank down by one. Living teams with
                // identical totals share a rank.
                if (_TeamDeathStack.Contains(teamScore.Key) || ( previousScore.Item1 != teamScore.Value.Item1 || previousScore.Item2 != teamScore.Value.Item2 ) )
                {
                    rank++;
                }
            }

            // Every player of the team gets the team's rank, including dead members that
            // ReportRanking appended from playerDeathStack.
            foreach (Player player in allPlayers)
            {
                PlayerSettings ps = PlayerSettingsContainer.GetPlayerSettings(player.PlayerNumber - 1);
                TeamColor color = ps._Team;
                if (color == teamScore.Key)
                {
                    returnRanking[player.PlayerNumber - 1] = rank;
                }
            }

            previousScore = teamScore.Value;
        }
    }

    private void OnPlayerDefeated(Player defeatedPlayer)
    {
        // Inserting at index 0 keeps both stacks newest-first, which sets the order in which dead
        // players are ranked.
        playerDeathStack.Insert(0, defeatedPlayer);
        _PlayerInfoDeathStack.Insert(0, new Tuple<int, int, int>(defeatedPlayer.PlayerNumber, 0, 0));
        if (!PlayerSettingsContainer.IsInTeamMode)
            return;

        TeamColor deadPlayersTeam = PlayerSettingsContainer.GetPlayerSettings(defeatedPlayer.PlayerNumber - 1)._Team;
        // The team is recorded once no other active player on that team remains. IsTeamStillAlive
        // also returns false whenever at most one player is active.
        if (!IsTeamStillAlive(deadPlayersTeam, defeatedPlayer.PlayerNumber))
        {
            _TeamDeathStack.Add(deadPlayersTeam);
        }
    }

    private bool IsTeamStillAlive(TeamColor deadPlayersTeam, int deadPlayerNumber)
    {
        return PlayerManager.ActivePlayers.Count > 1
            && PlayerManager.ActivePlayers
            .Where(player => player.PlayerNumber != deadPlayerNumber)
            .Any(player => PlayerSettingsContainer.GetPlayerSettings(player.PlayerNumber - 1)._Team == deadPlayersTeam);
    }

    public override bool OnGameTimerFinished(BaseStateManager stateManager)
    {
        // This override skips the base handler and always returns true.
        return true;
    }

    public override bool CanPlayerTakeHazardDamage()
    {
        return true;
    }

    public override void OnPlayerHitHazard(Player player)
    {
        // Hazard hits count only while the match is live with two or more players. They add a hit
        // taken, but give no one a hit given.
        if (PlayerManager.ActivePlayers.Count >= 2 && !IsDone)
        {
            IncrementSecondaryScoreVariable(player.PlayerNumber, 1);
            player.HeartHit(player.HeartTargetObject.transform.position, 1);
        }
    }
} // END CLASS: MatchTypeLastManStanding
