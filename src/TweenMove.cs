/*
 * Moves the piece from an optional start transform to transformTo with iTween, and also rotates it
 * to transformTo's rotation when the two rotations differ. The move's start and completion
 * callbacks go back to this component, which plays the sounds and advances the piece's chain.
 */
using UnityEngine;
using System.Collections;

public class TweenMove : Tween
{
	public iTween.EaseType easeType;
	
	public Transform transformFrom;
	public Transform transformTo;
	
	public float time;
	public float delay;
	public Transform lookAtTarget;
	public bool hideEditorPath;
	public bool orientToPath;
	public bool isLocal;
	public Color pathEditorColor = Color.white;

	public override void Activate(GameObject movingObject)
	{
		base.Activate(movingObject);
		if(transformFrom != null)
		{
			// Snapping to transformFrom first makes the move always start from the same pose.
			movingObject.transform.position = transformFrom.position;
			movingObject.transform.rotation = transformFrom.rotation;
		}
		
		Vector3 moveToHere = transformTo.position;
		if(isLocal)
		{
			// In local mode, the target is the piece's local position plus transformTo's local
			// offset turned by the piece's rotation. With no rotation, a local position of (1,0,0)
			// and an offset of (0,2,0) give (1,2,0).
			moveToHere = movingObject.transform.localPosition + movingObject.transform.rotation * transformTo.localPosition;
		}
		
		Hashtable hash = iTween.Hash(	"position", 		moveToHere,
										"easetype", 		easeType, 
										"delay", 			delay, 
										"time", 			time, 
										"orienttopath", 	orientToPath,
										"islocal", 			isLocal,
										"oncomplete", 		"TweenCompleted",
										"oncompletetarget", gameObject,
										"onstart", 			"OnStart",
										"onstarttarget", 	gameObject);
		
									
		
		// The rotation tween has no callbacks, so only the move decides when this step is
		// complete.
		if(transformTo.rotation != movingObject.transform.rotation)
		{
			Hashtable rotHash = iTween.Hash(	"rotation", 		transformTo,
											"easetype", 		easeType, 
											"delay", 			delay, 
											"time", 			time);
		
			iTween.RotateTo(movingObject, rotHash);
		}
		
        iTween.MoveTo(movingObject, hash);
	}
}
