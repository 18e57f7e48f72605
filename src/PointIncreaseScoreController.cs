/*
 * Scores a match where the Narwhal side gains one point on each timer tick, and only the Gamepad
 * side can gain points through IncreasePoints. MatchStarted starts the repeating tick and
 * MatchEnded stops it. A tick arriving after the match ended is ignored and not restarted.
 */
using UnityEngine;

public class PointIncreaseScoreController : BaseScoreController {
	const int _PointIncreaseAmount = 1;

	[SerializeField] private float _TimeBetweenNarwhalPoints = 5f;

	IndependentTimer _TickTimer;
	bool _IsCurrentMatch;
	
	protected override void Start(){
		_TickTimer = gameObject.AddComponent<IndependentTimer>();
		_TickTimer.TimerFinished += TickTimerFinished;
		base.Start();
	}

	private void TickTimerFinished() {
		if (!_IsCurrentMatch) {
			return;
		}
		Tick();
		_TickTimer.StartTimer();
	}

	public override void MatchStarted(){
		_IsCurrentMatch = true;
		_TickTimer.StartTimer(_TimeBetweenNarwhalPoints);
		base.MatchStarted();
	}

	public override void MatchEnded() {
		_IsCurrentMatch = false;
		_TickTimer.StopTimer();
		base.MatchEnded();
	}

	void Tick(){
		_CurrentScores[HeartDropPlayerPointType.Narwhal] += _PointIncreaseAmount;
		OnScoreChanged(HeartDropPlayerPointType.Narwhal, _PointIncreaseAmount);
	}

	public override void IncreasePoints(HeartDropPlayerPointType playerPointType, int pointsAmount){
		// Narwhal results from hearts are dropped here, since narwhal points come only from ticks.
		if (playerPointType == HeartDropPlayerPointType.Gamepad) {
			_CurrentScores[playerPointType] += pointsAmount;
			OnScoreChanged(playerPointType, pointsAmount);
		}
	} 
}
