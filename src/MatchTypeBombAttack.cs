/*
 * Runs a lives-based bomb mode driven by a BombAttackPlayer, which this class starts, ends, resets
 * and switches off along with the match. The match is done when the last active player is removed.
 * When the game timer ends, the match is wrapped up with MVP colours taken from the players who
 * have the most lives. Heart hits and hazards cost a heart instead of points, and AI players only
 * wander.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MatchTypeBombAttack : MatchTypeBase
{
	[SerializeField]
	private BombAttackPlayer _BombAttackPlayer;

	protected override void Awake()
	{
        PlayerManager.PlayerRemoved += PlayerDefeated;
		_BombAttackPlayer.BombSpawned += BombSpawned;
		
		base.Awake();
	}
	
	void PlayerDefeated(Player player)
	{
        if (PlayerManager.ActivePlayers.Count == 0)
        {
            // Fires only when the removal leaves no active players, and that last removed player
            // is the MVP.
            MVPScoreDetails.MVPColors = new UnityEngine.Color[] { player.BodyColor };

            SetToDone();
        }
    }

    public override bool OnGameTimerFinished(BaseStateManager stateManager)
    {
        if (base.OnGameTimerFinished(stateManager))
        {
            if (PlayerManager.ActivePlayers.Count > 1)
            {
                // Everyone tied on the highest lives count becomes an MVP, e.g. lives of 3, 3 and
                // 1 give two colours.
                var players = from Player player in PlayerManager.ActivePlayers
                              where player.Lives == GetMaxLives()
                              select player;

                MVPScoreDetails.MVPColors = (from Player player in players
                                             select player.BodyColor).ToArray();
            }
            else
            {
                // Needs at least one active player, because it reads index 0.
                MVPScoreDetails.MVPColors = new UnityEngine.Color[] { PlayerManager.ActivePlayers[0].BodyColor };
            }

            // Calls MatchTypeFinished directly rather than SetToDone, so IsDone stays as it was
            // and OnMatchTypeDone is not raised here.
            MatchTypeFinished();

            return true;
        }

        return false;
    }

    private int GetMaxLives()
    {
        int maxLives = PlayerManager.ActivePlayers[0].Lives;

        foreach(Player player in PlayerManager.ActivePlayers)
        {
            if(player.Lives > maxLives)
            {
                maxLives = player.Lives;
            }
        }

        return maxLives;
    }
	
    public override bool OnHeartSlowDown(Player other, Player heart)
    {
        return base.OnHeartSlowDown(other, heart) && PlayerSettingsContainer.IsFriendlyFireEnabled;
    }

	public override bool OnHeartTargetHit(Player otherPlayer, Player currentPlayer)
	{
		if (!base.OnHeartTargetHit(otherPlayer, currentPlayer) || !PlayerSettingsContainer.IsFriendlyFireEnabled)
		{
			return false;
		}

        currentPlayer.HeartHit(currentPlayer.HeartTargetObject.transform.position, 1);
        return true;
    }
	
	private void BombSpawned()
	{
		// Adds one to slot 0 of the primary variable (player number 1, default amount) for every
		// bomb spawned.
		IncrementPrimaryScoreVariable(1);
	}

    public override Dictionary<int, int> ReportRanking()
    {
        Dictionary<int, int> ranking = new Dictionary<int, int>();

        int count = PlayerManager.ActivePlayers.Count;

        // Slots 0 and 1 swap ranks 1 and 2 depending on whether any player is still active; slots
        // 2 and 3 are always 4.
        ranking[0] = count == 0 ? 1 : 2;
        ranking[1] = count != 0 ? 1 : 2;
        ranking[2] = 4;
        ranking[3] = 4;

        return ranking;
    }

	public override void OnBeginMatch()
	{
		_BombAttackPlayer.StartMatch();

		base.OnBeginMatch();
	}

	protected override void MatchTypeFinished()
	{
		_BombAttackPlayer.EndMatch();

		base.MatchTypeFinished();
	}

	public override void MatchQuit()
	{
		_BombAttackPlayer.SetPlayerState(false);

		base.MatchQuit();
	}

	public override void Reset()
	{
		_BombAttackPlayer.Reset();

		base.Reset();
	}

	public override void OnLoadedMatch()
	{
		_BombAttackPlayer.SetPlayerState(false);
		
		base.OnLoadedMatch();
	}

	public override AIBehaviorType ChooseAIAction(AIPlayer inPlayer)
	{
		return AIBehaviorType.wander;
	}

	public override void ChooseAITarget(AIPlayer inAIPlayer)
	{
		inAIPlayer.ChangeBehaviorBasedOnType(AIBehaviorType.wander);
	}

    public override void OnPlayerHitHazard(Player player)
    {
        player.HeartHit(player.HeartTargetObject.transform.position, 1);
    }
}
