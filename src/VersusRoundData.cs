/*
 * Keeps a snapshot of one round. The constructor copies the primary and secondary values into new
 * ScoreScreenVariable instances, so later changes to the live variables leave the snapshot
 * unchanged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VersusRoundData
{
	private ScoreScreenVariable _PrimaryScores;
	private ScoreScreenVariable _SecondaryScores;
	private IEnumerable<int> _WinnerPlayerIndices;

	public VersusRoundData(ScoreScreenVariable primaryScore, ScoreScreenVariable secondaryScore, IEnumerable<int> winnerIndices)
	{
		// Only the values are copied; the display key and sprite of the new instances stay unset.
		_PrimaryScores = new ScoreScreenVariable(primaryScore.GetValues());
		_SecondaryScores = new ScoreScreenVariable(secondaryScore.GetValues());
		// The enumerable is stored as passed, so a deferred query would be re-evaluated on each
		// read.
		_WinnerPlayerIndices = winnerIndices;
	}

	public IEnumerable<int> WinnerPlayerIndices {
		get { return _WinnerPlayerIndices; }
	}

	public ScoreScreenVariable PrimaryScores {
		get { return _PrimaryScores; }
	}

	public ScoreScreenVariable SecondaryScores {
		get { return _SecondaryScores; }
	}
} // END CLASS: VersusRoundData
