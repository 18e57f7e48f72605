using UnityEngine;

/// <summary>
/// The heart of a narwhal: a trigger that another narwhal's tusk pierces; the current match type
/// rules what the hit costs or scores. Hazards aimed at hearts arrive as the ProjectileHit message.
/// </summary>
public class HeartTarget : MonoBehaviour
{
	[SerializeField]
	private HeartCrack _HeartCrack;

	private Player _PlayerParent;

	public void SetPlayerParent(Player player)
	{
		_PlayerParent = player;

		if (_HeartCrack == null)
		{
			_HeartCrack = player.GetComponentInChildren<HeartCrack>();
		}
	}

	public void PlayHeartCrack()
	{
		if (_HeartCrack != null)
		{
			_HeartCrack.Play();
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (!IsTusk(other) || !CanBeHit())
		{
			return;
		}

		// Only the tusk of a player in the match counts, and never the victim's own.
		Player attacker;
		if (!PlayerManager.TryGetPlayerFromCollider(other, out attacker) || attacker == _PlayerParent || attacker.IsDefeated)
		{
			return;
		}

		MatchTypeBase matchType = MatchTypeController.CurrentMatchType;
		if (matchType == null)
		{
			return;
		}

		// Asked before the hit, so the hit that ends the match can still slow time.
		bool slowDownTime = matchType.OnHeartSlowDown(attacker, _PlayerParent);
		// Played before the hit is reported: the report may switch this heart off (Heart Throb
		// passes the gauntlet to the attacker).
		PlayHeartCrack();
		if (!matchType.OnHeartTargetHit(attacker, _PlayerParent))
		{
			return;
		}

		_PlayerParent.StartInvulnerablilityTimer();
		SingletonBase<CameraController>.Instance.Shake(0.3f);
		_PlayerParent.SetControllerVibrate(0.3f, 0.7f, 0.3f);

		if (slowDownTime)
		{
			SingletonBase<TimeController>.Instance.SlowDownTime();
		}

		if (MatchTypeController.IsCurrentMatchType(MatchType.LastManStanding))
		{
			AchievementsController.IncrementStatAchievement(StatName.HeartHit);
		}
	}

	/// <summary>
	/// DamagePlayer sends its damage (an int) and Laser a DamageKind, which costs one life. In a
	/// challenge the player takes the damage; in versus the match type rules it as a hazard hit.
	/// </summary>
	private void ProjectileHit(object damage)
	{
		int damageAmount = damage is int ? (int)damage : 1;
		if (_PlayerParent == null || _PlayerParent.IsDefeated || (_PlayerParent.IsInvulnerable && damageAmount >= 0))
		{
			return;
		}

		if (SingletonBase<PlayerOptions>.Instance.IsInChallengeMode)
		{
			_PlayerParent.TakeDamage(transform.position, damageAmount, true);
		}
		else
		{
			MatchTypeController.CurrentMatchType.OnPlayerHitHazard(_PlayerParent);
			_PlayerParent.StartInvulnerablilityTimer();
		}

		PlayHeartCrack();
	}

	private bool CanBeHit()
	{
		return _PlayerParent != null && !_PlayerParent.IsDefeated && !_PlayerParent.IsInvulnerable;
	}

	private static bool IsTusk(Collider other)
	{
		return other.CompareTag("Spear") || other.name == "collisionspot";
	}
}
