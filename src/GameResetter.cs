using UnityEngine;

public class GameResetter : SingletonBase<GameResetter>
{
	[SerializeField]
	private GameTimer		_GameTimer;
	[SerializeField]
	private GameObject		_MenuBackground;


	/// <summary>
	/// This method should only ever be called to reset the game while in game. If menu's or not-in-game cases exist, those cases
	/// have their own methods. This method's focus allows it to be kept minimal, and free of logic checks.
	/// </summary>
	public void Reset()
	{
		// The camera and time scale are restored first so that resetting objects does not run
		// while slowed or paused.
		CameraController.Reset();

		//Ensure Time Scale
		SingletonBase<TimeController>.Instance.SetTimeScale(1);

		// Players are cleared before the world and effects reset.
		PlayerManager.ClearPlayers();
		SingletonBase<WorldManager>.Instance.Reset();
		SingletonBase<EffectController>.Instance.Reset();

		//Call all registered reset methods
		SingletonBase<WorldManager>.Instance.ClearResetCollections();

		// Hides the timer for the next match.
		_GameTimer.Hide(true);
	}

	public void ResetLevelsToMenu()
	{
		SingletonBase<BackgroundManager>.Instance.ResetBackgroundCamera();
		SingletonBase<LevelManager>.Instance.HideCurrentLevel();

		SingletonBase<MusicPlayer>.Instance.StartPlaylist(MusicPlaylistType.Menus);

		_MenuBackground.SetActive(true);
	}

	/// <summary>
	/// In-game state is cleared before the menu level and music are restored.
	/// </summary>
	public void ResetFullGame()
	{
		Reset();
		ResetLevelsToMenu();
	}

	/// <summary>
	/// Clears only this challenge run's score, then resets players, the world and effects; the
	/// camera, time scale and timer are left as they are.
	/// </summary>
	public void ResetChallengeGame()
	{
		PlayerManager.ClearPlayers();
		SingletonBase<ChallengeScoreController>.Instance.ClearThisChallengeRun();
		SingletonBase<WorldManager>.Instance.Reset();
		SingletonBase<EffectController>.Instance.Reset();
	}
}
