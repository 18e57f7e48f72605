/*
 * A floating world-space label that registers itself as a round instance, grows, rises from
 * StartPosition by MoveAmt and fades out. It destroys itself when the fade completes.
 */
using UnityEngine;

public class PenaltyTime : MonoBehaviour 
{
	[HideInInspector]
	public Vector3 StartPosition;

	public float MoveAmt = 2f;

	public float TimeToMove = 3f;

	public float ScaleMultiplier = 2f;

	private WorldSpaceLabel label;

	private void Start()
	{
		WorldManager.Instance.AddRoundInstance(gameObject);
		iTween.ScaleTo(gameObject, iTween.Hash("scale", transform.localScale * ScaleMultiplier, "easetype", iTween.EaseType.easeOutCirc, "time", TimeToMove, "islocal", true));

		// The fade starts at 40% of TimeToMove and lasts 0.5s. With the default of 3 it runs from
		// 1.2s to 1.7s, so the object is destroyed before the 3s grow and rise tweens end.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f,
												"to", 0f,
												"easetype", iTween.EaseType.easeOutCirc,
												"time", .5f,
												"delay", TimeToMove * .4f,
												"onupdate", "AlphaUpdate",
												"oncomplete", "OnMoveComplete",
												"oncompletetarget", gameObject));

		iTween.ValueTo(gameObject, iTween.Hash("from", StartPosition,
		   										"to", StartPosition + new Vector3(0f, MoveAmt, 0f),
		   										"easetype", iTween.EaseType.easeOutCirc,
		   										"time", TimeToMove,
		   										"onupdate", "MoveUpdate"));

		label = GetComponent<WorldSpaceLabel>();
	}

	private void AlphaUpdate(float alpha)
	{
		UILabel label = GetComponent<UILabel>();
		GetComponent<UILabel>().color = new Color(label.color.r, label.color.g, label.color.b, alpha);
	}

	private void MoveUpdate(Vector3 newPosition)
	{
		label.SetWorldPosition(newPosition);
	}

	private void OnMoveComplete()
	{
		Destroy(gameObject);
	}
}
