/*
 * Classifies a game object by the Player component, tag or layer found on it or on its root.
 */
using UnityEngine;


public static class StarwhalExtensions
{
	public static bool IsPlayer(this GameObject other)
	{
		// Checks the root so that a child collider of a player counts as the player.
		return other.transform.root.GetComponent<Player>() != null;
	}

	public static bool IsPlayerByTag(this GameObject other)
	{
		return other.transform.root.CompareTag("Player") || other.IsAIPlayer();
	}

	public static bool IsAIPlayer(this GameObject other)
	{
		return other.transform.root.CompareTag("AIPlayer");
	}

	public static bool IsBlastopusByLayer(this GameObject other)
	{
		// NameToLayer gives -1 for an unknown layer name, and no object's layer equals -1.
		return other.layer == LayerMask.NameToLayer("Blastopus");
	}
}
