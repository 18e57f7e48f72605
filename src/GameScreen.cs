/*
 * Runs a local match. Enter unlocks return navigation on the select screens, prepares the timer,
 * starts the match type, raises OnBeginMatch and allows pausing after 0.65s. A round ends when the
 * match type reports done or the timer runs out. MatchFinished then locks players, updates round
 * wins and goes to RoundWinScreen, or, once the match is won, shows the end visual and moves to a
 * score or win screen. Suspended and Resumed pause and continue the match around an overlaid
 * screen, while Exit saves stats and quits the match.
 */
using UnityEngine;

using System.Collections;

public class GameScreen : BaseScreen
{
	[SerializeField]
	private GameTimer gameTimer;
	[SerializeField]
	private UnityEngine.GameObject pierceText;
	[SerializeField] private float _EndGameDelay = 0.5f;
	
	[SerializeField] private BaseInGameGUI[] _InGameGUIs;
	[SerializeField] private ModeSelect _ModeSelect;
	[SerializeField] private LevelSelect _LevelSelect;
	[SerializeField] private EndGameVisual _EndGameVisual;
	/// <summary>
	/// Set when one active player is left (outside BombAttack) or when the timer finishes. While
	/// set, it blocks further defeats and timer handling until Enter clears it.
	/// </summary>
	private bool _IsRoundFinished;
	private bool _IsPauseLocked = true;	// Need to lock the game screen for a little bit until everything settles
	
	public static event MatchBeginEventHandler OnBeginMatch;
	
	public static event System.Action OnMatchEnded;
	
	public delegate void MatchBeginEventHandler();
	
	public override void InitializeState()
	{
		PlayerManager.PlayerAdded += PlayerManager_PlayerAdded;
		PlayerManager.PlayerRemoved += PlayerManager_PlayerRemoved;
		base.InitializeState();
	}

	public override void Enter()
	{
		// Setup so players can return
		if(_ModeSelect != null)
		{
			_ModeSelect.AllowResetOfScreen = true;
		}
		
		if(_LevelSelect != null)
		{
			_LevelSelect.AllowResetOfScreen = true;
		}
		
		_IsPauseLocked = true;
		
		if(MatchOptions.GameTimeOption != -1)
		{
			gameTimer.gameObject.SetActive(true);
		}
		
		if( gameTimer != null)
		{
			gameTimer.SetParent(this);
		}
		
		_IsRoundFinished = false;
		
		base.Enter ();
		
		MatchTypeController.CurrentMatchType.OnBeginMatch();
		if(OnBeginMatch != null)
		{
			OnBeginMatch();
		}
	
		StartCoroutine(PlayerManager.SetAllPlayersKinematic(false));
	
		SingletonBase<PlayerOptions>.Instance.IsInLocalPlay = true;
		
		gameTimer.SetupLevelLabel();
		// Pause requests, including those from the overlay, are ignored until this coroutine
		// clears the lock 0.65s later.
		StartCoroutine(CRDelayPauseLock());

		// Subscribed here and removed in Exit. The overlay callback is also dropped in Suspended
		// and restored in Resumed.
		MatchTypeBase.OnMatchTypeDone += OnGameTypeIsDone;
		PlatformOverlayController.RegisterOverlayEvent(OverlayToggle);
		// In BombAttack the in-game GUIs are shown on every Enter.
		if(MatchTypeController.IsCurrentMatchType(MatchType.BombAttack))
		{
			foreach( BaseInGameGUI gui in _InGameGUIs )
			{
				gui.Show();
			}
		}
	}
	
	void OverlayToggle(bool isToggled)
	{
		// Hacky fix, but if you bring up the overlay on the pause menu it'll return
		// to gameplay.
		
		if(isToggled && !_IsPauseLocked)
		{
			// Opening the platform overlay while unlocked takes the same path as the pause button,
			// so it suspends into PauseScreen when pausing is allowed.
			ExitStatePressed();
		}
	}
	
