/*
 * Holds match settings in static properties; HasRounds needs at least two rounds, so the default 0
 * reads false.
 */
using UnityEngine;

public class MatchOptions : MonoBehaviour
{
	public static MatchType CurrentMatchType { get; set; }

	public static int GameTimeOption { get; set; }

	public static int GameLives { get; set; }

	public static int ScoreToWin { get; set; }

	public static int Rounds { get; set; }

	public static bool HasRounds
	{
		get
		{
			return MatchOptions.Rounds > 1;
		}
	}
}
