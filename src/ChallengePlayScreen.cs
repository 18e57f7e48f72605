/*
 * Drives a single challenge run. Enter resets and starts the timer, sets the medal times, builds
 * the match type with FinishedLevel as its completion callback, points every DamagePlayer at this
 * screen so hazard hits reach PenaltyHit, unlocks the first active player and listens for platform
 * overlays. Each UpdateState records ghost positions, checks for a pause and tests the match
 * conditions. Both finishing and dying set pauseLock. Once set, it blocks further finishes,
 * deaths, pauses and ghost recording until the next Enter. A finish saves the time and goes to
 * ChallengeResultsScreen, and a death fades out and restarts through ChallengePreGameState.
 */
using System.Collections;
using UnityEngine;

public class ChallengePlayScreen : BaseScreen 
{
    [SerializeField]
    private float _EndGameDelay = .5f;
    [SerializeField]
    private float deathRespawnTime = .8f;
    [SerializeField]
    private GameTimerChallengeMode _GameTimer;

    [SerializeField]
    private ChallengerTimerMedalTimes _ChallengeTimerMedalTimes;

    [SerializeField]
    private PenaltyController penaltyController;

    [SerializeField]
    private GameObject _CountdownParent;

    [SerializeField]
    private EndGameVisual _EndGameVisual;

    private GhostPlayerManager _GhostPlayerManager;

    private IChallengeMatchType matchType;

    private Player _ChallengePlayer;

    private bool pauseLock = false;

    
    public override void InitializeState()
    {
        // The death handler is attached in InitializeState rather than in Enter.
        PlayerManager.PlayerDied += PlayerManager_PlayerDied;
        _GhostPlayerManager = GetComponent<GhostPlayerManager>();

        base.InitializeState();
    }

    public override void Enter()
    {
        base.Enter();

        pauseLock = false;

        _GameTimer.ResetTime();
        _GameTimer.StartTimer(true);

        _ChallengeTimerMedalTimes.SetLevelMedalTimes(ChallengeLevelManager.CurrentLevelInformation.medalTimes);

        InitializeMatchType();
        SetupHazardReferences();
        InitializePlayer();
        PlatformOverlayController.RegisterOverlayEvent(OverlayToggle);
    }

    private void OverlayToggle(bool isToggled)
    {
        // A platform overlay opening mid-run pauses the game, unless the run has already ended.
        if (isToggled && !pauseLock)
            TryPause();
    }

    private void InitializeMatchType()
    {
        matchType = ChallengeLevelManager.GetCurrentMatchType();
        matchType.Initialize(FinishedLevel);
    }

    public void FinishedLevel()
    {
        // Finishing and dying both check and set pauseLock, so only the first of them in a run
        // takes effect.
        if (pauseLock)
            return;
        StartCoroutine(LevelCompleted());
    }

    private IEnumerator LevelCompleted()
    {
        // The timer stops before the time is saved, so the saved value is the final run time.
        _GameTimer.Stop();

        SaveTimes();
       
        pauseLock = true;
        PlayerManager.LockAllActivePlayers();

        LevelCompleteAchievementCheck();

        yield return new WaitForSeconds(_EndGameDelay);

        EndGameType endType = EndGameType.ObstacleComplete;

        if (ChallengeLevelManager.CurrentChallengeType == ChallengeModeType.Target)
        {
            endType = EndGameType.TargetComplete;
        }

        // The end-game visual's Show returns how long to wait before switching to the results
        // screen.
        yield return new WaitForSeconds(_EndGameVisual.Show(endType));

        _ChallengePlayer.LockControls = true;
        stateManager.ChangeState<ChallengeResultsScreen>();

    }

    private void LevelCompleteAchievementCheck()
    {
        if (_GhostPlayerManager.BeatFriendGhost())
        {
            Debug.Log("beat your friend's ghost - logging an achievement for it.");
            AchievementsController.SetAchievement(AchievementName.FriendlyRivalry);
        }

        if (_GhostPlayerManager.BeatYourGhost())
        {
            Debug.Log("beat your own ghost - logging an achievement for it.");
            AchievementsController.SetAchievement(AchievementName.Ghostbuster);
        }
    }

    private void SaveTimes()
    {
        float time = _GameTimer.GetTimeInSeconds();

        ChallengeScoreController.Instance.SaveCurrentLevelRunTime(time);
    }

