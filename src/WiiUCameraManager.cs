using UnityEngine;

/// <summary>
/// What the Wii U GamePad screen shows. It mirrors the TV, except in a versus Heart Drop or Bomb
/// Attack match, where the GamePad holder plays the dropping side on the GamePad's own picture.
/// Display sources are numbered like WiiUCameraTarget: the TV's picture, then the GamePad's own.
/// </summary>
public static class WiiUCameraManager
{
	public static void CheckMode()
	{
		bool isGamePadPlayerMode = !SingletonBase<PlayerOptions>.Instance.IsInChallengeMode &&
			(MatchTypeController.IsCurrentMatchType(MatchType.HeartDrop) || MatchTypeController.IsCurrentMatchType(MatchType.BombAttack));

		SwitchGamepadSource(isGamePadPlayerMode ? WiiUCameraTarget.GamePad : WiiUCameraTarget.TV);
	}

	public static void SwitchGamepadSource(WiiUCameraTarget target)
	{
		if (target == WiiUCameraTarget.TV)
		{
			WiiUCore.gamePadSource = WiiUCore.tvSource;
		}
		else
		{
			WiiUCore.gamePadSource = (int)target;
		}
	}
}
