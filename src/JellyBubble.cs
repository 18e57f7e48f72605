using UnityEngine;

/// <summary>
/// Pushes the bubble graphic away from a player inside its trigger radius.
/// </summary>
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
		Vector3 vector = this.originalPosition;
		this.radius = base.GetComponent<SphereCollider>().radius;
		if (collider.gameObject.IsPlayer())
		{
			Player component = collider.transform.root.GetComponent<Player>();
			Vector3 a = this.originalPosition - component.GetPlayerPosition();
			if (a.sqrMagnitude <= this.radius * this.radius)
			{
				// Displacement shrinks from 0.5 at the centre to 0 at the rim; at half the radius
				// the squared ratio is 0.25, so the offset is 0.375.
				vector = this.originalPosition + a.normalized * (1f - a.sqrMagnitude / (this.radius * this.radius)) * 0.5f;
				// The graphic is pinned at z = 5 while displaced.
				vector = new Vector3(vector.x, vector.y, 5f);
			}
			this.bubbleGraphic.transform.position = vector;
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
