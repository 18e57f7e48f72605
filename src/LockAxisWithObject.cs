/*
 * Each frame moves this object to a target's position on every unlocked axis and leaves locked
 * axes where they are. The target is the first active player when FollowPlayer is set, else
 * ObjectToFollow, else the world origin.
 */
using UnityEngine;

public class LockAxisWithObject : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		if (this.targetPlayer == null && this.FollowPlayer)
		{
			if (PlayerManager.ActivePlayers.Count == 0)
			{
				return;
			}
			// Chosen once and cached; later changes to the active list are not picked up while the
			// reference is non-null.
			this.targetPlayer = PlayerManager.ActivePlayers[0];
		}
		Vector3 targetPosition = Vector3.zero;
		if (this.ObjectToFollow != null)
		{
			targetPosition = this.ObjectToFollow.transform.position;
		}
		if (this.targetPlayer != null)
		{
			targetPosition = this.targetPlayer.GetPlayerPosition();
		}
		float x = (!this.LockXAxis) ? targetPosition.x : base.transform.position.x;
		float y = (!this.LockYAxis) ? targetPosition.y : base.transform.position.y;
		float z = (!this.LockZAxis) ? targetPosition.z : base.transform.position.z;
		base.transform.position = new Vector3(x, y, z);
	}

	public GameObject ObjectToFollow;

	public bool LockXAxis;

	public bool LockYAxis;

	public bool LockZAxis;

	public bool FollowPlayer;

	private Player targetPlayer;
}
