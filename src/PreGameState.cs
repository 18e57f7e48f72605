/*
 * Runs the lead-in to a match. Enter shows or resets the in-game GUIs, clears camera zones, starts
 * the respawn and camera-snap coroutines, raises the match-loaded notifications and picks music by
 * world category. Once the spawn coroutine's fade-in completes, StartCountdown can wait for the
 * pre-round visual, then shows "3" and starts a one-shot timer. Each time that timer finishes,
 * CountDownState steps through Two and One to Go, and the timer is rearmed between steps. At Go
 * the label hides, the pierce texts and game timer start, and the manager switches to GameScreen.
 */
using UnityEngine;
using System;
using System.Collections;

public class PreGameState : BaseScreen
{
	[SerializeField]
	private UILabel _CountdownLabel;

	[SerializeField]
	private BaseInGameGUI[] _InGameGUIs;

	[SerializeField]
	private PreRoundVisual _PreRoundVisual;
	
	public PierceText pierceText;
    public PierceText blastopusPierceText;

	public GameTimer gametimer;

	/// <summary>
	/// Added in InitializeState, and its TimerFinished handler drives the countdown, so it must
	/// exist before StartCountdown arms it.
	/// </summary>
	private IndependentTimer countDownTimer;

	/// <summary>
	/// Captured once, before any tween runs. Steps "2" and "1" restore the label to this scale
	/// before their ScaleFrom, so an interrupted tween does not shift the starting size.
	/// </summary>
	private Vector3 _OriginalScale;

    private CountDownState currentCountDownState;

    /// <summary>
    /// Seconds between countdown steps, just over one second each.
    /// </summary>
    private float timerDelay = 1.01f;

    /// <summary>
    /// Static events that any object can subscribe to. This one is raised in Enter after the
    /// current match type's own OnLoadedMatch hook.
    /// </summary>
    public static event MatchLoadedEventHandler OnLoadedMatch;
    public static event Action OnShowPierceText;

    public override void InitializeState()
    {
		countDownTimer = gameObject.AddComponent<IndependentTimer>();
		countDownTimer.TimerFinished += CountDownTimer_TimerFinished;

        // The countdown label stays hidden until StartCountdown turns it on.
        NGUITools.SetActive(_CountdownLabel.gameObject, false);
        pierceText.Hide();
        blastopusPierceText.Hide();
		
		_OriginalScale = _CountdownLabel.transform.localScale;

		foreach (BaseInGameGUI gui in _InGameGUIs)
		{
			gui.Initialize();
		}

        base.InitializeState();
    }

    private void SetCountdownTransition(GameObject countdownObject)
    {
        iTween.Stop(countdownObject);
        // Tweens from 1.3 times the current scale back to it over 0.3 s with an elastic ease, so a
        // label at scale 1 springs from 1.3 down to 1. ignoretimescale keeps the tween moving
        // whatever the time scale is.
        iTween.ScaleFrom(countdownObject, iTween.Hash("scale", countdownObject.transform.localScale * 1.30f, "time", .3,
            "easetype", iTween.EaseType.easeOutElastic, "ignoretimescale", true));
    }

	/// <summary>
	/// Each finish advances one step. Three and Two rearm the timer, but One does not, so the chain
	/// ends at Go; a finish while in Go matches no case and does nothing.
	/// </summary>
	private void CountDownTimer_TimerFinished()
	{
        switch (currentCountDownState)
        {
            case CountDownState.Three:
				SingletonBase<SFXManager>.Instance.PlaySound("SFX_2");
                currentCountDownState = CountDownState.Two;
				countDownTimer.StartTimer(timerDelay);
				_CountdownLabel.text = "2";
                _CountdownLabel.transform.localScale = _OriginalScale;
				SetCountdownTransition(_CountdownLabel.gameObject);
                break;

            case CountDownState.Two:
				SingletonBase<SFXManager>.Instance.PlaySound("SFX_1");
                currentCountDownState = CountDownState.One;
                countDownTimer.StartTimer(timerDelay);
				_CountdownLabel.text = "1";
                _CountdownLabel.transform.localScale = _OriginalScale;
				SetCountdownTransition(_CountdownLabel.gameObject);
                break;

            case CountDownState.One:
				SingletonBase<SFXManager>.Instance.PlaySound("SFX_Go");
                currentCountDownState = CountDownState.Go;
				NGUITools.SetActive(_CountdownLabel.gameObject, false);
                StartPierce();
                StartGameTimer();
                stateManager.ChangeState<GameScreen>();
                break;
        }
	}

