/*
 * Shakes the piece's position by shakeAmount for time seconds after delay, and sends start and
 * completion to the base Tween callbacks so the chain advances when the shake ends.
 */
using UnityEngine;

public class TweenShake : Tween
{
	public float time;
	public Vector3 shakeAmount;
	public float delay;
	
	public override void Activate(GameObject shakingObject)
	{
		base.Activate(shakingObject);
        iTween.ShakePosition(shakingObject, iTween.Hash (
										"amount", 				shakeAmount,
										"time", 				time, 
										"delay", 				delay,
										"oncomplete", 			"TweenCompleted",
										"oncompletetarget", 	gameObject,
										"onstart", 				"OnStart",
										"onstarttarget", 		gameObject));
	}
}
