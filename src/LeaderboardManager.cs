/*
 * On Awake, picks the serialized backend that matches the current platform and hands it to
 * Leaderboard.Initialize; PS3 and PS4 share one. Any other platform leaves Leaderboard without a
 * backend, so IsConnected stays false and its calls return early.
 */
using UnityEngine;

/// <summary>
/// Hands the current platform's backend to Leaderboard; platforms without one get none.
/// </summary>
public class LeaderboardManager : MonoBehaviour 
{
	[SerializeField]
	private LeaderboardBase _SteamLeaderboard = null;
	[SerializeField]
    private PSLeaderboard _PSLeaderboard = null;
	[SerializeField]
	private XboxOneLeaderboard _XBOLeaderboard = null;

    void Awake()
    {
        switch (PlatformController.GetCurrentPlatform())
        {
            case CustomRuntimePlatforms.Standalone: Leaderboard.Initialize(_SteamLeaderboard); break;
            case CustomRuntimePlatforms.PS3:
            case CustomRuntimePlatforms.PS4: Leaderboard.Initialize(_PSLeaderboard); break;
            case CustomRuntimePlatforms.XBox: Leaderboard.Initialize(_XBOLeaderboard); break;
        }
    }
}