    public override void Enter()
    {
        WiiUCameraManager.CheckMode();

        TargetFrameRateController.SetToPlatformVSync();

        PlayerSettingsContainer.ResetCostumesIfNotInDemo();

        foreach (BaseInGameGUI gui in _InGameGUIs)
        {
			// In BombAttack matches every GUI is reset instead of shown.
			if (!MatchTypeController.IsCurrentMatchType(MatchType.BombAttack))
			{
				gui.Show();
			}
			else
			{
				gui.Reset();
			}
        }

        if(gametimer != null)
            gametimer.Hide(false);

        SingletonBase<CameraController>.Instance.ClearAllCameraZones();
        base.Enter();
        
        //must be delayed cause any ninja ropes created for held characters must be looked up in a new frame.
        StartCoroutine(ClearAndSpawnPlayers());
        StartCoroutine(CRDelayedSnapToDestination());
        
        NGUITools.SetActive(_CountdownLabel.gameObject, false);

        // The match type's hook runs before the static OnLoadedMatch subscribers.
        MatchTypeController.CurrentMatchType.OnLoadedMatch();
        
        if (OnLoadedMatch != null)
        {
            OnLoadedMatch();
        }

        PlayMusic();
    }

    private IEnumerator ClearAndSpawnPlayers()
    {
        // Players are cleared now and spawned only after the end of the frame. They are then set
        // kinematic, and the fade-in callback is what starts the countdown.
        PlayerManager.ClearPlayers();

        yield return new WaitForEndOfFrame();

        PlayerManager.Spawn();
        StartCoroutine(PlayerManager.SetAllPlayersKinematic(true));
        SingletonBase<TransitionEffectScreen>.Instance.FadeIn(FadeInComplete);   
    }

    private void PlayMusic()
    {
        SetPlaylistType(SingletonBase<LevelManager>.Instance.CurrentLevel.WorldCategory);
    }

    private void SetPlaylistType(int worldCategory)
    {
        // Asteroids is the default, so world category 5, or any value other than 1 to 4 and 6,
        // also plays the Asteroids playlist.
        MusicPlaylistType playListType = MusicPlaylistType.Asteroids;
        switch(worldCategory)
        {
            case 1:
                playListType = MusicPlaylistType.Asteroids;
                break;

            case 2:
                playListType = MusicPlaylistType.Magnus;
                break;

            case 3:
                playListType = MusicPlaylistType.Spacetopus;
                break;

            case 4:
                playListType = MusicPlaylistType.NeoFlopicron;
                break;

            case 6:
                playListType = MusicPlaylistType.Forsaken;
                break;
        }

        SingletonBase<MusicPlayer>.Instance.StartPlaylist(playListType);
    }

    /// <summary>
    /// Static, yet started through this instance's StartCoroutine in Enter; it snaps the camera
    /// after waiting for the end of the frame.
    /// </summary>
    private static IEnumerator CRDelayedSnapToDestination()
    {
        yield return new WaitForEndOfFrame();

        SingletonBase<CameraController>.Instance.SnapToDestination();
    }

    /// <summary>
    /// Does nothing and does not call base.Exit.
    /// </summary>
    public override void Exit()
    {
    }

    private void FadeInComplete()
    {
		StartCoroutine(StartCountdown());
    }

    private IEnumerator StartCountdown()
    {
        if (MatchOptions.HasRounds)
        {
            // Waits for the duration that the pre-round visual's Show returns; if it returns 2,
            // the countdown starts 2 seconds later.
            yield return new WaitForSeconds(_PreRoundVisual.Show());
        }
		else
		{
		    // Without rounds, only one frame passes before the countdown.
		    yield return null;
		}

		// Time scale goes back to 1 before the first countdown step is shown.
		SingletonBase<TimeController>.Instance.SetTimeScale(1);

		NGUITools.SetActive(_CountdownLabel.gameObject, true);
		SingletonBase<SFXManager>.Instance.PlaySound("SFX_3");
		_CountdownLabel.text = "3";
        SetCountdownTransition(_CountdownLabel.gameObject);
        // The state is set to Three before the timer starts, so the first finish moves to Two.
        currentCountDownState = CountDownState.Three;
		countDownTimer.StartTimer(timerDelay);
    }

    private void StartGameTimer()
    {
        if (gametimer != null)
        {
            gametimer.StartTimer(true);
        }
    }

    /// <summary>
    /// Static subscribers are notified before both pierce texts are shown.
    /// </summary>
    public void StartPierce()
    {
        if (OnShowPierceText != null)
        {
            OnShowPierceText();
        }
        pierceText.ShowPierceText();
        blastopusPierceText.ShowPierceText();
    }

    /// <summary>
    /// Go is the end state: CountDownTimer_TimerFinished has no case for it.
    /// </summary>
    private enum CountDownState
    {
        Three,
        Two,
        One,
        Go
    }

    public delegate void MatchLoadedEventHandler();
}
