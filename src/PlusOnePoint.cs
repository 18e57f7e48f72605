/*
 * Moves this sprite by MoveAmt on y over TimeToMove, destroys it when the move completes, and
 * fades its alpha from 1 to 0 along the way.
 */
using UnityEngine;

public class PlusOnePoint : MonoBehaviour 
{
	public float MoveAmt = -2f;

	public float TimeToMove = 3f;

	private void Start()
	{
		iTween.MoveTo(gameObject, iTween.Hash("position", transform.position + new Vector3(0f, MoveAmt, 0f), "easetype", iTween.EaseType.easeOutCirc, "time", TimeToMove, "islocal", true, "oncomplete", "OnMoveComplete", "oncompletetarget", gameObject));
		// The fade starts at 40% of TimeToMove and lasts 0.5s, so with the default of 3 it runs
		// from 1.2s to 1.7s.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "easetype", iTween.EaseType.easeOutCirc, "time", 0.5f, "delay", TimeToMove * 0.4f, "onupdate", "AlphaUpdate"));
	}

	private void AlphaUpdate(float alpha)
	{
		tk2dSprite sprite = GetComponent<tk2dSprite>();
		GetComponent<tk2dSprite>().color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
	}

	private void Update()
	{
	}

	private void OnMoveComplete()
	{
		Destroy(gameObject);
	}
}
