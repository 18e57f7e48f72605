/*
 * Drives a kinematic rigidbody through a chain of Tween components. The component disables itself
 * in Awake. When it is enabled, it waits initialDelay, then activates startingTween at the end of
 * a frame; each tween's completion calls TweenCompleted here, which moves on to that tween's
 * nextTween until one has none. SceneReset puts the object back at its starting pose, stops the
 * delay coroutine and all tweens, and disables the component, so enabling it again restarts the
 * chain. Collisions on this body are forwarded to the tag spots, bumpers and damagers among its
 * children.
 */
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;

using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class MovingPiece : MonoBehaviour, IPausable
{
	public float initialDelay;
	public Tween startingTween;
	
	private Tween currentTween;
	
	private Vector3 initialPosition;
	private Quaternion initialRotation;
	
	private MeshCollider[] colliders;
	
	private void Start()
	{
		if(rigidbody == null)
		{
			gameObject.AddComponent<Rigidbody>();
		}
		
		// The pose captured here is the one SceneReset restores.
		initialPosition = transform.position;
		initialRotation = transform.rotation;
		// The body is kept kinematic so physics never moves the piece; Update sets this again
		// every frame.
		rigidbody.isKinematic = true;
	}
	
	private void Awake()
	{
    	// Because it starts disabled, OnEnable and the tween chain run only once something enables
    	// this component.
    	enabled = false;
    	colliders = GetComponentsInChildren<MeshCollider>();
		PreGameState.OnLoadedMatch += OnLoadedMatch;
	}
	
	private void OnDestroy()
	{
		PreGameState.OnLoadedMatch -= OnLoadedMatch;
	}

    private void OnLoadedMatch()
    {
		SingletonBase<WorldManager>.Instance.AddResetObject(gameObject);
    }
	
	private void OnEnable()
	{
		// Started by name so that SceneReset can stop it by the same name.
		StartCoroutine("ResetTween");
	}
	
	private IEnumerator ResetTween()
	{
		SingletonBase<WorldManager>.Instance.AddResetObject(gameObject);
		
		iTween.Stop(gameObject);
		
		yield return new WaitForSeconds(initialDelay);
		
		if(startingTween == null)
		{
			Debug.LogError("need starting tween for moving piece " + gameObject.name);
		}
		ChangeTween(startingTween);
	}
	
	public void ChangeTween(Tween inTween)
	{
		currentTween = inTween;
		StartCoroutine(DelayedStart());
	}
	
	IEnumerator DelayedStart()
	{
		yield return new WaitForEndOfFrame();
		//trigger serialization bug
		if(colliders != null)
		{
			foreach(MeshCollider collider in colliders)
			{
				if(collider != null)
				{
					// Only convex colliders are toggled; non-convex colliders are left untouched.
					if(collider.convex)
					{
						collider.convex = false;
						collider.convex = true;
					}
				}
			}
		}
		currentTween.Activate(gameObject);
	}
	
	public void TweenCompleted()
	{
		// A tween with no nextTween ends the chain, and the piece stays where the last tween left
		// it.
		if(currentTween.nextTween != null)
		{
			ChangeTween(currentTween.nextTween);
		}
	}
	
	private void OnDrawGizmos(){}
	
	private void SceneReset()
	{
		transform.position = initialPosition;
		transform.rotation = initialRotation;
		// Stopping the coroutine during initialDelay keeps startingTween from starting after the
		// reset.
		StopCoroutine("ResetTween");
		if(currentTween != null)
		{
			currentTween.StopAll();
		}
		iTween.Stop(gameObject);
		enabled = false;
	}
	
	private void Update()
	{
		rigidbody.isKinematic = true;
	}
	
	
	public void OnPause(bool pause)
	{
		if (pause)
		{
			iTween.Pause(gameObject);
		}
		else
		{
			iTween.Resume(gameObject);
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		// Passing true includes inactive children. Each child receives the collision through
		// SendMessage, and DontRequireReceiver means a child without a handler causes no error.
		KingOfTheHillTagSpot[] tags = GetComponentsInChildren<KingOfTheHillTagSpot>(true);
		foreach(KingOfTheHillTagSpot tag in tags)
		{
			tag.SendMessage("OnCollisionEnter", collision, SendMessageOptions.DontRequireReceiver);
		}

		Bumper[] bumpers = GetComponentsInChildren<Bumper>(true);
		foreach(Bumper bumper in bumpers)
		{
			bumper.SendMessage("OnCollisionEnter", collision, SendMessageOptions.DontRequireReceiver);
		}

		DamagePlayer[] damagers = GetComponentsInChildren<DamagePlayer>(true);
		foreach(DamagePlayer damager in damagers)
		{
			damager.SendMessage("OnCollisionEnter", collision, SendMessageOptions.DontRequireReceiver);
		}
	}
}
