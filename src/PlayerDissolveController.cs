/*
 * Fades a dead player out. StartDissolve starts a timer, Update drives each child sprite's
 * _DissolveIntensity from 1 down to 0 over _DissolveTimeAfterDeath, and after the timer ends the
 * object is destroyed on the next fixed update. Start must run before StartDissolve because Start
 * creates the timer.
 */
using UnityEngine;
using System.Collections;

public class PlayerDissolveController : MonoBehaviour {
    [SerializeField]
    float _DissolveTimeAfterDeath;

    bool _IsDissolving;
    tk2dSprite[] _DissolvingPieces;
    IndependentTimer _DestroyWaitTimer;

    void Start() {
        SetupTimer();
        // The sprites are collected once, so children added later are not dissolved.
        _DissolvingPieces = GetComponentsInChildren<tk2dSprite>();
    }

    void SetupTimer() {
        _DestroyWaitTimer = gameObject.AddComponent<IndependentTimer>();
        _DestroyWaitTimer.TimerFinished += DestroyWaitTimer_TimerFinished;
    }

    public void StartDissolve() {
        _IsDissolving = true;
        _DestroyWaitTimer.StartTimer(_DissolveTimeAfterDeath);
    }

    void DestroyWaitTimer_TimerFinished() {
        StartCoroutine(WaitToDestroy());
    }

    IEnumerator WaitToDestroy() {
        yield return new WaitForFixedUpdate();
        Destroy(gameObject);    
    }

    void Update() {
        if (!_IsDissolving)
            return;

        // Elapsed share of the duration: with a duration of 2 and 0.5 remaining, (2 − 0.5) / 2 =
        // 0.75, which gives an intensity of 0.25.
        float clampedTimeNormalized = Mathf.Clamp((_DissolveTimeAfterDeath - _DestroyWaitTimer.TimeRemaining) / _DissolveTimeAfterDeath, 0, 1);
        float dissolveIntensity = Mathf.Lerp(1, 0, clampedTimeNormalized);

        foreach (tk2dSprite dissolveSprite in _DissolvingPieces) {
            if (dissolveSprite.renderer.material.HasProperty("_DissolveIntensity")) {
                dissolveSprite.renderer.material.SetFloat("_DissolveIntensity", dissolveIntensity);
            }
        }
    }
}
