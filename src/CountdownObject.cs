using System.Collections;
using UnityEngine;

/// <summary>
/// One label of the challenge countdown ("Ready" or "Go"). BeginSequence scales it in, holds it,
/// then hides it. The Ready label (_ReportsToCountdown set) then tells its ChallengeCountdown, whose
/// ReadyAnimationComplete is private and so is reached by message; the Go label only hides.
/// </summary>
public class CountdownObject : MonoBehaviour
{
	[SerializeField]
	private bool _ReportsToCountdown;
	[SerializeField]
	private float _ScaleInTime = 0.25f;
	[SerializeField]
	private float _HoldTime = 0.75f;

	private Vector3 _OriginalScale;
	private bool _HasOriginalScale;

	public ChallengeCountdown CountdownController
	{
		get;
		set;
	}

	public void BeginSequence()
	{
		StoreOriginalScale();
		StopAllCoroutines();
		StartCoroutine(PlaySequence());
	}

	/// <summary>
	/// Stops a running sequence and hides the label at its own size, ready for the next countdown.
	/// </summary>
	public void Reset()
	{
		StopAllCoroutines();
		iTween.Stop(gameObject);
		if (_HasOriginalScale)
		{
			transform.localScale = _OriginalScale;
		}
		gameObject.SetActive(false);
	}

	private IEnumerator PlaySequence()
	{
		iTween.Stop(gameObject);
		transform.localScale = _OriginalScale;
		iTween.ScaleFrom(gameObject, iTween.Hash("scale", Vector3.zero,
													"time", _ScaleInTime,
													"easetype", iTween.EaseType.easeOutBack));

		yield return new WaitForSeconds(_ScaleInTime + _HoldTime);

		transform.localScale = _OriginalScale;
		if (_ReportsToCountdown && CountdownController != null)
		{
			// The countdown hides this label and shows the next one.
			CountdownController.SendMessage("ReadyAnimationComplete", null);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	private void StoreOriginalScale()
	{
		if (!_HasOriginalScale)
		{
			_OriginalScale = transform.localScale;
			_HasOriginalScale = true;
		}
	}
}