	System.Collections.IEnumerator CRDelayPauseLock()
	{
		yield return new WaitForSeconds(0.65f);
		_IsPauseLocked = false;
	}

	public override void Exit()
	{
		TargetFrameRateController.ResetVSyncCount();
	
		SaveStats();
		
		GameFinished();
		
		// When the match is won, Exit disables the GUIs at once, whereas MatchFinished uses their
		// delayed Hide.
		if( RoundWinController.HasMatchBeenWon())
		{
			foreach( BaseInGameGUI gui in _InGameGUIs )
			{
				gui.ForceHide();
			}
		}
	
		MatchTypeBase.OnMatchTypeDone -= OnGameTypeIsDone;
		PlatformOverlayController.UnregisterOverlayEvent(OverlayToggle);
		
		SingletonBase<MusicPlayer>.Instance.StopSceneAmbience();
		base.Exit();
	}

	static void SaveStats()
	{
		AchievementsController.SaveStatAchievement(StatName.ShatteredBlockOfIce);
		if(MatchTypeController.IsCurrentMatchType(MatchType.LastManStanding))
		{
			AchievementsController.SaveStatAchievement(StatName.HeartHit);
		}
		if(MatchTypeController.IsCurrentMatchType(MatchType.ScoreAttack))
		{
			AchievementsController.SaveStatAchievement(StatName.PointInScoreAttack);
		}
	}
	
	
	void GameFinished()
	{
		if( pierceText != null)
		{
			NGUITools.SetActive(pierceText.gameObject, false);
		}
		
		gameTimer.Stop();
		gameTimer.Hide(true);

		MatchTypeController.QuitCurrentMatch();
		
		SingletonBase<PlayerOptions>.Instance.IsInLocalPlay = false;
	}

	// Don't use this to transition to another state
	// use it only to Exit and Enter the same state.
	public override void Suspended()
	{
		TargetFrameRateController.ResetVSyncCount();
	
		if( pierceText != null)
		{
			NGUITools.SetActive(pierceText.gameObject, false);
		}
		
		Hide();
		PlatformOverlayController.UnregisterOverlayEvent(OverlayToggle);
		SingletonBase<PlayerOptions>.Instance.IsInLocalPlay = false;
		
		MatchTypeController.SuspendCurrentMatch();
		
		base.Suspended();
	}
	
	public override void Resumed()
	{
		TargetFrameRateController.SetToPlatformVSync();
	
		SingletonBase<PlayerOptions>.Instance.IsInLocalPlay = true;
		PlatformOverlayController.RegisterOverlayEvent(OverlayToggle);
		
		// Need to resume game timer, if it had one.
		MatchTypeController.ResumeCurrentMatch();
		
		Show();
	}
	
	public override void UpdateState()
	{
		if(PlatformOverlayController.IsOverlayOn)
		{
			// Do not actually do anything in an overlay is active
			return;
		}

		IPlayerControl outPlayerControl;
		if(PlayerControlManager.CheckActiveControlsAndDefaultControllers(
			playerControl => playerControl.CheckPauseButton(), out outPlayerControl))
		{
			PlayerControlManager.CurrentPausedController = outPlayerControl;
			ExitStatePressed();
		}
		
		DebugKeys();
	}
	
	void OnGameTypeIsDone()
	{
		// Done events that arrive while this screen's object is inactive are ignored.
		if(gameObject.activeSelf)
		{
			StartCoroutine(MatchFinished(EndGameType.GameFinished));
		}
	}
	
	void DebugKeys()
	{
	}

	public override void ExitStatePressed ()
	{
		if(_IsPauseLocked)
		{
			return;
		}
		
		if(GameOptions.AllowPause)
		{
			stateManager.SuspendState<PauseScreen>();
		}
		
		base.ExitStatePressed ();
	}
	
