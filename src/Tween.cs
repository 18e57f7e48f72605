/*
 * Base step in a MovingPiece's tween chain. Activate records the piece that owns the step, and
 * OnStart plays an optional start sound. TweenCompleted plays an optional end sound and tells the
 * piece to advance to nextTween. Subclasses start the actual motion and point iTween's callbacks
 * at these methods.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class Tween : MonoBehaviour
{
	public Tween nextTween;
	
	public string AudioCueOnActivate;
	public string AudioCueOnComplete;
	
	protected MovingPiece targetMovingPiece;
	
	public virtual void StopAll()
	{
		iTween.Stop(gameObject);
	}

	public virtual void Activate(GameObject movingObject)
	{
		targetMovingPiece = movingObject.GetComponent<MovingPiece>();
	}
	
	protected virtual void OnStart()
	{
		if (AudioCueOnActivate != string.Empty)
		{
			SingletonBase<SFXManager>.Instance.PlaySound(AudioCueOnActivate);
		}
	}
	
	protected virtual void TweenCompleted()
	{
		if (AudioCueOnComplete != string.Empty)
		{
			SingletonBase<SFXManager>.Instance.PlaySound(AudioCueOnComplete);
		}	
		if(targetMovingPiece != null)
		{
			targetMovingPiece.TweenCompleted();
		}
	}
}