    private void PlayerManager_PlayerDied(Player player)
    {
        if (pauseLock)
            return;

        // The lock is set right away, so a second death event during the respawn delay is ignored.
        pauseLock = true;

        StartCoroutine(CRPlayerDeath());
    }

    private IEnumerator CRPlayerDeath()
    {
        // The game timer keeps running during the respawn delay and stops only afterwards.
        yield return new WaitForSeconds(deathRespawnTime);

        _GameTimer.Stop();

        IncrementPlayerDeathCount();

        TransitionEffectScreen.Instance.FadeOut(FadeOutComplete_PlayerRespawn);
    }

    private void IncrementPlayerDeathCount()
    {
        AchievementsController.IncrementStatAchievement(StatName.DeathsInChallengeMode);

        AchievementsController.SaveStatAchievement(StatName.DeathsInChallengeMode);
        AchievementsController.StoreStats();
    }

    public void PenaltyHit(int penalty, Vector3 position)
    {
        _GameTimer.AddPenaltyTime(penalty);

        GameObject penaltyInstance = penaltyController.SpawnPenaltyTime(penalty, position);
        // The penalty popup is parented to this screen's transform.
        penaltyInstance.transform.parent = transform;
    }

    private void FadeOutComplete_PlayerRespawn()
    {
        stateManager.ChangeState<ChallengePreGameState>();
    }

    private void SetupHazardReferences()
    {
        DamagePlayer[] hazardArray = FindObjectsOfType<DamagePlayer>();

        foreach (DamagePlayer hazard in hazardArray)
        {
            hazard.ChallengePlayScreenReference = this;
        }
    }

    private void InitializePlayer()
    {
        // Only the first entry of ActivePlayers is the challenge player whose controls this screen
        // locks and unlocks.
        _ChallengePlayer = PlayerManager.ActivePlayers[0];

        if (PlayerManager.ActivePlayers.Count > 0 && _ChallengePlayer != null)
        {
            _ChallengePlayer.LockControls = false;
            _ChallengePlayer.ToggleKinematic(false);
        }
    }

    public override void UpdateState()
    {
        UpdateGhostPlayerManager();
        
        CheckForPause();

        matchType.CheckGameConditions();
       
        base.UpdateState();
    }

    private void CheckForPause()
    {
        if (pauseLock || PlatformOverlayController.IsOverlayOn)
            return;

        IPlayerControl pauser;

        // Both active and default controllers can pause, and the one that pressed is stored as
        // CurrentPausedController before the pause state is suspended over this one.
        if (PlayerControlManager.CheckActiveControlsAndDefaultControllers(playerControl => playerControl.CheckPauseButton(), out pauser))
        {
            PlayerControlManager.CurrentPausedController = pauser;
            TryPause();
        }
    }

    private void TryPause()
    {             
        // Suspending keeps this state alive underneath the pause screen, and Suspended and Resumed
        // lock or unlock the player and swap the overlay listener.
        stateManager.SuspendState<ChallengePauseScreen>();
    }

    public override void Suspended()
    {
        TargetFrameRateController.ResetVSyncCount();
        _ChallengePlayer.LockControls = true;
        // The overlay listener is removed while paused so that an overlay does not try to pause a
        // second time, and Resumed adds it back.
        PlatformOverlayController.UnregisterOverlayEvent(OverlayToggle);
        base.Suspended();
    }

    public override void Resumed()
    {
        TargetFrameRateController.SetToPlatformVSync();
        _ChallengePlayer.LockControls = false;
        PlatformOverlayController.RegisterOverlayEvent(OverlayToggle);
        base.Resumed();
    }

    void UpdateGhostPlayerManager()
    {
        if (pauseLock)
            return;

        _GhostPlayerManager.RecordAndUpdatePositions(_GameTimer);
    }

    public override void Exit()
    {
        TargetFrameRateController.ResetVSyncCount();
		_CountdownParent.SetActive (false);
        PlatformOverlayController.UnregisterOverlayEvent(OverlayToggle);
        
        AchievementsController.SaveStatAchievement(StatName.ShatteredBlockOfIce);
        
        _GameTimer.Hide(false);
		
        // The camera's orthographic size is set back to a fixed value when leaving the run.
        SetCameraSize(7.32f);
        
        MusicPlayer.Instance.StopSceneAmbience();
		
        base.Exit();
    }

    private void SetCameraSize(float cameraSize)
    {
        Camera.main.orthographicSize = cameraSize;
    }
}
