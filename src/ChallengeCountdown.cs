/*
 * Plays a two-step "ready" then "go" countdown. Awake gives both labels a reference back to this
 * controller. StartCountdown stores a finish callback, plays the ready sound and starts the ready
 * label's sequence. ReadyAnimationComplete hides the ready label, starts the go label, plays the
 * go sound and calls the stored callback at once, so the callback runs as the go sequence starts,
 * not when it ends. The challenge type picks the sounds: Obstacle gets the obstacle sounds and
 * every other type gets the target sounds.
 */
using System;
using UnityEngine;

public class ChallengeCountdown : MonoBehaviour {

    [SerializeField]
    private CountdownObject _ReadyLabel;

    [SerializeField]
    private CountdownObject _GoLabel;

    private Action _OnCountdownFinished;

    private void Awake()
    {
        _ReadyLabel.CountdownController = this;
        _GoLabel.CountdownController = this;
    }

    public void StartCountdown(Action countdownFinishedAction)
    {
        // Each call replaces any earlier callback.
        _OnCountdownFinished = countdownFinishedAction;

        if (ChallengeLevelManager.CurrentChallengeType == ChallengeModeType.Obstacle)
        {
            SFXManager.Instance.PlaySound("SFX_Obstacles_Ready");

        }
        else
        {
            SFXManager.Instance.PlaySound("SFX_Target_Ready");
        }


        _ReadyLabel.gameObject.SetActive(true);
        _ReadyLabel.BeginSequence();
    }

    private void ReadyAnimationComplete()
    {
        _ReadyLabel.gameObject.SetActive(false);
        _GoLabel.gameObject.SetActive(true);
        _GoLabel.BeginSequence();

        if (ChallengeLevelManager.CurrentChallengeType == ChallengeModeType.Obstacle)
        {
            SFXManager.Instance.PlaySound("SFX_Obstacles_Go");
        }
        else
        {
            SFXManager.Instance.PlaySound("SFX_Target_Go");
        }

        // The callback may be null, in which case only the label swap and the sound happen.
        if (_OnCountdownFinished != null)
            _OnCountdownFinished();
    }

    public void Reset()
    {
        // Both labels are reset, but their active state is not changed here.
        _ReadyLabel.Reset();
        _GoLabel.Reset();
    }
}
