/*
 * Plays an exit clip on the outgoing screen and an entry clip on the incoming screen, then hides
 * the outgoing screen once the entry clip's length has passed. The state manager's current state
 * stays paused for the whole transition. The outgoing screen's DelayHide stays true until this
 * coroutine hides it, so both flags are set and cleared here.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class AnimatedChangeItemState
{
	/// <summary>
	/// This associated state will finish it's transition when the animation is over.
	/// </summary>
	public BaseScreen TargetState; 
	public string ClipName;
}

public class AnimatedStateChange : MonoBehaviour
{
	public void StartChangeState(BaseStateManager stateManager, AnimatedChangeItemState fromAnimatedState, AnimatedChangeItemState toAnimatedState)
	{
		StartCoroutine(PlayAnimation(stateManager, fromAnimatedState, toAnimatedState));
	}

	private IEnumerator PlayAnimation(BaseStateManager stateManager, AnimatedChangeItemState fromAnimatedState, AnimatedChangeItemState toAnimatedState)
	{
		stateManager.IsCurrentStatePaused = true;

		if (fromAnimatedState != null && fromAnimatedState.TargetState != null && !string.IsNullOrEmpty(fromAnimatedState.ClipName))
		{
			fromAnimatedState.TargetState.DelayHide = true;
			if (fromAnimatedState.TargetState.animation[fromAnimatedState.ClipName] != null)
			{
				fromAnimatedState.TargetState.animation.Play(fromAnimatedState.ClipName);
			}
		}

		// The entry clip starts only after the next fixed update, one physics step after the exit
		// clip.
		yield return new WaitForFixedUpdate();

		float animationLength = 0.0f;

		// Unlike the outgoing side, this side must be non-null. A clip name the animation lacks
		// leaves the wait at zero seconds.
		if (toAnimatedState.TargetState.animation[toAnimatedState.ClipName] != null)
		{
			toAnimatedState.TargetState.animation.Play(toAnimatedState.ClipName);
		   	animationLength = toAnimatedState.TargetState.animation[toAnimatedState.ClipName].length;
		}

	    // Only the entry clip's length decides when the outgoing screen is hidden.
	    yield return new WaitForSeconds(animationLength);
		
		if (fromAnimatedState != null && fromAnimatedState.TargetState != null)
		{
			fromAnimatedState.TargetState.Hide();
			fromAnimatedState.TargetState.DelayHide = false;
		}
		
		stateManager.IsCurrentStatePaused = false;
	}
}
