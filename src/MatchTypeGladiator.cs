/*
 * Runs a leader mode: hitting a heart when there is no leader, or hitting the leader's heart,
 * makes the hitter the leader, who grows while the old leader shrinks. Each further hit the leader
 * lands earns a point for the leader or the whole team. A shine effect follows the leader, and the
 * match completes when a score reaches ScoreToWin. AI players go after the leader when it is a
 * valid target.
 */
using System.Collections.Generic;
using UnityEngine;

public class MatchTypeGladiator : MatchTypeBase
{
	private Player leader;

	private GameObject shine;

	public override void OnLoadedMatch()
	{
		if(shine == null)
		{
			// The shine is spawned once and reused, and it stays parked far off-map until a leader
			// exists.
			shine = SingletonBase<EffectController>.Instance.SpawnShine(new UnityEngine.Vector3(-9999.0f, -9999.0f, -9999.0f));
		}
		else
		{
			shine.transform.position = new UnityEngine.Vector3(-9999.0f, -9999.0f, -9999.0f);
		}

		base.OnLoadedMatch();
		
		leader = null;

    }

	public override void OnBeginMatch()
	{
		base.OnBeginMatch();
	}

	public override void Tick()
	{
		base.Tick();

        // base.Tick runs IsComplete first, which also copies scores into the primary variable.
        if (leader != null)
        {
            shine.transform.position = leader.GetPlayerPosition() + new UnityEngine.Vector3(0f, 0f, 1f);
        }
	}

    public override bool IsComplete()
    {
        return IsCompleteBasedOnScoreToWin();
    }

    public override bool OnHeartTargetHit(Player other, Player heartTarget)
    {
        if (!base.OnHeartTargetHit(other, heartTarget))
        {
            return false;
        }

        Player player = other;
        Player heartTargetPlayer = heartTarget;

        // this is the first hit
        if (heartTargetPlayer == leader || leader == null)
        {
            SetLeader(player);
        }

        // this player is the current leader, award points
        else if (player == leader)
        {
            // When a leader hits a teammate in team mode, no point is given and the hit is
            // reported as rejected.
            if (PlayerSettingsContainer.IsInTeamMode && PlayerSettingsContainer.AreSameTeam(player, heartTargetPlayer))
            {
                return false;
            }

            AwardPoint();
        }
        
        // Hits between two non-leaders are accepted without changing the score or the leader.
        return true;
    }

    private void AwardPoint()
    {
        if (leader != null)
        {
            if (PlayerSettingsContainer.IsInTeamMode)
            {
                foreach (Player p in PlayerSettingsContainer.GetTeamMates(leader))
                {
                    p.Score++;
                }
            }

            else
            {
                leader.Score++;
            }
        }
    }

    private void SetLeader(Player player)
    {
        if (leader != null)
        {
            leader.Shrink();
        }

        leader = player;
        leader.Grow();
    }

    public override Dictionary<int, int> ReportRanking()
    {
        return ScoreBasedRanking();
    }

	public override void ChooseAITarget(AIPlayer inAIPlayer)
    {
		bool isInTeamMode = PlayerSettingsContainer.IsInTeamMode;

		if (isInTeamMode)
		{
			// In team mode a leader on the AI's own team is not a target, so a random opponent is
			// picked instead.
			if (leader == null || PlayerSettingsContainer.AreSameTeam(inAIPlayer.MyPlayer, leader))
			{
                base.ChooseAITarget(inAIPlayer);
                return;
			}
			else
			{
				inAIPlayer.TargetObject = leader.gameObject;
			}
		}
        else if (leader != null && leader != inAIPlayer.MyPlayer)
        {
            inAIPlayer.TargetObject = leader.gameObject;
        }
        else
        {
            base.ChooseAITarget(inAIPlayer);
            return;
        }
  	}
}
