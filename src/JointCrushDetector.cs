/*
 * Each frame in challenge mode, measures how far this joint's anchor has drifted from its
 * connected body and, past crushCutoff, deals lethal damage to the Player on the root object.
 */
using UnityEngine;

public class JointCrushDetector : MonoBehaviour
{
	#region Members
	[SerializeField]

	private bool debugValues;

	[SerializeField]

	private float crushCutoff = 1.3f; // this should never happen unless the HeartTarget gets caught weirdly

	private CharacterJoint joint;

	private Player player;
	#endregion Members

	#region Unity Events 
	void Start()
	{
		joint = GetComponent<CharacterJoint>();
		player = transform.root.GetComponent<Player>();
	}

	void Update()
	{
		if (joint == null || !PlayerOptions.Instance.IsInChallengeMode)
		{
			return;
		}

		// The anchor is in local space, so it is converted to world space before measuring against
		// the connected body's world position.
		Vector3 anchorPosition = transform.TransformPoint(joint.anchor);
		float distance = Vector3.Distance( anchorPosition, joint.connectedBody.transform.position);
		if (debugValues)
		{
			Debug.Log("Joint " + name + " has connected body with distance: " + distance + " anchorPosition: " + anchorPosition);
		}

		if (distance > crushCutoff)
		{
			if (debugValues)
			{
				Debug.Log("Joint " + name + " getting crushed with value " + distance);
			}
			// Damage of -1 bypasses the invulnerability check in TakeDamage, and HeartHit turns it
			// into the player's remaining lives.
			player.TakeDamage(player.transform.position, -1, false);
		}
	}
	#endregion Unity Events
}
