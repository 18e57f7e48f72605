/*
 * Keeps a current and a maximum score for the Narwhal and Gamepad sides, and raises ScoreChanged
 * when points are added; each subclass decides in IncreasePoints which points count. Start and
 * MatchStarted both zero the current scores. SetupMaxScores must be called before IsFinalScore or
 * GetMaxScore, because both read _MaxScores by key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class BaseScoreController : MonoBehaviour {
	protected Dictionary<HeartDropPlayerPointType, int> _MaxScores = new Dictionary<HeartDropPlayerPointType, int>();
	protected Dictionary<HeartDropPlayerPointType, int> _CurrentScores = new Dictionary<HeartDropPlayerPointType, int>();
	public event Action<HeartDropPlayerPointType, int> ScoreChanged;

	protected virtual void Start() {
		Reset();
	}

	/// <summary>
	/// Assigning rather than adding means both keys exist afterwards, so GetCurrentScore and the +=
	/// in subclasses can index them.
	/// </summary>
	public virtual void Reset() {
		_CurrentScores[HeartDropPlayerPointType.Narwhal] = 0;
		_CurrentScores[HeartDropPlayerPointType.Gamepad] = 0;
	}

	/// <summary>
	/// Item1 is the Gamepad maximum and Item2 the Narwhal maximum, so callers must build the tuple
	/// in that order.
	/// </summary>
	public void SetupMaxScores(Tuple<int, int> maxScores) {
		_MaxScores[HeartDropPlayerPointType.Gamepad] = maxScores.Item1;
		_MaxScores[HeartDropPlayerPointType.Narwhal] = maxScores.Item2;
	}

	public virtual void MatchStarted() {
		Reset();
	}

	public virtual void MatchEnded() {}

	protected virtual void OnScoreChanged(HeartDropPlayerPointType playerPointType, int pointsAmount){
		if (ScoreChanged != null) {
			ScoreChanged(playerPointType, pointsAmount);
		}
	} 

	/// <summary>
	/// True once the side reaches or passes its maximum, e.g. 12 against a maximum of 10.
	/// </summary>
	public bool IsFinalScore(HeartDropPlayerPointType playerPointType){
		return _CurrentScores[playerPointType] >= GetMaxScore(playerPointType);
	}

	public int GetCurrentScore(HeartDropPlayerPointType playerPointType){
		return _CurrentScores[playerPointType];
	}

	public int GetMaxScore(HeartDropPlayerPointType playerPointType){
		return _MaxScores[playerPointType];
	}

	public abstract void IncreasePoints(HeartDropPlayerPointType playerPointType, int pointsAmount);



} 
