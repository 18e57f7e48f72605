using UnityEngine;

/// <summary>
/// The backend references are serialized for assignment, but Awake hands none of them to
/// Leaderboard.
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
    }
}
