/*
 * Moves this object along a list of transforms with iTween, using the inspector settings for
 * easing, looping, timing and orientation. On every enable or reset, it registers with the world
 * manager, stops any running tween and, at the end of the frame, starts a new path move. The
 * optional look target and the named callbacks are added only when set. Pausing pauses or resumes
 * all iTweens on this object.
 */
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;

using UnityEngine;

public class MoveablePiece : MonoBehaviour, IPausable
{
	public iTween.EaseType easeType;
	public iTween.LoopType loopType;
	
	public List<Transform> positions;
	public bool moveToPath;
	
	public float time;
	public float delay;
	public Transform lookAtTarget;
	public bool hideEditorPath;
	public bool orientToPath;
	
	public string onStartCallback;
	public string onUpdateCallback;
	public string onCompleteCallback;
	
	Transform[] originalPositions;
	public Color pathEditorColor = Color.white;

	// Use this for initialization
	void Start ()
	{
	}
	
	void OnEnable()
	{	
		ResetTween();
	}
	
	public void ResetTween()
	{
		SingletonBase<WorldManager>.Instance.AddResetObject(gameObject);
		
		iTween.Stop(gameObject);
		
		// The coroutine is started by name, so the path move begins only after the end of the
		// current frame.
		StartCoroutine("DelayedStart");
	}
	
	IEnumerator DelayedStart()
	{
		yield return new WaitForEndOfFrame();
		
		// Setting islocal to false makes the path follow the world positions of the listed
		// transforms.
		Hashtable itweenHash = iTween.Hash( "path", 			positions.ToArray(),
											"easetype", 		easeType, 
											"looptype", 		loopType,
											"delay", 			delay, 
											"time", 			time, 
											"movetopath", 		moveToPath,
											"orienttopath", 	orientToPath,
											"islocal", 			false);	
		
		//optionals
		if(lookAtTarget != null)
		{
			itweenHash.Add("looktarget", lookAtTarget);
		}
		
		if(onStartCallback != string.Empty)
		{
			itweenHash.Add("onstart", onStartCallback);
		}
		
		if(onUpdateCallback != string.Empty)
		{
			itweenHash.Add("onupdate", onUpdateCallback);
		}
		
		if (onCompleteCallback != string.Empty)
		{
			itweenHash.Add("oncomplete", onCompleteCallback);
			// The completion callback is sent to this object, the same object that is being moved.
			itweenHash.Add("oncompletetarget", gameObject);			
		}
		
		iTween.MoveTo(gameObject, itweenHash);		
	}
	
	private void OnDrawGizmos()
	{
		if(!hideEditorPath)
		{
			// Draws the path in the editor, so positions must be set even when the scene is not
			// running.
			iTween.DrawPath(positions.ToArray(), pathEditorColor);
		}		
	}
	
	private void SceneReset()
	{
		ResetTween();
	}
	
	// Update is called once per frame
	private void Update()
	{
	}
	
	
	public void OnPause(bool pause)
	{
		if (pause)
		{
			// Pausing affects every iTween on this object, not only the path move.
			iTween.Pause(gameObject);
		}
		else
		{
			iTween.Resume(gameObject);
		}
	}
}
