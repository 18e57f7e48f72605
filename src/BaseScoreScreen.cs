/*
 * Runs the end-of-match score state. Enter plays the round-over sound and summary music, stores
 * stats, saves, and starts a coroutine. That coroutine hides everything, waits 0.4 s, starts a 1 s
 * reset timer, locks every active and defeated player, scales the overlay in, then shows results,
 * top labels and confetti. When the timer finishes, UpdateState lets a continue press reset the
 * screen and suspend into ScoreScreenMenu. Subclasses fill the show, hide and reset result hooks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseScoreScreen : BaseScreen
{
	[SerializeField] protected GameObject _Overlay = null;
	[SerializeField] GameObject[] _TopLabelsContainers = null;
	[SerializeField] GameObject _Confetti = null;

	private bool _CanReset = false;
	bool _IsInTransition = false;
	/// <summary>
	/// Created in Start; its finish is the only thing in this class that sets _CanReset.
	/// </summary>
	private IndependentTimer _ResetTimer = null;

	void Start()
	{
		_ResetTimer = gameObject.AddComponent<IndependentTimer>();
		_ResetTimer.TimerFinished += ResetTimerFinished;
	}
	
	void ResetTimerFinished()
	{
		_CanReset = true;
	}
	
	public override void Enter()
	{
		SingletonBase<SFXManager>.Instance.PlaySound("SFX_RoundOver", 1f, false);
		SingletonBase<MusicPlayer>.Instance.StartPlaylist(MusicPlaylistType.SummaryScreen);
		
		// Cleared on every entry so a new visit accepts a continue press.
		_IsInTransition = false;
		SaveStats();
		base.Enter();
		UserSaving.Save();
		
		GameWon();
	}
	
	/// <summary>
	/// The overlay grows from zero to its own scale over the returned 0.4 s, and StartWinScreen
	/// waits that long before showing results.
	/// </summary>
	float ShowOverlay()
	{
		var overlayDelay = 0.4f;
		_Overlay.SetActive(true);
		var hash = iTween.Hash("scale", new Vector3(0f, 0f, 0f), 
			"time", overlayDelay, 
			"easetype", iTween.EaseType.linear,
			"ignoretimescale", true);
		iTween.ScaleFrom(_Overlay, hash);
		return overlayDelay;
	}
	
	void LockPlayerControls()
	{
		foreach (var player in PlayerManager.ActiveAndDefeatedPlayers) {
			player.LockControls = true;
		}
	}
	
	public void GameWon()
	{
		StartCoroutine(StartWinScreen());
	}
	
	IEnumerator StartWinScreen()
	{
		// Hidden first so objects left from an earlier visit are gone before the reveal.
		HideScreen();
		
		yield return new WaitForSeconds(0.4f);
		
		// Continue is accepted 1 s after this: results appear about 0.8 s after Enter, and presses
		// count from about 1.4 s.
		_ResetTimer.StartTimer(1f);
		
		LockPlayerControls();
		yield return new WaitForSeconds(ShowOverlay());

		ShowResultObjects();
		
		SetTopLabelsState(true);
		
		SetConfettiState(true);
	}

	protected virtual void ShowResultObjects() { }
	protected virtual void HideResultObjects() { }
	protected virtual void ResetResultObjects() { }

	/// <summary>
	/// Round-based matches rank by round wins; otherwise the current match type reports its own
	/// ranking.
	/// </summary>
	protected Dictionary<int,int> GetRankings()
	{
		if (MatchOptions.HasRounds) {
			return RoundWinController.GetRankings();
		}
		return MatchTypeController.CurrentMatchType.ReportRanking();
	}
			
	/// <summary>
	/// Clearing _CanReset means the timer must finish again before the next continue.
	/// </summary>
	public void Reset()
	{
		HideScreen();
		_CanReset = false;
	}

	private void HideScreen()
	{
		_Overlay.SetActive(false);
		SetTopLabelsState(false);
		SetConfettiState(false);
		
		HideResultObjects();
	}

	void SetConfettiState(bool isEnabled)
	{
		if (null == _Confetti) {
			return;
		}
		_Confetti.SetActive(isEnabled);
	}

	void SetTopLabelsState (bool isEnabled)
	{
		if (null != _TopLabelsContainers) {
			foreach (var t in _TopLabelsContainers) {
				t.SetActive(isEnabled);
			}
		}
	}

	/// <summary>
	/// Each entry counts one versus round. MineAllMine is set only for a HeartThrob match with a
	/// single capture, and StoreStats runs last.
	/// </summary>
	void SaveStats()
	{
		Debug.Log("*Saving stats*");
		AchievementsController.IncrementStatAchievement(StatName.RoundsOfVersusMode);
		AchievementsController.SaveStatAchievement(StatName.RoundsOfVersusMode);
		
		if (MatchTypeController.IsCurrentMatchType(MatchType.HeartThrob)) {
			var heartThrob = MatchTypeController.CurrentMatchType as MatchTypeHeartThrob;
			if (heartThrob.HadOnlyOneCapture) {
				AchievementsController.SetAchievement(AchievementName.MineAllMine);
			}
		}
		
		AchievementsController.StoreStats();
	}
	
	public override void Exit()
	{
		SingletonBase<WorldManager>.Instance.Reset();
		ResetResultObjects();
		
		base.Exit();
	}
	
	/// <summary>
	/// Resets the screen, advances the music, clears the transition flag and moves to PreGameState.
	/// </summary>
	void FadeOutComplete()
	{
		Reset();
		SingletonBase<MusicPlayer>.Instance.SwitchToNextSong();
		_IsInTransition = false;
		stateManager.ChangeState<PreGameState>();
	}
	
	public override void UpdateState()
	{
		if (_CanReset && !PlatformOverlayController.IsOverlayOn) {
			foreach (var control in PlayerControlManager.ActivePlayerControls) {
				// Every active controller is checked; the first press in a frame reaches the reset
				// and suspend, later ones find the transition started.
				if (control.CheckContinueButton() && !_IsInTransition) {
					Reset();
					_IsInTransition = true;
					
					stateManager.SuspendState<ScoreScreenMenu>();
				}
			}
		}

		base.UpdateState();
	}
}
