/*
 * Pushes a child graphic away from a player inside this object's sphere trigger, and puts it back
 * at its start position when a collider leaves.
 */
using UnityEngine;

public class JellyBubble : MonoBehaviour
{
	private void Start()
	{
		this.radius = base.GetComponent<SphereCollider>().radius;
		this.originalPosition = base.transform.position;
		this.bubbleGraphic = base.transform.GetChild(0).gameObject;
	}

	private void Update()
	{
	}

	private void OnTriggerStay(Collider collider)
	{
		Vector3 graphicPosition = this.originalPosition;
		// Re-read every frame, so changes to the collider's radius, given in its local units, take
		// effect.
		this.radius = base.GetComponent<SphereCollider>().radius;
		if (collider.gameObject.IsPlayer())
		{
			Player player = collider.transform.root.GetComponent<Player>();
			Vector3 fromPlayer = this.originalPosition - player.GetPlayerPosition();
			if (fromPlayer.sqrMagnitude <= this.radius * this.radius)
			{
				// The push falls off with squared distance: radius 2 and player 1 away give (1 -
				// 1/4) * 0.5 = 0.375 units along the player-to-centre direction; z is then fixed
				// at 5.
				graphicPosition = this.originalPosition + fromPlayer.normalized * (1f - fromPlayer.sqrMagnitude / (this.radius * this.radius)) * 0.5f;
				graphicPosition = new Vector3(graphicPosition.x, graphicPosition.y, 5f);
			}
			// Outside the radius graphicPosition stays at the captured start position, undoing any
			// earlier push.
			this.bubbleGraphic.transform.position = graphicPosition;
		}
	}

	private void OnTriggerExit(Collider collider)
	{
		this.bubbleGraphic.transform.position = this.originalPosition;
	}

	private float radius;

	private Vector3 originalPosition;

	private GameObject bubbleGraphic;
}
