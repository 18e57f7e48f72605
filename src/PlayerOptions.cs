/*
 * Singleton reached through SingletonBase, holding play-mode flags, Inspector-set impact and
 * invulnerability values, and round settings.
 */
using UnityEngine;

public class PlayerOptions : SingletonBase<PlayerOptions>
{
	public bool IsInLocalPlay
	{
		get
		{
			return this.isInLocalPlay;
		}
		set
		{
			this.isInLocalPlay = value;
		}
	}

	/// <summary>
	/// IndependentTimer reads this when a countdown resumes from a pause.
	/// </summary>
	public bool IsInChallengeMode
	{
		get
		{
			return this.isInChallengeMode;
		}
		set
		{
			this.isInChallengeMode = value;
		}
	}

	public float SmallImpactAmount
	{
		get
		{
			return this.smallImpactAmount;
		}
	}

	public float LargeImpactAmount
	{
		get
		{
			return this.largeImpactAmount;
		}
	}

	public float InvulnerabilityTimer
	{
		get
		{
			return this.invulnerabilityTimer;
		}
	}

	public int WinCondition
	{
		get
		{
			return this.winCondition;
		}
		set
		{
			this.winCondition = value;
		}
	}

	/// <summary>
	/// Indexes a fixed four-element array, so valid indices are 0 to 3; every count starts at 0.
	/// </summary>
	public int PlayerWins(int i)
	{
		return this.playerWins[i];
	}

	public float RoundWinScreenTime
	{
		get
		{
			return this.roundWinScreenTime;
		}
	}

	[SerializeField]
	private float smallImpactAmount;

	[SerializeField]
	private float largeImpactAmount;

	[SerializeField]
	private float invulnerabilityTimer;

	private bool isInChallengeMode;

	private bool isInLocalPlay;

	private int winCondition = 1;

	private int[] playerWins = new int[4];

	private float roundWinScreenTime = 2.5f;
}
