/*
 * Starts, queues or cross-fades clips on a legacy Animation component by clip, state or name, and
 * returns the clip's length in seconds so callers can time what follows. Each clip and state
 * overload passes the name on to a string overload. That overload checks the request through
 * CanPlayAnimation before touching the component and returns 0 when the check fails. Frame-offset
 * overloads turn frames into seconds with the clip's frame rate, then pass them to the time-offset
 * overloads, which start the clip at a random point up to that offset.
 */
using UnityEngine;

public static class AnimationExtensions
{
    #region Paramater Variations
    #region Play Animation
    public static float PlayAnimation(this Animation animation, AnimationClip clipToPlay)
    {
        return PlayAnimation(animation, clipToPlay.name);
    }

	public static float PlayAnimation (this Animation animation, AnimationState animationState)
	{
		return PlayAnimation(animation, animationState.name);
	}

    /// <summary>
    /// Returns the full clip length in seconds, not the time left, and 0 when the name, the
    /// component or the state is missing.
    /// </summary>
    public static float PlayAnimation(this Animation animation, string clipToPlay)
    {
        if (CanPlayAnimation(animation, clipToPlay))
        {
            animation.Play(clipToPlay);
            return GetAnimationLength(animation, clipToPlay);
        }
        return 0;
    }

    /// <summary>
    /// The frame count becomes seconds before any check runs, so the clip is looked up by name here
    /// first; for example, 15 frames on a 30 fps clip gives 0.5 seconds.
    /// </summary>
    public static float PlayAnimation(this Animation animation, string clipToPlay, int frameOffset)
    {
        float timeOffset = GetTimeOffset(animation, clipToPlay, frameOffset);
        return PlayAnimation(animation, clipToPlay, timeOffset);
    }

    public static float PlayAnimation(this Animation animation, string clipToPlay, float timeOffset)
    {
        if (CanPlayAnimation(animation, clipToPlay))
        {
            AnimationState state = animation[clipToPlay];
            // Picks a start time uniformly between 0 and timeOffset, so several objects playing
            // the same clip fall out of step with each other.
            state.time = Random.Range(0, timeOffset);
            animation.Play(clipToPlay);
            // Sample applies the pose at the chosen time right away instead of on the next
            // animation update.
            animation.Sample();
            return GetAnimationLength(animation, clipToPlay);
        }
        return 0;
    }

    public static float PlayQueuedAnimation(this Animation animation, AnimationClip clipToPlay)
    {
        return PlayQueuedAnimation(animation, clipToPlay.name);
    }

    public static float PlayQueuedAnimation(this Animation animation, AnimationState animationState)
    {
        return PlayQueuedAnimation(animation, animationState.name);
    }

    /// <summary>
    /// PlayQueued starts the clip after the ones already playing finish, yet the returned value is
    /// only the clip's own length, not the wait before it.
    /// </summary>
    public static float PlayQueuedAnimation(this Animation animation, string clipToPlay)
    {
        if (CanPlayAnimation(animation, clipToPlay))
        {
            animation.PlayQueued(clipToPlay);
            return GetAnimationLength(animation, clipToPlay);
        }
        return 0;
    }
    #endregion

    #region Cross Fade
    public static float CrossFadeAnimation(this Animation animation, AnimationClip clipToPlay)
    {
        return CrossFadeAnimation(animation, clipToPlay.name);
    }

	public static float CrossFadeAnimation (this Animation animation, AnimationState animationState)
	{
		return CrossFadeAnimation(animation, animationState.name);
	}

    public static float CrossFadeAnimation(this Animation animation, string clipToPlay)
    {
        if (CanPlayAnimation(animation, clipToPlay))
        {
            animation.CrossFade(clipToPlay);
            return GetAnimationLength(animation, clipToPlay);
        }
        return 0;
    }

    public static float CrossFadeAnimation(this Animation animation, string clipToPlay, int frameOffset)
    {
        float timeOffset = GetTimeOffset(animation, clipToPlay, frameOffset);
        return CrossFadeAnimation(animation, clipToPlay, timeOffset);
    }

    /// <summary>
    /// Uses the same random start as the Play time-offset overload, but blends in with CrossFade's
    /// default fade instead of switching at once.
    /// </summary>
    public static float CrossFadeAnimation(this Animation animation, string clipToPlay, float timeOffset)
    {
        if (CanPlayAnimation(animation, clipToPlay))
        {
            AnimationState state = animation[clipToPlay];
            state.time = Random.Range(0, timeOffset);
            animation.CrossFade(clipToPlay);
            animation.Sample();
            return GetAnimationLength(animation, clipToPlay);
        }
        return 0;
    }

    public static float CrossFadeQueuedAnimation(this Animation animation, AnimationClip clipToPlay)
    {
        return CrossFadeQueuedAnimation(animation, clipToPlay.name);
    }

	public static float CrossFadeQueuedAnimation (this Animation animation, AnimationState animationState)
	{
		return CrossFadeQueuedAnimation(animation, animationState.name);
	}

    public static float CrossFadeQueuedAnimation(this Animation animation, string clipToPlay)
    {
        if (CanPlayAnimation(animation, clipToPlay))
        {
            animation.CrossFadeQueued(clipToPlay);
            return GetAnimationLength(animation, clipToPlay);
        }
        return 0;
    }
    #endregion
    #endregion

    #region Private Helpers
    /// <summary>
    /// Reads the state's length in seconds, which is not scaled by the state's speed, and gives 0
    /// for anything CanPlayAnimation rejects.
    /// </summary>
    private static float GetAnimationLength(Animation animation, string clip)
    {
        if (CanPlayAnimation(animation, clip))
        {
            return animation[clip].length;
        }
        return 0;
    }

    /// <summary>
    /// Checks in order that the name is non-empty, that the component exists and that it holds a
    /// state of that name; the first check that fails logs its own warning and the result is false.
    /// </summary>
    private static bool CanPlayAnimation(Animation animation, string clipToPlay)
    {
        if (!string.IsNullOrEmpty(clipToPlay))
        {
            if (animation != null)
            {
                AnimationState state = animation[clipToPlay];
                if (state != null)
                {
                    return true;
                }
                DebugText.LogWarning("This object does not have the animation: " + clipToPlay);
            }
            else
            {
                DebugText.LogWarning("This object does not have an Animation Component attached");
            }
        }
        else
        {
            DebugText.LogWarning("AnimationClip is null");
        }

        return false;
    }

    /// <summary>
    /// Dividing the int by the float frame rate gives seconds as a float; for example, 12 frames at
    /// 24 fps is 0.5.
    /// </summary>
    private static float GetTimeOffset(Animation animation, string clipToPlay, int frameOffset)
    {
        AnimationClip clip = animation.GetClip(clipToPlay);
        return frameOffset / clip.frameRate;
    }
    #endregion
}
