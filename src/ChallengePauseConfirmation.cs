/*
 * Confirmation dialog opened from the challenge pause screen. Yes on an Exit confirmation waits
 * until the end of the frame, clears players, hides the level, resets the world, plays the title
 * animation, switches to TitleScreen and fades in. Yes on any other confirmation type fades out
 * and restarts through ChallengePreGameState. No resumes the suspended ChallengePauseScreen.
 */
using System.Collections;
using UnityEngine;

public class ChallengePauseConfirmation : PauseConfirmation
{
    [SerializeField]
    private AnimatedChangeItemState _TitleObject;

    protected override void FadeOutComplete()
    {
        stateManager.ChangeState<ChallengePreGameState>();
    }

    protected override void YesButtonPresesed(MenuItemBase item)
    {
        if (PauseConfirmation.ConfirmationType == ConfirmationType.Exit)
        {
            // The coroutine is started by name, so the string must match the DelayTitleShow method
            // name exactly.
            StartCoroutine("DelayTitleShow");
        }
        else
        {
            TransitionEffectScreen.Instance.FadeOut(FadeOutComplete);
        }
    }

    private IEnumerator DelayTitleShow()
    {
        yield return new WaitForEndOfFrame();

        PlayerManager.ClearPlayers();    

        LevelManager.Instance.HideCurrentLevel();
        WorldManager.Instance.Reset();

        if (_TitleObject != null)
        {
            _TitleObject.TargetState.animation.Play(_TitleObject.ClipName);
        }

        stateManager.ChangeState<TitleScreen>();

        // The fade-in reports back to this object by the message name "FadeInComplete".
        TransitionEffectScreen.Instance.FadeIn(gameObject, "FadeInComplete");
    }

    protected override void NoButtonPresed(MenuItemBase item)
    {
        stateManager.ResumeState<ChallengePauseScreen>();
    }

}
