/*
 * Shakes the camera for shakeTime after shakeDelay instead of moving the piece.
 */
using UnityEngine;

public class TweenCameraShake : Tween
{
	public float shakeTime;
	public Vector3 shakeAmount;
	public float shakeDelay;
	
	public override void Activate(GameObject movingObject)
	{
		base.Activate(movingObject);
		SingletonBase<CameraController>.Instance.Shake(shakeTime + shakeDelay, shakeAmount, shakeDelay, gameObject);
	}
	
	public override void StopAll()
	{
		base.StopAll();
		iTween.Stop(Camera.main.gameObject);
	}
	
	protected override void OnStart()
	{
		base.OnStart();
		
		// Advancing in OnStart rather than on completion lets the next tween run while the shake
		// is still going.
		if(targetMovingPiece != null)
		{
			targetMovingPiece.TweenCompleted();
		}
	}
}
