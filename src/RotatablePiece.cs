/*
 * Starts one iTween rotation toward the target transform, using the inspector's easing, loop,
 * delay and duration. It ignores time scale, so it runs even when time scale is zero.
 */
using UnityEngine;
using System.Collections;

public class RotatablePiece : MonoBehaviour 
{
	public iTween.EaseType easeType;
	public iTween.LoopType loopType;
	public float time;
	public float delay;
	public bool isInLocalSpace;
	public Transform rotateTo;
	
	void Start () 
	{
		Hashtable ht = iTween.Hash("rotation", rotateTo, "easetype", easeType, "looptype", loopType, "delay", delay, "time", time, "ignoretimescale", true);
		iTween.RotateTo(gameObject, ht);
	}
	
	void Update () 
	{
	}
}