	public void PlayerDefeated(Player playerToRemove)
	{
		if(_IsRoundFinished)
		{
			return;
		}
	
		PlayerManager.RemovePlayer(playerToRemove);
	
		// With one player left the round is marked finished here. The match end itself starts only
		// from the match type's done event or the timer, and BombAttack never finishes a round
		// this way.
		if(PlayerManager.ActivePlayers.Count == 1 
			&& !MatchTypeController.IsCurrentMatchType(MatchType.BombAttack))
		{
			_IsRoundFinished = true;
		}
	}
	
	System.Collections.IEnumerator MatchFinished(EndGameType endGameCondition = EndGameType.GameFinished)
	{
		if(OnMatchEnded != null)
		{
			OnMatchEnded();
		}
		
		// Pausing stays locked for the rest of the end sequence.
		_IsPauseLocked = true;
		
		RoundWinController.MatchFinished();
		
		PlayerManager.LockAllActivePlayers();
		PlayerManager.SetAllPlayersInvulnerable();
		MatchTypeController.CurrentMatchType.IsDone = true;
		
		yield return new WaitForEndOfFrame();
		
		GameFinished();
		
		if( RoundWinController.HasMatchBeenWon())
		{
			foreach( BaseInGameGUI gui in _InGameGUIs )
			{
				gui.Hide();
			}
		}
		
		if( MatchOptions.HasRounds )
		{
			foreach( BaseInGameGUI gui in _InGameGUIs )
			{
				gui.UpdateRoundWins();
			}
		}
		
		yield return new WaitForSeconds(_EndGameDelay);
		
		// Go to Round Win Screen
		if( !RoundWinController.HasMatchBeenWon())
		{
			stateManager.ChangeState<RoundWinScreen>();
			yield break;
		}
		
		// With rounds, the end visual always gets MatchFinished, so a timeout in a multi-round
		// match is shown as a match finish.
		if(MatchOptions.HasRounds)
		{
			endGameCondition = EndGameType.MatchFinished;
		}
	
		// Show's return value is used as the wait, in seconds, before the screen changes.
		yield return new WaitForSeconds(_EndGameVisual.Show(endGameCondition));
		ChangeToWinScreeen();
	}
	
	void ChangeToWinScreeen()
	{
		if(MatchTypeController.IsCurrentMatchType(MatchType.HeartDrop)
			|| MatchTypeController.IsCurrentMatchType(MatchType.BombAttack))
		{
			stateManager.ChangeState<HeartDropScoreScreen>();
		} 
		else
		{
			stateManager.ChangeState<VersusWinScreen>();
		}
		
	}
	
	void PlayerManager_PlayerAdded(Player player)
	{
		// Don't want to end the challenge gametype when we die. To continue on the next level
		if(!SingletonBase<PlayerOptions>.Instance.IsInChallengeMode)
		{
			player.PlayerDefeatedEvent += Player_PlayerDefeated;
		}
	}
	
	void PlayerManager_PlayerRemoved(Player player)
	{
		// Don't want to end the challenge gametype when we die. To continue on the next level
		if(!SingletonBase<PlayerOptions>.Instance.IsInChallengeMode)
		{
			player.PlayerDefeatedEvent -= Player_PlayerDefeated;
		}
	}
	
	void Player_PlayerDefeated(Player player)
	{
		PlayerDefeated(player);
	}
	
	public void GameTimer_TimerFinished()
	{
		if(_IsRoundFinished)
		{
			return;
		}
	
		_IsRoundFinished = true;
		// The match type decides whether the timeout ends the match. When it returns false, no
		// MatchFinished starts, but the round stays marked finished.
		if(MatchTypeController.CurrentMatchType.OnGameTimerFinished(stateManager))
		{
			StartCoroutine(MatchFinished(EndGameType.Timeout));
		}
	}
	
	public override void Show ()
	{
		// Don't use the base.Show() here because we don't want to reset the labelVisuals when resuming
		NGUITools.SetActive(this.gameObject, true);
	}
	
	public override void Hide ()
	{
		base.Hide ();
	}
}
